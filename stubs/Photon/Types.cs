// Plain stand-in for Photon PUN: the small types the files name.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
    public class OperationResponse { }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum ClientState { Disconnected, Connecting, ConnectedToMaster, Joining, Joined, Leaving, Disconnecting }
public enum DisconnectCause { }
public enum PhotonTargets { All, MasterClient, Others, OthersBuffered }

public class PhotonPlayer { }
public class PhotonMessageInfo { }

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public int MaxPlayers;
    public bool CleanupCacheOnLeave;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}

public class Room
{
    public string Name;
    public int PlayerCount = 1;
    public bool IsVisible = true;
    public bool IsOpen = true;
}

/// <summary>The callbacks a client's scripts receive (every active MonoBehaviour implementing it).</summary>
public interface IPunCallbacks
{
    void OnConnectedToPhoton();
    void OnConnectedToMaster();
    void OnLeftRoom();
    void OnCreatedRoom();
    void OnDisconnectedFromPhoton();
    void OnJoinedRoom();
    void OnPhotonRandomJoinFailed(object[] codeAndMsg);
}
