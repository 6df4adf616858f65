using UnityEngine;

/// <summary>The Loading scene (the first): Loading reads the remote constants through GoogleData, then opens the menu.</summary>
public static class LoadingScene
{
    public static void Build()
    {
        global::Build.Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
        var go = global::Build.Obj("Loading");
        go.AddComponent<GoogleData>();
        go.AddComponent<Loading>();
        global::Build.FillEmpty(go);
    }
}
