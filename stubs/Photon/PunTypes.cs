// Stand-in for PUN's PhotonTargets, DisconnectCause, PunRPC and Photon's ExitGames Hashtable.
using System;
using System.Collections.Generic;

/// <summary>
/// PUN's enum has more targets, such as All and Others.
/// </summary>
public enum PhotonTargets
{
    AllViaServer
}

public enum DisconnectCause
{
}

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute
{
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                TryGetValue(key, out value);
                return value;
            }
            set { base[key] = value; }
        }
    }
}
