/// <summary>
/// Options for authentication modes. Used in OpAuthenticate.
/// </summary>
public enum CustomAuthenticationType : byte
{
    /// <summary>Use a custom authentification service.</summary>
    Custom = 0,
    /// <summary>Authenticates users by their Steam Account. Set auth values accordingly!</summary>
    Steam = 1,
    /// <summary>Authenticates users by their Facebook Account. Set auth values accordingly!</summary>
    Facebook = 2,
#pragma warning disable 1591
    /// <summary>
    /// None takes byte.MaxValue, 255, the top of the byte range, so it stays clear of the modes
    /// numbered upward from 0.
    /// </summary>
    None = byte.MaxValue
#pragma warning restore 1591
}

namespace ExitGames.Client.Photon.Chat
{
    /// <summary>
    /// Options for authentication modes. Used in OpAuthenticate.
    /// </summary>
    public enum CustomAuthenticationType : byte
  {
    /// <summary>Use a custom authentification service.</summary>
    Custom = 0,
    /// <summary>Authenticates users by their Steam Account. Set auth values accordingly!</summary>
    Steam = 1,
    /// <summary>Authenticates users by their Facebook Account. Set auth values accordingly!</summary>
    Facebook = 2,
#pragma warning disable 1591
    /// <summary>
    /// This Chat copy repeats the same values, including None as 255. It is still a distinct type
    /// from the global CustomAuthenticationType, so converting between the two needs an explicit
    /// cast through their byte values.
    /// </summary>
    None = byte.MaxValue
    #pragma warning restore 1591
  }
}
