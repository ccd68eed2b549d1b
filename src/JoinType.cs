/// <summary>
/// Tells which room operation runs on the master server: create, join by name, join a random room,
/// or join, creating the room when absent.
/// </summary>
internal enum JoinType
{
    /// <summary>
    /// Create game on Master Server.
    /// </summary>
    CreateGame,
    /// <summary>
    /// Join game (by name) on Master Server.
    /// </summary>
    JoinGame,
    /// <summary>
    /// Random match from Master Server. 
    /// </summary>
    JoinRandomGame,
    /// <summary>
    /// Creates the room on Master Server if it doesn't exist, else joins the room.
    /// </summary>
    JoinOrCreateOnDemand,
}
