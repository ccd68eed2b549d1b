namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Options for how the server should treat joining players.
    /// </summary>
    public enum JoinMode : byte
    {
        /// <summary>Regular join.</summary>
        Default = 0,

        /// <summary>Creates the room if it does not exist.</summary>
        CreateIfNotExists = 1,

        /// <summary>Joins or rejoins the room.</summary>
        JoinOrRejoin = 2,

        /// <summary>Only rejoins the room.</summary>
        RejoinOnly = 3
    }
}
