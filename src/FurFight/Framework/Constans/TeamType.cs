namespace FurFight.Framework.Constans
{
    /// <summary>
    /// Team ids, in the order of GameConstants.TEAM_COLORS.
    /// </summary>
    public enum TeamType
    {
        Blue,
        Red,
        Orange,
        Green
    }
}
