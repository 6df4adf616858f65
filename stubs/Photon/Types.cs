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
    void OnMasterClientSwitched(PhotonPlayer newMasterClient);
    void OnPhotonCreateRoomFailed(object[] codeAndMsg);
    void OnPhotonJoinRoomFailed(object[] codeAndMsg);
    void OnCreatedRoom();
    void OnJoinedLobby();
    void OnLeftLobby();
    void OnFailedToConnectToPhoton(DisconnectCause cause);
    void OnConnectionFail(DisconnectCause cause);
    void OnDisconnectedFromPhoton();
    void OnPhotonInstantiate(PhotonMessageInfo info);
    void OnReceivedRoomListUpdate();
    void OnJoinedRoom();
    void OnPhotonPlayerConnected(PhotonPlayer newPlayer);
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer);
    void OnPhotonRandomJoinFailed(object[] codeAndMsg);
    void OnPhotonMaxCccuReached();
    void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged);
    void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps);
    void OnUpdatedFriendList();
    void OnCustomAuthenticationFailed(string debugMessage);
    void OnCustomAuthenticationResponse(Dictionary<string, object> data);
    void OnWebRpcResponse(OperationResponse response);
    void OnOwnershipRequest(object[] viewAndPlayer);
    void OnLobbyStatisticsUpdate();
}
