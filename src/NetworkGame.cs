/*
 * Connects to Photon, pairs two players in a room tagged with the current world id, and then
 * relays game events between them through one PhotonView. Begin runs the startup coroutines in a
 * fixed order: it waits out any pending disconnect, connects, joins a random room or creates one,
 * and announces this ship and its lives. It then waits up to 15 seconds for a second player and
 * falls back to the bot if none arrives. Photon callbacks set flags that those coroutines poll
 * every frame. Static helpers send RPCs only while online, and many of them only from the master
 * client; the matching [PunRPC] handlers apply the events on the other side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class NetworkGame : MonoBehaviour, IPunCallbacks
{
    /// <summary>
    /// Set in Awake. Static helpers read I.view and I.disconnectedByTimout, so they need an awoken
    /// instance whenever online mode is on.
    /// </summary>
    public static NetworkGame I;
    /// <summary>
    /// Seconds that WaitAnotherPlayer allows for a second player before it disconnects and the game
    /// switches to bot mode.
    /// </summary>
    private const int botModeTimeout = 15;

    /// <summary>
    /// Starts true. OnJoinedRoom or OnPhotonRandomJoinFailed clears it, which ends the polling loop
    /// in JoinOrCreateRoom.
    /// </summary>
    private bool waitRandomRoom = true;
    public bool opponentDied;
    public bool died;
    private bool connectedToMaster;
    private bool randomRoomFound;
    private bool joinedRoom;
    private bool failedToConnect;
    /// <summary>
    /// Set when no opponent arrived in time or the room could not be joined. It makes Begin start
    /// the bot, turns isActive and isActiveServer false, and makes isMaster true.
    /// </summary>
    public  bool disconnectedByTimout;
    private PhotonView view;
    public GameObject lostConnectionMessage;

    /// <summary>
    /// -1 means no ship id has been received yet. Position packets are stored but do not spawn or
    /// move anything until the id arrives.
    /// </summary>
    public int opponentShipId = -1;
    private Vector3 opponentPosition = Vector3.zero;

    /// <summary>
    /// Interpolation state: the start of the current segment, the time of the last packet, time
    /// spent in the segment, and the segment's duration (the gap between the last two packets).
    /// </summary>
    private Vector3 prevPosition;
    private float prevTime;
    private float elapsedMoveTime;
    private float moveTime;

    private Vector3 dir = Vector3.zero;
    /// <summary>
    /// Run by Update every frame. It stays empty until a position packet arrives for an existing
    /// opponent, becomes UpdateOpponent, and is reset to empty when either side dies.
    /// </summary>
    private Action updateCallback = EmptyCallback;
    private static void EmptyCallback() { }

    private void Awake()
    {
        I = this;
    }

    /// <summary>
    /// Yields frames while Photon is still disconnecting, so a new connection never starts on one
    /// that is closing.
    /// </summary>
    IEnumerator WaitTillPreviousDisconnect()
    {
        if (PhotonNetwork.connectionStateDetailed == global::ClientState.Disconnecting)
        {
            print("wait for previous disconnect end");
            while (PhotonNetwork.connectionStateDetailed == global::ClientState.Disconnecting)
                yield return null;
        }
    }

    /// <summary>
    /// Disables scene sync and lobby auto-join, connects with the given version string, then polls
    /// until the state reaches ConnectedToMaster. failedToConnect breaks the loop early, and the
    /// later steps then skip themselves.
    /// </summary>
    IEnumerator ConnectToPhoton()
    {
        PhotonNetwork.automaticallySyncScene = false;
        PhotonNetwork.autoJoinLobby = false;

        print("trying to connect, current state: " + PhotonNetwork.connectionStateDetailed);
        PhotonNetwork.ConnectUsingSettings("17.03.23.0");

        while (PhotonNetwork.connectionStateDetailed != global::ClientState.ConnectedToMaster)
        {
            if (failedToConnect)
            {
                print("FAILED");
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Tries a random room whose "world" property matches this player's world and that holds at
    /// most 2 players. If that fails, it creates a room under a fresh GUID name, so the name cannot
    /// clash with an existing room.
    /// </summary>
    IEnumerator JoinOrCreateRoom()
    {
        if (failedToConnect)
        {
            print("LOIN ROOM SKIPPED");
            yield break;
        }
        var opts = new RoomOptions { MaxPlayers = 2, CleanupCacheOnLeave = true};

        opts.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable();
        opts.CustomRoomProperties.Add("world", Game.I.currentWorldId.ToString());

        // Only properties listed here can be matched by JoinRandomRoom; without this line, the
        // "world" filter would never find a room.
        opts.CustomRoomPropertiesForLobby = new[] {"world"};

        PhotonNetwork.JoinRandomRoom(opts.CustomRoomProperties, 2);

        // Ends through OnJoinedRoom (room found) or OnPhotonRandomJoinFailed (randomRoomFound
        // stays false).
        while (waitRandomRoom)
            yield return null;

        if (!randomRoomFound)
        {
            PhotonNetwork.JoinOrCreateRoom(String.Empty + Guid.NewGuid(), opts, TypedLobby.Default);
            // A failed create or join ends the wait; WaitAnotherPlayer then hands over to the bot.
            while (!joinedRoom && !failedToConnect)
                yield return null;
        }
    }

    /// <summary>
    /// After a failed connect or join, it only sets disconnectedByTimout so that Begin starts the
    /// bot. Otherwise it polls the player count. Example: entered at Time.time 40 with the timeout
    /// at 55, it disconnects on the first frame after 55 that still has one player.
    /// </summary>
    IEnumerator WaitAnotherPlayer()
    {
        if (failedToConnect)
        {
            disconnectedByTimout = true;
            print("WaitAnotherPlayer SKIPPED");
            yield break;
        }

        if (PhotonNetwork.room.PlayerCount < 2)
        {
            print("Waiting for anoter player");

            var timeout = Time.time + botModeTimeout;
            while (PhotonNetwork.room.PlayerCount < 2)
            {
                if (Time.time > timeout)
                {
                    print("Disconnecting by timeout...");
                    disconnectedByTimout = true;
                    PhotonNetwork.Disconnect();
                    break;
                }
                yield return null;
            }
        }
    }

    public IEnumerator Begin()
    {
        view = GetComponent<PhotonView>();

        yield return WaitTillPreviousDisconnect();
        yield return ConnectToPhoton();
        yield return JoinOrCreateRoom();
        // OthersBuffered makes the server store these two calls, so a player who joins the room
        // later still receives this ship id and these lives.
        view.RPC("OnOpponentShipReceived", PhotonTargets.OthersBuffered, Game.I.currentShipId);
        view.RPC("OnOpponentLifesReceived", PhotonTargets.OthersBuffered, Game.I.lifes);
        yield return WaitAnotherPlayer();


        if (this.disconnectedByTimout)
        {
            Bot.I.Init();
        }

        // Begin finishes only once an opponent ship exists, whether the RPC handlers below created
        // it or code elsewhere did.
        while (PlayerShip.networkOpponent == null)
            yield return null;
    }

    public void BeginSendMyPosition()
    {
        StartCoroutine(SendMyPosition());
    }

    /// <summary>
    /// Sends this player's position to the others every 0.1 s without buffering, for as long as the
    /// coroutine runs; receivers interpolate between these samples.
    /// </summary>
    IEnumerator SendMyPosition()
    {
        var syncInterval = new WaitForSeconds(0.1f);
        while (true)
        {
            yield return syncInterval;
            this.view.RPC("OnOpponentPositionReceived",
                          PhotonTargets.Others,
                          PlayerShip.I.transform.position);
        }
    }

    [PunRPC]
    void OnOpponentShipReceived(int _shipId)
    {
        // Stored even if a ship already exists, so later position packets use this id. Loading
        // happens only when no opponent ship exists yet.
        opponentShipId = _shipId;
        if (PlayerShip.networkOpponent == null)
        {
            PlayerShip.Load(opponentShipId).Initialize(PlayerShip.InitMode.Opponent);
        }
    }

    [PunRPC]
    void OnOpponentPositionReceived(Vector3 _position)
    {
        // Once either side has died, packets are dropped entirely, so the opponent freezes where
        // it was.
        if (died || opponentDied)
            return;
        opponentPosition = _position;

        if (opponentShipId == -1)
            return;

        // The first usable packet spawns the ship and snaps it to the position. Each later packet
        // starts a segment toward the new target that lasts as long as the gap since the previous
        // packet. Example: packets at t=10.0 and 10.1, ship at (0,0,0), target (0,1,0) give dir
        // (0,1,0) and moveTime 0.1.
        if(PlayerShip.networkOpponent == null)
        {
            PlayerShip.Load(opponentShipId).Initialize(PlayerShip.InitMode.Opponent);
            PlayerShip.networkOpponent.transform.position = opponentPosition;
            prevPosition = opponentPosition;
            prevTime = Time.time;
        }
        else
        {
            updateCallback = UpdateOpponent;
            // Starting from the rendered position rather than the last target avoids a jump when
            // the previous segment has not finished.
            prevPosition = PlayerShip.networkOpponent.transform.position;
            dir = opponentPosition - prevPosition;
            moveTime = Time.time - prevTime;
            prevTime = Time.time;
            elapsedMoveTime = 0;
        }
    }
    void UpdateOpponent()
    {
        // The clamp stops the ship at the target until the next packet instead of overshooting.
        // With moveTime 0.1 and frames of 0.016 s, progress reads 0.16, 0.32 and so on, reaching 1
        // on the seventh frame.
        elapsedMoveTime = Mathf.Clamp(elapsedMoveTime + Time.deltaTime, 0, moveTime);
        var progress = elapsedMoveTime / moveTime;
        var newPos = prevPosition + (dir * progress);

        // If two packets arrive in the same frame, moveTime is 0 and progress is 0/0 = NaN; the
        // position is then left unchanged.
        if (!Util.IsNaN(newPos))
            PlayerShip.networkOpponent.transform.position = newPos;
    }

    void Update()
    {
        updateCallback();
    }

    /// <summary>
    /// Disconnecting here is why a later Begin may first have to wait in
    /// WaitTillPreviousDisconnect.
    /// </summary>
    void OnDestroy()
    {
        if (Game.I.onlineMode)
        {
            PhotonNetwork.Disconnect();
        }
    }

    [PunRPC]
    void OnOpponentDied()
    {
        print("opponent died");
        // Besides stopping interpolation, this flag makes OnOpponentPositionReceived ignore all
        // further packets.
        opponentDied = true;
        updateCallback = EmptyCallback;
    }

    [PunRPC]
    void OnWarpStart()
    {
        Game.I.RunBeginWarp();
    }
    [PunRPC]
    void OnWarpEnd()
    {
        Game.I.RunEndWarp();
    }

    [PunRPC]
    void OnCollectableCreated(Vector3 pos, CollectableData.Type type)
    {
        // Only Shield and Coins spawn anything; any other type is ignored.
        switch (type)
        {
            case CollectableData.Type.Shield:
                Game.I.data.shield.Spawn(pos);
            break;

            case CollectableData.Type.Coins:
                Game.I.data.coins.Spawn(pos);
            break;
        }
    }

    [PunRPC]
    void OnShieldActivated()
    {
        OpponentShield.I.Activate();
    }

    [PunRPC]
    void OnPathCleanerPosChanged(Vector3 pos)
    {
        PathCleaner.I.UpdateClientPosition(pos);
    }

    [PunRPC]
    void OnLevelChanged(int level)
    {
        // The sound plays only on an actual change, so repeated syncs of the same level stay
        // silent.
        if(Game.I.level != level)
            SoundPlayHelper.Play(SoundData.I.nextLevel);
        Game.I.level = level;
    }

    [PunRPC]
    void OnSpeedChanged(float speed)
    {
        Game.I.fullSpeed = speed;
    }

    [PunRPC]
    void OnMirrorVisualCreated()
    {
        MirrorVisual.Create();
    }

    [PunRPC]
    void OnMirrorModeChanged(bool mode)
    {
        Game.I.SetMirrorMode(mode);
    }

    #region Helpers

    /// <summary>
    /// Gate for world events that must come from one side only: online, not in bot fallback, and
    /// master client.
    /// </summary>
    public static bool isActiveServer
    { get { return Game.I.onlineMode && !I.disconnectedByTimout && PhotonNetwork.isMasterClient; } }

    /// <summary>
    /// Gate for this player's own events, which either side may send.
    /// </summary>
    public static bool isActive
    { get { return Game.I.onlineMode && !I.disconnectedByTimout; } }

    //automatically serial actions (same random between players)
    public static bool isMaster
    { get { return isServer || I.disconnectedByTimout; } }

    /// <summary>
    /// Unlike isActiveServer, this ignores the bot fallback. isMaster above adds the fallback case,
    /// so a player with a bot also counts as master.
    /// </summary>
    public static bool isServer
    { get { return Game.I.onlineMode && PhotonNetwork.isMasterClient; } }

    public static void StartWarp()
    {
        if (isActiveServer)
        {
            I.view.RPC("OnWarpStart", PhotonTargets.Others);
        }
    }

    public static void EndWarp()
    {
        if (isActiveServer)
        {
            I.view.RPC("OnWarpEnd", PhotonTargets.Others);
        }
    }

    public static void Died()
    {
        if (isActive)
        {
            // Tells the other side, then stops this side's own interpolation of the opponent.
            I.view.RPC("OnOpponentDied", PhotonTargets.Others);
            I.updateCallback = EmptyCallback;
        }
    }

    public static void CreateCollectableOnClient(Vector3 pos, CollectableData.Type type)
    {
        if (isActiveServer)
        {
            I.view.RPC("OnCollectableCreated", PhotonTargets.Others, pos, type);
        }
    }

    public static void ActivateShield()
    {
        if (isActive)
        {
            I.view.RPC("OnShieldActivated", PhotonTargets.Others);
        }
    }

    public static void SendPathCleanerPositionToClient(Vector3 pos)
    {
        if (isActiveServer)
        {
            I.view.RPC("OnPathCleanerPosChanged", PhotonTargets.Others, pos);
        }
    }

    public static void SyncLevel(int level)
    {
        if (isActiveServer)
        {
            I.view.RPC("OnLevelChanged", PhotonTargets.Others, level);
        }
    }

    public static void SyncSpeed(float speed)
    {
        if (isActiveServer)
        {
            I.view.RPC("OnSpeedChanged", PhotonTargets.Others, speed);
        }
    }

    public static void SetMirrorMode(bool mode)
    {
        if (isActiveServer)
        {
            I.view.RPC("OnMirrorModeChanged", PhotonTargets.Others, mode);
        }
    }

    public static void CreateMirrorVisual()
    {
        if (isActiveServer)
        {
            I.view.RPC("OnMirrorVisualCreated", PhotonTargets.Others);
        }
    }

    public static void SendPlayerWins(int wins)
    {
        // Buffered, so a later joiner gets the win count. Lives go unbuffered below, because Begin
        // already sends the initial lives buffered.
        if (isActive)
            I.view.RPC("OnOpponentWinsReceived", PhotonTargets.OthersBuffered, wins);
    }

    public static void SendPlayerLifes(int lifes)
    {
        if (isActive)
            I.view.RPC("OnOpponentLifesReceived", PhotonTargets.Others, lifes);
    }

    [PunRPC]
    void OnOpponentLifesReceived(int lifes)
    {
        Game.I.opponentLifes = lifes;
    }

    [PunRPC]
    void OnOpponentWinsReceived(int wins)
    {
        Game.I.opponentWins = wins;
    }

    public static void PlaceObstacle(int id, Vector3 pos)
    {
        if (isActiveServer)
        {
            // PhotonNetwork.time is sent along so the receiver can make up for the transit delay.
            I.view.RPC("OnPlaceObstacle", PhotonTargets.Others, id, pos, PhotonNetwork.time);
        }
    }

    public static void PlaceObstacle5(int id, Vector3 pos, float dir)
    {
        if (isActiveServer)
        {
            I.view.RPC("OnPlaceObstacle5", PhotonTargets.Others, id, pos, dir);
        }
    }

    /// <summary>
    /// Checks ids that come from the network before they index the array; a null array or an
    /// out-of-range id drops the RPC.
    /// </summary>
    private static bool IsKnownObstacleId(int id)
    {
        var obstacles = Game.I.data.obstacles;
        return obstacles != null && id >= 0 && id < obstacles.Length;
    }

    [PunRPC]
    void OnPlaceObstacle(int id, Vector3 pos, double timeStamp)
    {
        if (!IsKnownObstacleId(id))
            return;
        var data = Game.I.data.obstacles[id];
        // Example: sent at 100.00, handled at 100.05, fullSpeed 20, so pos.y grows by 0.05 × 20 =
        // 1.0 before placing.
        var dt = (float)(PhotonNetwork.time - timeStamp);
        pos.y += dt * Game.I.fullSpeed;
        data.Place(pos);
    }

    [PunRPC]
    void OnPlaceObstacle5(int id, Vector3 pos, float dir)
    {
        if (!IsKnownObstacleId(id))
            return;
        var data = Game.I.data.obstacles[id];
        // No timestamp is sent here, so there is no delay offset. The placed object needs an
        // ObstacleWarp5 component for the side movement call.
        data.Place(pos).GetComponent<ObstacleWarp5>().InitSideMovement(dir);
    }

    public static void BlinkShip()
    {
        if (isActive)
        {
            I.view.RPC("OnBlinkOpponent", PhotonTargets.Others);
        }
    }

    [PunRPC]
    void OnBlinkOpponent()
    {
        if (PlayerShip.networkOpponent != null)
        {
            PlayerShip.networkOpponent.Blink();
        }
    }

    [PunRPC]
    void OnUniverceQuakeMode(bool active)
    {
        if (active)
            UniverceQuake.I.Begin();
        else
            UniverceQuake.I.End();
    }

    public static void UniverceQuakeMode(bool active)
    {
        if (isActiveServer)
        {
            I.view.RPC("OnUniverceQuakeMode", PhotonTargets.Others, active);
        }
    }

    #region Boss

    [PunRPC]
    void OnSyncUFOPosition(Vector3 pos)
    {
        global::UFO.I.SyncPosition(pos);
    }

    [PunRPC]
    void OnTeleportUFOToPosition(Vector3 pos)
    {
        global::UFO.I.TeleportToPosition(pos);
    }

    public static void SyncUFOPosition(Vector3 pos)
    {
        if (isActiveServer)
        {
            I.view.RPC("OnSyncUFOPosition", PhotonTargets.Others, pos);
        }
    }

    public static void TeleportUFOToPosition(Vector3 pos)
    {
        if (isActiveServer)
        {
            I.view.RPC("OnTeleportUFOToPosition", PhotonTargets.Others, pos);
        }
    }

    [PunRPC]
    void OnUFODisplayAlertMessage()
    {
        UFO.I.StartCoroutine(UFO.I.DisplayAlertMessage());
    }

    public static void UFODisplayAlertMessage()
    {
        if (isActiveServer)
        {
            I.view.RPC("OnUFODisplayAlertMessage", PhotonTargets.Others);
        }
    }

    [PunRPC]
    void OnUFOBeginTargetState()
    {
        UFO.I.StartCoroutine(UFO.I.TargetState());
    }

    public static void UFOBeginTargetState()
    {
        if (isActiveServer)
        {
            I.view.RPC("OnUFOBeginTargetState", PhotonTargets.Others);
        }
    }

    [PunRPC]
    void OnUFOTouched()
    {
        // Marks the opponent's ship as the toucher. This dereferences networkOpponent, so the ship
        // must already exist.
        UFO.I.whoIsTouched = PlayerShip.networkOpponent.transform;
    }

    public static void UFOTouched()
    {
        if (isActive)
        {
            I.view.RPC("OnUFOTouched", PhotonTargets.Others);
        }
    }

    [PunRPC]
    void OnUFOSetImmortal()
    {
        UFO.I.SetImmortal();
    }

    public static void UFOSetImmortal()
    {
        if (isActiveServer)
        {
            I.view.RPC("OnUFOSetImmortal", PhotonTargets.Others);
        }
    }

    [PunRPC]
    void OnUFOLaserShot()
    {
        UFO.I.StartCoroutine(UFO.I.LaserShot());
    }

    public static void UFOLaserShot()
    {
        if (isActiveServer)
        {
            I.view.RPC("OnUFOLaserShot", PhotonTargets.Others);
        }
    }

    [PunRPC]
    void OnUFOChildrenShot()
    {
        UFO.I.StartCoroutine(UFO.I.ChildrenShot());
    }

    public static void UFOChildrenShot()
    {
        if (isActiveServer)
        {
            I.view.RPC("OnUFOChildrenShot", PhotonTargets.Others);
        }
    }

    #endregion

    #endregion

    #region Callbacks

    public void OnConnectedToPhoton()
    {
        print("CALLBACK: connected to photon");
    }

    public void OnConnectedToMaster()
    {
        print("CALLBACK: connected to master");
        // ConnectToPhoton polls the connection state directly rather than this flag.
        connectedToMaster = true;
    }

    public void OnLeftRoom()
    {
        print("CALLBACK: left room");
    }

    public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        print("server disconnected, me is server now");
    }

    public void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        print("failed to create room");
        print(codeAndMsg[1] as string);
        // Ends the create-or-join wait in JoinOrCreateRoom; WaitAnotherPlayer then sets the bot
        // fallback.
        failedToConnect = true;
    }

    public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        print("failed to join room");
        print(codeAndMsg[1] as string);
        // Same effect as a failed create: the wait ends and the bot takes over.
        failedToConnect = true;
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
        // Breaks the ConnectToPhoton loop; the join and wait steps then skip themselves.
        NetworkGame.I.failedToConnect = true;
    }

    public void OnConnectionFail(DisconnectCause cause)
    {
        // A connection lost mid-session shows the message and returns to the Menu scene.
        lostConnectionMessage.SetActive(true);
        Loading.Load("Menu");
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

    public void OnJoinedRoom()
    {
        // Also ends the random-room wait. randomRoomFound is set even after JoinOrCreateRoom, but
        // by then it is no longer checked.
        waitRandomRoom = false;
        randomRoomFound = true;
        var room = PhotonNetwork.room;
        print("CALLBACK: room joined, total players: " + room.PlayerCount);
        joinedRoom = true;


        // Only the second player to join sees a count of 2. Hiding and closing the room then keeps
        // a third player from matching into it.
        if (room.PlayerCount == 2)
        {
            room.IsVisible = false;
            room.IsOpen = false;
            print("room closed");
        }
    }

    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        print("someone (client) connected");
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        print("someone (client) disconnected");
        // An opponent who leaves counts as dead unless they already died, which stops
        // interpolation and further position updates.
        if (!opponentDied)
        {
            print("... and died");
            OnOpponentDied();
        }
    }

    public void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        // randomRoomFound stays false, so JoinOrCreateRoom goes on to create a new room.
        waitRandomRoom = false;
    }

    public void OnPhotonMaxCccuReached()
    {
        print("Max connections reached");
    }

    public void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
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

    public void OnCustomAuthenticationResponse(Dictionary<string, object> data)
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

    #endregion
}
