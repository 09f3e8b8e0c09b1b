// Stand-in for Photon PUN (Photon.Pun). Photon's cloud can't be reached: this is a room that holds
// only this client, so every view is this client's own and an RPC runs at once, on the scripts of
// the view's own object. PhotonNetwork.Instantiate clones the prefab that the host registered.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Photon.Pun
{
    public enum RpcTarget
    {
        All,
        AllBufferedViaServer
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class PunRPC : System.Attribute
    {
    }

    public class PhotonView : Component
    {
        public bool IsMine
        {
            get { return true; }
        }

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            // The arguments go over the network as plain values; a scene object can't be sent.
            foreach (object parameter in parameters)
            {
                if (parameter is Object)
                {
                    throw new System.ArgumentException("PhotonView.RPC: can't serialize the " + parameter.GetType().Name + " argument of " + methodName);
                }
            }
            foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null && method.IsDefined(typeof(PunRPC), true))
                {
                    method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, parameters, null);
                    return;
                }
            }
            Debug.Log("PhotonView with no method \"" + methodName + "\" marked with the [PunRPC] attribute on " + gameObject.name);
        }
    }

    public static class PhotonNetwork
    {
        // The prefabs that Instantiate loads, by name; the host registers them with the scene.
        public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0)
        {
            GameObject prefab;
            if (!prefabs.TryGetValue(prefabName, out prefab))
            {
                Debug.Log("PhotonNetwork.Instantiate: no prefab named " + prefabName);
                return null;
            }
            return Object.Instantiate(prefab, position, rotation);
        }
    }
}
