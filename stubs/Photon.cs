// Stand-in for Photon PUN (Photon.Pun): one process is one client. The host sets whether it is
// connected, the master client, and whether a view is its own; an RPC to All runs here at once.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        public static bool IsConnected { get; set; }
        public static bool IsMasterClient { get; set; }
    }

    public enum RpcTarget { All }

    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPCAttribute : Attribute { }

    public class PhotonView : MonoBehaviour
    {
        public bool IsMine { get; set; }

        /// <summary>Calls the named [PunRPC] method on every behaviour of this view's object.</summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                var method = behaviour.Method(methodName);
                if (method != null && method.IsDefined(typeof(PunRPCAttribute)))
                    behaviour.Call(method, parameters.Length == 0 ? null : parameters);
            }
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun { }
}
