namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Options for targets of Photon Cloud Events.
    /// </summary>
    public enum ReceiverGroup : byte
    {
        /// <summary>Messages go to "Others".</summary>
        Others = 0,

        /// <summary>Everybody in the same room will get the message, including the sender.</summary>
        All = 1,

        /// <summary>This client's Master Client will get the message (which may be this client).</summary>
        MasterClient = 2
    }
}
