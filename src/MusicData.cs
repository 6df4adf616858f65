/*
 * Asset listing music file names, loaded by name from the Audio/Music resources folder.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MusicData", menuName = "Game/MusicData")]
public class MusicData : ScriptableObject {

    public string[] files;

    public static MusicData Get(string name)
    {
        return Resources.Load<MusicData>("Audio/Music/" + name);
    }
}
