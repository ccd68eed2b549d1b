using System;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Used to define if the setting or getting of properties is going to be on game or player.
    /// </summary>
    [Flags]
    public enum PropertyTypeFlag : byte
    {
        /// <summary>Flags do not specify a Type. Don't use.</summary>
        None = 0x00,

        /// <summary>Flag for Game properties.</summary>
        Game = 0x01,

        /// <summary>Flag for Player properties.</summary>
        Actor = 0x02,

        /// <summary>Flags for Game and Player properties.</summary>
        GameAndActor = Game | Actor
    }
}
