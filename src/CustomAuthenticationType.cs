/// <summary>
/// Byte-backed authentication kinds; None sits at 255, apart from the low values.
/// </summary>
public enum CustomAuthenticationType : byte
{
    Custom = 0,
    Steam = 1,
    Facebook = 2,
    None = byte.MaxValue,
}
