// Plain stand-in for the game's Facebook helper: always ready, each event prints a line.
using UnityEngine;

public static class FBQuabenia
{
    public static bool isEditor = false;
    public static bool isReady = true;

    public static void NewShipEvent(int id, string name) => Debug.Log("Facebook: new ship " + id + " " + name);
    public static void UnlockedNewMapEvent(int id, string name) => Debug.Log("Facebook: new map " + id + " " + name);
    public static void HighscoreEvent(int id, string name, int value) => Debug.Log("Facebook: highscore " + id + " " + name + " " + value);
}
