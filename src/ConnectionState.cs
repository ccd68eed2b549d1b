/// <summary>
/// Lists the available connection states for a PhotonPeer.
/// </summary>
public enum ConnectionState
{
    /// <summary>Not connected</summary>
    Disconnected,

    /// <summary>Connecting</summary>
    Connecting,

    /// <summary>Connected (some platforms skip this)</summary>
    Connected,

    /// <summary>Disconnecting</summary>
    Disconnecting,

    /// <summary>Initializing Application</summary>
    InitializingApplication
}
