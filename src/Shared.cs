/*
 * Keeps player progress and options in two static objects, stored as JSON under the PlayerPrefs
 * keys "Data" and "Options". Load reads both. If the stored data's version differs from the
 * current one, Load wipes both through Reset and rebuilds defaults. GetWorld and GetShip create
 * entries on demand, and changes reach storage only through Save or SaveOptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Shared
{
    [Serializable]
    public class Data
    {
        public int version;
        public int coins;
        public int totalGamesPlayed;
        public int totalGamesPlayedForLikeWindow;
        public int totalGamesPlayedForMegadeal;
        public int totalCoinsCollected;
        public int maxStarsCollected;
        public int totalVideoViewed;
        public int totalScoreReached;
        public int maxScorePerLevel;
        public int videoViewed;
        public int onlineWins;
        public bool controlsTutorialViewed;

        public bool dontShowShare;
        public bool likeClicked;
        public int likeSkipCount;

        public int ufoFingerShowTimes;

        public bool megadealPurchased;

        public int selectedWorldId = -1;
        public int selectedWorldOnlineId = -1;
        public int selectedShipId = -1;

        public List<Ship> ships = new List<Ship>();
        public List<World> worlds = new List<World>();
        public List<Achievement> reachedAchievements = new List<Achievement>();
    }

    [Serializable]
    public class World
    {
        public int id;
        public int bestScore;
        public int bestStars;
        public int winsOnline;
        public int lastWin;
        public bool purchased;
        public bool opened;
    }

    [Serializable]
    public class Achievement
    {
        public int id;
    }

    [Serializable]
    public class Ship
    {
        public int id;
        public bool purchased;
    }

    [Serializable]
    public class Options
    {
        public int controlsType;

        public bool epilepsyMessageViewed;
        public bool epilepsyMode;

        public bool enableMusic = true;
        public bool enableSound = true;

        public bool showGameplayArrows = true;
    }

    /// <summary>
    /// Static defaults exist before Load runs; Load replaces both objects.
    /// </summary>
    public static Data data = new Data();
    public static Options options = new Options();

    #region save & load

    /// <summary>
    /// Stored data with any other version is discarded; for example, a saved 4 is wiped when this
    /// is 5.
    /// </summary>
    static int version = 5;

    public static void Load()
    {
        if (PlayerPrefs.HasKey("Options"))
        {
            var json = PlayerPrefs.GetString("Options");
            options = JsonUtility.FromJson<Options>(json);
        }
        else
        {
            options = new Options();
        }
        if (PlayerPrefs.HasKey("Data"))
        {
            var json = PlayerPrefs.GetString("Data");
            data = JsonUtility.FromJson<Data>(json);
            // Reset deletes both keys and calls Load again, which then takes the default branch,
            // so stored options are lost too.
            if (data.version != version)
            {
                Debug.Log("Version changed, reseting save");
                Reset();
            }
        }
        else
        {
            Debug.Log("Default player data");
            data = new Data();
            data.version = version;

            // set default data
            data.selectedWorldId = 0;
            data.selectedWorldOnlineId = 0;
            data.selectedShipId = 0;

            data.coins = 0;
            // Writes the defaults at once, so the next Load finds saved data.
            Save();
        }
    }

    public static void SaveOptions()
    {
        var json = JsonUtility.ToJson(options);
        PlayerPrefs.SetString("Options", json);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes options along with data, so Save also covers options.
    /// </summary>
    public static void Save()
    {
        var json = JsonUtility.ToJson(data);
        PlayerPrefs.SetString("Data", json);
        json = JsonUtility.ToJson(options);
        PlayerPrefs.SetString("Options", json);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Recursion ends because Load finds no "Data" key and takes the default branch.
    /// </summary>
    public static void Reset()
    {
        if (PlayerPrefs.HasKey("Data"))
        {
            PlayerPrefs.DeleteKey("Data");
        }
        if (PlayerPrefs.HasKey("Options"))
        {
            PlayerPrefs.DeleteKey("Options");
        }
        Load();
    }
    #endregion

    public static bool IsAchReached(int id)
    {
        return data.reachedAchievements.Any(a => a.id == id);
    }

    /// <summary>
    /// Keeps each id at most once.
    /// </summary>
    public static void SetReachedAch(int id)
    {
        if (!IsAchReached(id))
            data.reachedAchievements.Add(new Achievement() { id = id });
    }

    /// <summary>
    /// Get-or-create: an unknown id adds a new entry to data, stored on the next Save.
    /// </summary>
    public static World GetWorld(int id)
    {
        var world = data.worlds.FirstOrDefault(sw => sw.id == id);
        if (world == null)
        {
            world = new World();
            world.id = id;
            data.worlds.Add(world);
        }
        return world;
    }

    public static Ship GetShip(int id)
    {
        var ship = data.ships.FirstOrDefault(ss => ss.id == id);
        if (ship == null)
        {
            ship = new Ship();
            ship.id = id;
            data.ships.Add(ship);
        }

        return ship;
    }

    /// <summary>
    /// Sets coins to 999999 and saves immediately.
    /// </summary>
    public static void Cheat()
    {
        data.coins = 999999;

        Save();
    }
}
