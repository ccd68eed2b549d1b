// Stand-in for PUN's PhotonView (owner, view id, and RPCs run at once on the local copy).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    public List<Component> ObservedComponents = new List<Component>();
    public int viewID;
    public object[] instantiationData;
    internal PhotonPlayer ownerPlayer;

    public PhotonPlayer owner
    {
        get { return ownerPlayer ?? PhotonNetwork.spawnOwner; }
    }

    public bool isMine
    {
        get { return owner != null ? owner.isLocal : PhotonNetwork.player.isMasterClient; }
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.MasterClient && !PhotonNetwork.player.isMasterClient)
        {
            return;
        }
        object[] args = parameters ?? new object[0];
        object[] withInfo = args.Concat(new object[] { new PhotonMessageInfo(PhotonNetwork.player) }).ToArray();
        foreach (UnityEngine.MonoBehaviour script in GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo method = FindRpc(script.GetType(), methodName, args);
            if (method != null)
            {
                method.Invoke(script, method.GetParameters().Length > args.Length ? withInfo : args);
            }
        }
    }

    static MethodInfo FindRpc(Type type, string name, object[] args)
    {
        for (; type != null; type = type.BaseType)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] ps = m.GetParameters();
                bool info = ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo);
                if (m.Name == name && Attribute.IsDefined(m, typeof(PunRPC)) && (ps.Length == args.Length || info)
                    && args.Select((a, i) => a == null || ps[i].ParameterType.IsInstanceOfType(a)).All(ok => ok))
                {
                    return m;
                }
            }
        }
        return null;
    }
}
