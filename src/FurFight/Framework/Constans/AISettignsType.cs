namespace FurFight.Framework.Constans
{
    /// <summary>
    /// The stored value is the index of the chosen AI setting.
    /// </summary>
    public enum AISettignsType
    {
        LokalMulti
    }
}
