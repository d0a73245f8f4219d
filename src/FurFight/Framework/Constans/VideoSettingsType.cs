namespace FurFight.Framework.Constans
{
    /// <summary>
    /// The stored value is used as the quality level index.
    /// </summary>
    public enum VideoSettingsType
    {
        Low,
        Med,
        High
    }
}
