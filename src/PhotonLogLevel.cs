/// <summary>
/// Levels of logging output.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>Shows only errors. Minimal output.</summary>
    ErrorsOnly,

    /// <summary>Shows some information.</summary>
    Informational,

    /// <summary>Debug output. May be much.</summary>
    Full
}
