/*
 * Runs a two-player Photon session as one chain of coroutines. Start waits for any earlier
 * disconnect to finish, connects, tries a random room with "level" "1" and two seats, falls back
 * to creating a GUID-named room, and waits for a second player. It then sends a SyncPosition RPC
 * every 0.2 s while in the room. Photon callbacks set the flags the coroutines poll, and failure
 * callbacks stop the chain. Reloading the "Photon" scene starts a new session, and OnDestroy
 * disconnects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using ExitGames.Client.Photon;
using System;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PunPlayer : MonoBehaviour, IPunCallbacks
{
    /// <summary>
    /// Set in Awake to the newest instance; a scene reload replaces it.
    /// </summary>
    public static PunPlayer I;

    bool connectedToMaster;
    bool randomRoomFound;
    bool joinedRoom;

    /// <summary>
    /// Cleared by OnJoinedRoom or OnPhotonRandomJoinFailed, whichever answers the random join.
    /// </summary>
    bool waitRandomRoom = true;

    PhotonView view;

    private void Awake()
    {
        I = this;
    }

    /// <summary>
    /// Reloading the scene runs the old instance's OnDestroy disconnect, so a new session can begin
    /// while the client is still disconnecting; this waits that out first.
    /// </summary>
    IEnumerator WaitTillPreviousDisconnect()
    {
        if (PhotonNetwork.connectionStateDetailed == ClientState.Disconnecting)
        {
            print("wait for previous disconnect end");

            while (PhotonNetwork.connectionStateDetailed == ClientState.Disconnecting)
                yield return null;
        }
    }

    IEnumerator ConnectToPhoton()
    {
        PhotonNetwork.automaticallySyncScene = false;
        PhotonNetwork.autoJoinLobby = false;

        print("trying to connect, current state: " + PhotonNetwork.connectionStateDetailed);

        // The argument is the game version sent to Photon; only clients with the same one are
        // matched together.
        PhotonNetwork.ConnectUsingSettings("16.12.26.0");

        // Polls the client state directly. A failed connect calls StopAllCoroutines, which also
        // ends this loop.
        while (PhotonNetwork.connectionStateDetailed != ClientState.ConnectedToMaster)
            yield return null;
    }

    IEnumerator JoinOrCreateRoom()
    {
        var opts = new RoomOptions();
        opts.MaxPlayers = 2;
        opts.CleanupCacheOnLeave = true;
        opts.CustomRoomProperties = new Hashtable();
        opts.CustomRoomProperties.Add("level", "1");
        opts.CustomRoomPropertiesForLobby = new string[] { "level" };

        // Matches only rooms with two seats whose "level" property, listed for the lobby, equals
        // "1".
        PhotonNetwork.JoinRandomRoom(opts.CustomRoomProperties, opts.MaxPlayers);

        while (waitRandomRoom)
            yield return null;

        // Only OnJoinedRoom sets randomRoomFound, so it is false here exactly when the random join
        // failed.
        if (!randomRoomFound)
        {
            // A fresh GUID name means this creates a new room. Later players reach it through
            // their own JoinRandomRoom.
            PhotonNetwork.JoinOrCreateRoom("" + Guid.NewGuid(), opts, TypedLobby.Default);

            while (!joinedRoom)
                yield return null;
        }
    }

    IEnumerator WaitAnotherPlayer()
    {
        if (PhotonNetwork.room.PlayerCount < 2)
        {
            print("Waiting for anoter player");

            // Space leaves the room while waiting, which ends the wait.
            while (joinedRoom && PhotonNetwork.room.PlayerCount < 2)
                yield return null;
        }
    }

    IEnumerator Start()
    {
        BuildConsole.Create(true);
        print("scene opened");

        view = GetComponent<PhotonView>();

        // Each step is yielded in turn, so the next starts only after the previous wait ends.
        yield return WaitTillPreviousDisconnect();
        yield return ConnectToPhoton();
        yield return JoinOrCreateRoom();
        yield return WaitAnotherPlayer();

        var syncInterval = new WaitForSeconds(.2f);

        print("Game runs");
        // Ends once OnLeftRoom clears joinedRoom. The master client sends (1,1,1) and the other
        // client sends (2,2,2).
        while (joinedRoom)
        {
            if (PhotonNetwork.isMasterClient)
                view.RPC("SyncPosition", PhotonTargets.Others, new Vector3(1, 1, 1));
            else
                view.RPC("SyncPosition", PhotonTargets.Others, new Vector3(2, 2, 2));

            yield return syncInterval;
        }
    }

    /// <summary>
    /// A 500×500 button at the top-left that reloads the scene, like the Q key.
    /// </summary>
    private void OnGUI()
    {
        var button = new Rect();
        button.x = 0;
        button.y = 0;
        button.width = 500;
        button.height = 500;
        if (GUI.Button(button, "Reload"))
        {
            SceneManager.LoadScene("Photon");
        }
    }

    private void OnDestroy()
    {
        // Only in play mode, so exiting play mode in the editor does not call Disconnect.
        if (Application.isPlaying)
        {
            print("disconnect call");
            PhotonNetwork.Disconnect();
        }
    }

    [PunRPC]
    private void SyncPosition(Vector3 _position)
    {
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            PhotonNetwork.LeaveRoom();
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            SceneManager.LoadScene("Photon");
        }
    }

    public void OnConnectedToPhoton()
    {
        print("CALLBACK: connected to photon");
    }

    public void OnConnectedToMaster()
    {
        print("CALLBACK: connected to master");
        connectedToMaster = true;
    }

    /// <summary>
    /// Leaving also disconnects, so both the player wait and the sync loop end through joinedRoom.
    /// </summary>
    public void OnLeftRoom()
    {
        print("CALLBACK: left room");
        joinedRoom = false;
        PhotonNetwork.Disconnect();
    }

    public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        print("server disconnected, me is server now");
    }

    public void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        // Ends the session's wait for the room; Q tries again.
        print("failed to create room");
        StopAllCoroutines();
    }

    public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        print("failed to join room");
        print(codeAndMsg[0] as string);
        print(codeAndMsg[1] as string);
        // Ends the session's wait for the room; Q tries again.
        StopAllCoroutines();
    }

    public void OnCreatedRoom()
    {
        print("room created");
    }

    public void OnJoinedLobby()
    {
    }

    public void OnLeftLobby()
    {
    }

    public void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        // Ends the session's wait for the master server; Q tries again.
        print("failed to connect: " + cause);
        StopAllCoroutines();
    }

    public void OnConnectionFail(DisconnectCause cause)
    {
    }

    public void OnDisconnectedFromPhoton()
    {
        print("CALLBACK: im disconnected");
    }

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
    }

    public void OnReceivedRoomListUpdate()
    {
    }

    /// <summary>
    /// Runs for a random join and for a created room alike, so it always releases the random-room
    /// wait.
    /// </summary>
    public void OnJoinedRoom()
    {
        waitRandomRoom = false;
        randomRoomFound = true;
        var room = PhotonNetwork.room;

        print("room joined, total players: " + room.PlayerCount);
        joinedRoom = true;

        // The player whose arrival makes two hides and closes the room, so random joins can't add
        // a third.
        if (room.PlayerCount == 2)
        {
            room.IsVisible = false;
            room.IsOpen = false;
        }
    }

    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        print("someone (client) connected");
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        print("someone (client) disconnected");
    }

    /// <summary>
    /// JoinOrCreateRoom then goes on to create a room.
    /// </summary>
    public void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        waitRandomRoom = false;
    }

    public void OnPhotonMaxCccuReached()
    {
    }

    public void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
    {
    }

    public void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
    }

    public void OnUpdatedFriendList()
    {
    }

    public void OnCustomAuthenticationFailed(string debugMessage)
    {
    }

    public void OnCustomAuthenticationResponse(System.Collections.Generic.Dictionary<string, object> data)
    {
    }

    public void OnWebRpcResponse(OperationResponse response)
    {
    }

    public void OnOwnershipRequest(object[] viewAndPlayer)
    {
    }

    public void OnLobbyStatisticsUpdate()
    {
    }
}
