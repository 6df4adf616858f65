/*
 * A UNet NetworkBehaviour whose serialization writes nothing, reports no change, and reads
 * nothing, so it carries no synced state.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkPlayer : NetworkBehaviour
{
    private void UNetVersion()
    {

    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return default(bool);
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
    }
}
