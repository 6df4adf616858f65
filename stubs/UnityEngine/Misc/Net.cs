// Plain stand-in for the Unity engine: the legacy Network flag and UNet's NetworkBehaviour, NetworkWriter, NetworkReader (types only).
namespace UnityEngine
{
    public static class Network
    {
        /// <summary>No legacy network session ever runs.</summary>
        public static bool isClient => false;
    }
}

namespace UnityEngine.Networking
{
    public class NetworkWriter { }
    public class NetworkReader { }

    public class NetworkBehaviour : MonoBehaviour
    {
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
    }
}
