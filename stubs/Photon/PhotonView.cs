// Stand-in for PUN's PhotonView (owner, and RPCs run at once on the local copy).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    public List<Component> ObservedComponents = new List<Component>();
    internal PhotonPlayer ownerPlayer;

    public PhotonPlayer owner
    {
        get { return ownerPlayer ?? PhotonNetwork.spawnOwner; }
    }

    public bool isMine
    {
        get { return owner != null ? owner.isLocal : PhotonNetwork.player.isMasterClient; }
    }

    /// <summary>
    /// Calls the matching PunRPC methods on this object's scripts at once, with no target argument
    /// and no network send, unlike PUN, which sends the call to the chosen players.
    /// </summary>
    internal void RPC(string methodName, object[] parameters)
    {
        foreach (UnityEngine.MonoBehaviour script in GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == methodName
                && Attribute.IsDefined(m, typeof(PunRPC)) && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(parameters.Select(a => a.GetType())));
            if (method != null)
            {
                method.Invoke(script, parameters);
            }
        }
    }
}
