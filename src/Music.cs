/*
 * Plays background music through one looping AudioSource, plus a second looping source for
 * interactive clips that pauses the main one while it plays. A lazily created singleton survives
 * scene loads and, in Awake, builds one track list for the menu and one per world from MusicData
 * assets. PlayMenu and PlayGame only queue a file name in next. The Start coroutine picks that up,
 * fades out, loads and plays the new track, then fades in. Update folds the fade level, the music
 * setting and a fixed ceiling into the final volumes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Music : MonoBehaviour
{
    public class Player 
    {
        public int currentSong;
        public int id = -1;
        public List<string> files = new List<string>();
        public float volume = 1;
    }

    const float musicMaxVolume = 0.7f;
    public static Music I;

    Player menu = new Player();
    Player ufo = new Player();
    Player asteroids = new Player();

    List<Player> worlds = new List<Player>();
    List<string> currentPlayingList;
    Player currentPlayingPlayer;

    /// <summary>
    /// currentPlaying is the loaded file name and next is a queued one; empty next means nothing is
    /// waiting, and a newer request overwrites an older unplayed one.
    /// </summary>
    string currentPlaying = string.Empty;
    string next = string.Empty;

    public AudioSource source;
    public AudioSource interactiveSource;

    float muteVolume = 1;
    float fadeVolume = 1;

    static void Init()
    {
        if (I == null)
        {
            var go = new GameObject("_Music");
            DontDestroyOnLoad(go);
            // AddComponent runs Awake immediately, so the track lists exist before PlayMenu or
            // PlayGame use I.
            I = go.AddComponent<Music>();
        }
    }

    public static void PlayMenu()
    {
        Init();
        I.PlayCurrent(I.menu);
    }
    
    public static void PlayGame()
    {
        Init();

        // Online and offline modes keep separate selected world ids; an id without a matching list
        // logs an error and leaves the music unchanged.
        int worldId = (Game.useOnlineMode == 1) ? Shared.data.selectedWorldOnlineId : Shared.data.selectedWorldId;

        var player = I.worlds.FirstOrDefault(p => p.id == worldId);
        if (player == null)
        {
            Debug.LogError("Music player withd id: " + worldId + " not found!");
            return;
        }

        I.PlayCurrent(player);
    }

    void PlayCurrent(Player player)
    {
        currentPlayingPlayer = player;
        // Only the first file is queued, so each list needs at least one entry; the Start
        // coroutine plays it on a later frame.
        next = player.files[0];
    }

    public void PlayInteractive(AudioClip clip)
    {
        source.Pause();
        interactiveSource.clip = clip;
        interactiveSource.Play();
    }

    public void StopInteractive()
    {
        interactiveSource.Stop();
        source.Play();
    }

    void Awake()
    {
        source = gameObject.AddComponent<AudioSource>();
        source.volume = musicMaxVolume;
        source.loop = true;

        interactiveSource = gameObject.AddComponent<AudioSource>();
        interactiveSource.volume = musicMaxVolume;
        interactiveSource.loop = true;


        menu = CreatePlayerFromData("Menu", -1);
        CreatePlayerFromData("World0", 0);
        CreatePlayerFromData("World1", 1);
        CreatePlayerFromData("World2", 2);
        CreatePlayerFromData("World3", 3);
        CreatePlayerFromData("World4", 4);
        CreatePlayerFromData("World5", 5);

        currentPlayingPlayer = menu;
    }

    Player CreatePlayerFromData(string name, int id)
    {
        var data = MusicData.Get(name);
        var player = new Player();

        player.id = id;
        foreach (var file in data.files) player.files.Add(file);


        // The menu uses id -1 and lives only in the menu field, so PlayGame's search of worlds can
        // never pick it.
        if (id > -1)
        {

            print("added");
            worlds.Add(player);
        }


        return player;
    }


    IEnumerator Start()
    {
        while (true)
        {
            yield return null;

        
            if (next != string.Empty)
            {
                if (interactiveSource.isPlaying)
                {
                    interactiveSource.Stop();
                }

                // The first track skips the fade-out because currentPlaying is still empty;
                // fadeVolume is then 1, so FadeIn returns at once.
                if (source.isPlaying && currentPlaying != string.Empty)
                {
                    yield return FadeOut();
                }

                currentPlaying = next;
                next = string.Empty;
                source.clip = Resources.Load("Audio/Music/" + currentPlaying) as AudioClip;
                source.Play();

                yield return FadeIn();
            }
        }
    }

    IEnumerator FadeOut()
    {
        // Unscaled time makes each fade last about one second regardless of Time.timeScale;
        // fadeVolume may end slightly past 0 or 1.
        while (fadeVolume > 0)
        {
            fadeVolume -= Time.unscaledDeltaTime;
            yield return null;
        }
    }


    IEnumerator FadeIn()
    {
        while (fadeVolume < 1)
        {
            fadeVolume += Time.unscaledDeltaTime;
            yield return null;
        }
    }

    void Update()
    {
        muteVolume = LinearLerpUtilites.LinearLerp(muteVolume, Shared.options.enableMusic ? 1 : 0, Time.unscaledDeltaTime);
        // For example, mute 1 and fade 0.5 give 0.35; the interactive source skips the fade so
        // track changes don't dim it.
        source.volume = muteVolume * fadeVolume * musicMaxVolume;
        interactiveSource.volume = muteVolume * musicMaxVolume;
    }
}
