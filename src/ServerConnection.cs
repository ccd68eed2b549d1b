/// <summary>
/// Available server (types) for internal use, specifically looking up name servers.
/// </summary>
public enum ServerConnection
{
    /// <summary>This server is where matchmaking gets done (a.k.a. "Master Server").</summary>
    MasterServer,
    /// <summary>This server handles a room's game-play ("Game Server").</summary>
    GameServer,
    /// <summary>This server is used initially to get the address of a Master Server for a specific region.</summary>
    NameServer,
}
