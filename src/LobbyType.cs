/// <summary>
/// Types of available lobby implementations. Used in: OpJoinLobby.
/// </summary>
public enum LobbyType : byte
{
    /// <summary>
    /// Default lobby type.
    /// </summary>
    Default = 0,

    /// <summary>
    /// Lobby supporting SQL typed filter expressions.
    /// </summary>
    SqlLobby = 2,

    /// <summary>
    /// Asynchronous random matchmaking lobby.
    /// </summary>
    AsyncRandomLobby = 3
}
