/// <summary>The Photon test scene: PunPlayer with its PhotonView.</summary>
public static class PhotonScene
{
    public static void Build()
    {
        var go = global::Build.Obj("PunPlayer");
        go.AddComponent<PhotonView>();
        go.AddComponent<PunPlayer>();
        global::Build.FillEmpty(go);
    }
}
