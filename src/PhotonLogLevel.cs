/// <summary>
/// Available logging levels. Controls how verbose PUN is.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>
    /// Only errors.
    /// </summary>
    ErrorsOnly,
    /// <summary>
    /// Informational logging.
    /// </summary>
    Informational,
    /// <summary>
    /// Full logging.
    /// </summary>
    Full
}
