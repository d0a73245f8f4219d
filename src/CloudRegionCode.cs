/// <summary>
/// Lists region codes eu through au, then none, valued zero to five.
/// </summary>
public enum CloudRegionCode
{
    eu,
    us,
    asia,
    jp,
    au,
    none
}
