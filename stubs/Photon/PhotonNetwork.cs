// Stand-in for PUN 1.x PhotonNetwork: the one client of the in-process PhotonServer (shared with other processes through its file), with PUN's callbacks by name.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    private enum Peer { Disconnected, Connecting, Connected, Ready, Joining, InRoom, Leaving, Disconnecting }

    private static Peer peer;
    private static bool offline;
    private static int epoch;
    private static TypedLobby currentLobby = TypedLobby.Default;
    private static double nextSerializeTime;
    private static bool hooked;
    private static readonly List<GameObject> instantiated = new List<GameObject>();

    /// <summary>Set while PhotonNetwork.Instantiate clones a prefab: the clone's PhotonViews take their ids from it.</summary>
    internal static InstantiationContext pending;

    internal class InstantiationContext
    {
        public PhotonPlayer owner;
        public PhotonPlayer creator;
        public object[] data;
        public int group;
        public readonly List<PhotonView> views = new List<PhotonView>();
    }

    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(true, -1, string.Empty);

    public static NetworkingPeer networkingPeer { get; private set; } = new NetworkingPeer();

    public static bool autoJoinLobby = true;

    public static bool automaticallySyncScene;

    public static int sendRate = 20;

    public static int sendRateOnSerialize = 10;

    /// <summary>Test hook: while true the server refuses connections (OnFailedToConnectToPhoton after a second).</summary>
    public static bool SimulateServerDown;

    /// <summary>Test hook: the round-trip time GetPing reports while online.</summary>
    public static int SimulatedPing = 30;

    internal static string gameVersion;

    public static Room room { get; private set; }

    public static bool inRoom { get { return room != null; } }

    public static bool insideLobby { get; private set; }

    /// <summary>The lobby last joined (the default lobby before any).</summary>
    public static TypedLobby lobby { get { return currentLobby; } }

    public static bool connected
    {
        get { return offline || (peer != Peer.Disconnected && peer != Peer.Connecting && peer != Peer.Disconnecting); }
    }

    public static ConnectionState connectionState
    {
        get
        {
            if (offline) return ConnectionState.Connected;
            switch (peer)
            {
                case Peer.Disconnected: return ConnectionState.Disconnected;
                case Peer.Connecting: return ConnectionState.Connecting;
                case Peer.Disconnecting: return ConnectionState.Disconnecting;
                default: return ConnectionState.Connected;
            }
        }
    }

    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value == offline) return;
            if (value)
            {
                if (connected)
                {
                    Debug.LogError("Can't start OFFLINE mode while connected!");
                    return;
                }
                if (peer == Peer.Connecting)
                {
                    epoch++;
                    peer = Peer.Disconnected;
                }
                offline = true;
                Send("OnConnectedToMaster");
            }
            else
            {
                LeaveCurrentRoom();
                offline = false;
            }
        }
    }

    public static bool isMasterClient
    {
        get { return offline || (room != null && room.masterId == player.ID); }
    }

    public static PhotonPlayer masterClient
    {
        get { return room != null ? room.MasterClient : (offline ? player : null); }
    }

    public static PhotonPlayer[] playerList
    {
        get { return room != null ? room.players.ToArray() : new[] { player }; }
    }

    public static PhotonPlayer[] otherPlayers
    {
        get { return room != null ? room.players.Where(p => p != player).ToArray() : new PhotonPlayer[0]; }
    }

    public static string playerName
    {
        get { return player.name; }
        set { player.name = value ?? string.Empty; }
    }

    /// <summary>Seconds on the room clock (the simulated, unscaled time).</summary>
    public static double time { get { return Time.realtimeSinceStartup; } }

    public static int GetPing()
    {
        return offline ? 0 : SimulatedPing;
    }

    // ---- connection ----

    public static bool ConnectUsingSettings(string gameVersion)
    {
        // PhotonServerSettings is not read here: the client always goes to
        // PhotonServer.BestRegion. PUN's ConnectUsingSettings takes the AppId, host type and
        // region from that settings asset.
        return Connect(PhotonServer.BestRegion, gameVersion);
    }

    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        return Connect(region == CloudRegionCode.none ? PhotonServer.BestRegion : region, gameVersion);
    }

    private static bool Connect(CloudRegionCode region, string version)
    {
        if (offline)
        {
            Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline.");
            LeaveCurrentRoom();
            offline = false;
        }
        if (peer != Peer.Disconnected)
        {
            Debug.LogWarning("Connect() only works when disconnected. Current state: " + peer);
            return false;
        }
        Hook();
        gameVersion = version;
        networkingPeer.CloudRegion = region;
        peer = Peer.Connecting;
        int e = ++epoch;
        if (SimulateServerDown)
        {
            Engine.Post(() =>
            {
                if (e != epoch) return;
                peer = Peer.Disconnected;
                Send("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
            }, 1f);
            return true;
        }
        Reply(e, () =>
        {
            peer = Peer.Connected;
            Send("OnConnectedToPhoton");
            Reply(e, ArriveAtMaster);
        });
        return true;
    }

    // Back on the master server, after connecting or leaving a room.
    private static void ArriveAtMaster()
    {
        peer = Peer.Ready;
        if (autoJoinLobby)
        {
            insideLobby = true;
            currentLobby = TypedLobby.Default;
            Send("OnJoinedLobby");
        }
        else
        {
            Send("OnConnectedToMaster");
        }
    }

    public static void Disconnect()
    {
        if (offline)
        {
            LeaveCurrentRoom();
            offline = false;
            Send("OnDisconnectedFromPhoton");
            return;
        }
        if (peer == Peer.Disconnected || peer == Peer.Disconnecting) return;
        LeaveCurrentRoom();
        insideLobby = false;
        peer = Peer.Disconnecting;
        Reply(++epoch, () =>
        {
            peer = Peer.Disconnected;
            Send("OnDisconnectedFromPhoton");
        });
    }

    /// <summary>Test hook: on the next frame the connection drops (OnConnectionFail, then OnDisconnectedFromPhoton).</summary>
    public static void SimulateConnectionLoss()
    {
        int e = epoch;
        Engine.Post(() =>
        {
            if (e != epoch || offline || peer == Peer.Disconnected || peer == Peer.Connecting || peer == Peer.Disconnecting) return;
            LeaveCurrentRoom();
            insideLobby = false;
            peer = Peer.Disconnected;
            epoch++;
            Send("OnConnectionFail", DisconnectCause.ClientTimeout);
            Send("OnDisconnectedFromPhoton");
        });
    }

    // ---- lobby and rooms ----

    public static bool JoinLobby(TypedLobby typedLobby)
    {
        if (offline) return false;
        if (!ReadyFor("JoinLobby")) return false;
        typedLobby = typedLobby ?? TypedLobby.Default;
        Reply(epoch, () =>
        {
            insideLobby = true;
            currentLobby = typedLobby;
            Send("OnJoinedLobby");
        });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (offline)
        {
            if (room != null)
            {
                Debug.LogError("CreateRoom failed. In offline mode you still have to leave a room to enter another.");
                return false;
            }
            EnterOfflineRoom(roomName, roomOptions, true);
            return true;
        }
        if (!ReadyFor("CreateRoom")) return false;
        TypedLobby target = typedLobby ?? (insideLobby ? currentLobby : TypedLobby.Default);
        CloudRegionCode region = networkingPeer.CloudRegion;
        peer = Peer.Joining;
        Reply(epoch, () => PhotonServer.Shared(() =>
        {
            Room created = PhotonServer.Create(roomName, roomOptions, target, region);
            if (created == null)
            {
                JoinFailed("OnPhotonCreateRoomFailed", 32766, "A game with the specified id already exist.");
                return;
            }
            Enter(created);
            Send("OnCreatedRoom");
            Send("OnJoinedRoom");
        }));
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (offline)
        {
            if (room != null) return false;
            EnterOfflineRoom(roomName, null, false);
            return true;
        }
        if (!ReadyFor("JoinRoom")) return false;
        CloudRegionCode region = networkingPeer.CloudRegion;
        peer = Peer.Joining;
        Reply(epoch, () => PhotonServer.Shared(() =>
        {
            Room found = PhotonServer.Find(roomName, region);
            if (found == null) JoinFailed("OnPhotonJoinRoomFailed", 32758, "Game does not exist");
            else if (!found.open) JoinFailed("OnPhotonJoinRoomFailed", 32764, "Game closed");
            else if (Full(found)) JoinFailed("OnPhotonJoinRoomFailed", 32765, "Game full");
            else
            {
                Enter(found);
                Send("OnJoinedRoom");
            }
        }));
        return true;
    }

    public static bool JoinRandomRoom()
    {
        return JoinRandomRoom(null, 0);
    }

    /// <summary>Joins the first visible, open, not full room of the current lobby whose lobby-listed properties equal the expected ones.</summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (offline)
        {
            if (room != null) return false;
            EnterOfflineRoom(null, null, false);
            return true;
        }
        if (!ReadyFor("JoinRandomRoom")) return false;
        var expected = expectedCustomRoomProperties != null ? new Hashtable(expectedCustomRoomProperties) : null;
        TypedLobby target = insideLobby ? currentLobby : TypedLobby.Default;
        CloudRegionCode region = networkingPeer.CloudRegion;
        peer = Peer.Joining;
        Reply(epoch, () => PhotonServer.Shared(() =>
        {
            Room found = PhotonServer.Rooms.FirstOrDefault(r => r.region == region && r.lobby.SameAs(target) && r.visible && r.open && !Full(r)
                && (expectedMaxPlayers == 0 || r.maxPlayers == expectedMaxPlayers)
                && (expected == null || expected.All(pair => r.listedInLobby.Contains(pair.Key as string) && Equals(r.customProperties[pair.Key], pair.Value))));
            if (found == null)
            {
                JoinFailed("OnPhotonRandomJoinFailed", 32760, "No match found");
                return;
            }
            Enter(found);
            Send("OnJoinedRoom");
        }));
        return true;
    }

    public static bool LeaveRoom()
    {
        if (room == null)
        {
            Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one.");
            return false;
        }
        if (offline)
        {
            LeaveCurrentRoom();
            Send("OnLeftRoom");
            return true;
        }
        LeaveCurrentRoom();
        peer = Peer.Leaving;
        int e = epoch;
        Reply(e, () =>
        {
            peer = Peer.Connected;
            Send("OnLeftRoom");
            Reply(e, ArriveAtMaster);
        });
        return true;
    }

    public static void LoadLevel(int levelNumber)
    {
        // Only the local scene changes here, and automaticallySyncScene has no effect. PUN's
        // LoadLevel also pauses the message queue while loading, and with automaticallySyncScene
        // the master client's level is loaded by the other clients too.
        SceneManager.LoadScene(levelNumber);
    }

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    private static bool Full(Room r)
    {
        return r.maxPlayers > 0 && r.playerCount >= r.maxPlayers;
    }

    private static bool ReadyFor(string operation)
    {
        if (peer == Peer.Ready) return true;
        Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
        return false;
    }

    private static void JoinFailed(string callback, short code, string message)
    {
        peer = Peer.Ready;
        Send(callback, (object)new object[] { code, message });
    }

    private static void Enter(Room target)
    {
        PhotonServer.AddToRoom(target, player);
        room = target;
        insideLobby = false;
        peer = Peer.InRoom;
        nextSerializeTime = 0;
    }

    private static void EnterOfflineRoom(string roomName, RoomOptions options, bool created)
    {
        var offlineRoom = new Room(roomName ?? "offline room", options, null, CloudRegionCode.none, gameVersion) { offline = true };
        player.ID = 1;
        offlineRoom.lastActorId = 1;
        offlineRoom.masterId = 1;
        offlineRoom.players.Add(player);
        player.room = offlineRoom;
        room = offlineRoom;
        nextSerializeTime = 0;
        Hook();
        if (created) Send("OnCreatedRoom");
        Send("OnJoinedRoom");
    }

    // Leaves the room without callbacks: the server forgets the player, and what PhotonNetwork instantiated is destroyed.
    private static void LeaveCurrentRoom()
    {
        if (room == null) return;
        if (!room.offline) PhotonServer.Shared(() => PhotonServer.RemoveFromRoom(player));
        room = null;
        player.room = null;
        player.ID = -1;
        foreach (var go in instantiated.ToList())
        {
            if (go != null) UnityEngine.Object.Destroy(go);
        }
        instantiated.Clear();
    }

    // ---- events from the server about the room the client is in (called on a later frame) ----

    internal static void RemotePlayerJoined(Room target, PhotonPlayer other)
    {
        if (target != room) return;
        Send("OnPhotonPlayerConnected", other);
    }

    internal static void RemotePlayerLeft(Room target, PhotonPlayer other, bool masterSwitched)
    {
        if (target != room) return;
        if (masterSwitched) Send("OnMasterClientSwitched", target.MasterClient);
        // Objects of the leaving player are always destroyed here. PUN does this only when the
        // room's autoCleanUp is on, from RoomOptions.cleanupCacheOnLeave.
        foreach (var go in instantiated.ToList())
        {
            if (go == null) continue;
            var view = go.GetComponent<PhotonView>();
            if (view != null && view.owner == other)
            {
                instantiated.Remove(go);
                UnityEngine.Object.Destroy(go);
            }
        }
        Send("OnPhotonPlayerDisconnected", other);
    }

    internal static void NotifyPlayerProperties(Room target, PhotonPlayer changedPlayer, Hashtable changed)
    {
        if (target.offline)
        {
            Send("OnPhotonPlayerPropertiesChanged", (object)new object[] { changedPlayer, changed });
            return;
        }
        Engine.Post(() =>
        {
            if (target == room) Send("OnPhotonPlayerPropertiesChanged", (object)new object[] { changedPlayer, changed });
        });
    }

    internal static void NotifyRoomProperties(Room target, Hashtable changed)
    {
        if (target.offline)
        {
            Send("OnPhotonCustomRoomPropertiesChanged", changed);
            return;
        }
        Engine.Post(() =>
        {
            if (target == room) Send("OnPhotonCustomRoomPropertiesChanged", changed);
        });
    }

    internal static void MergeProperties(Hashtable target, Hashtable changes)
    {
        foreach (var pair in changes.ToList())
        {
            if (pair.Value == null) target.Remove(pair.Key);
            else target[pair.Key] = pair.Value;
        }
    }

    // ---- test hooks for the other players of the room ----

    /// <summary>Test hook: a remote player (with these properties) joins the local client's room; OnPhotonPlayerConnected on the next frame.</summary>
    public static PhotonPlayer SimulateRemotePlayer(string name, Hashtable properties = null)
    {
        if (room == null || room.offline)
        {
            Debug.LogError("SimulateRemotePlayer needs an online room.");
            return null;
        }
        return PhotonServer.AddPlayer(room, name, properties);
    }

    /// <summary>Test hook: a remote player leaves its room; OnPhotonPlayerDisconnected on the next frame.</summary>
    public static void SimulateRemotePlayerLeave(PhotonPlayer other)
    {
        PhotonServer.RemovePlayer(other);
    }

    // ---- instantiation ----

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        // The object is made only in this process. PUN's Instantiate also sends an instantiation
        // event, buffered in the room, that makes the copy on the other clients.
        return Spawn(prefabName, position, rotation, group, data, player);
    }

    /// <summary>Test hook: a remote player of the room instantiates a prefab, as its own client would; it owns the object and sends OnPhotonInstantiate.</summary>
    public static GameObject SimulateRemoteInstantiate(PhotonPlayer other, string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        return Spawn(prefabName, position, rotation, group, data, other);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!isMasterClient)
        {
            Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
            return null;
        }
        return Spawn(prefabName, position, rotation, group, data, null);
    }

    // A null owner makes a scene object of the master client's.
    private static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data, PhotonPlayer owner)
    {
        if (room == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
            return null;
        }
        var prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
            return null;
        }
        if (prefab.GetComponent<PhotonView>() == null)
        {
            Debug.LogError("Failed to Instantiate prefab:" + prefabName + ". Prefab must have a PhotonView component.");
            return null;
        }
        var context = new InstantiationContext { owner = owner, creator = owner ?? player, data = data, group = group };
        GameObject clone;
        pending = context;
        try
        {
            clone = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
            if (clone == null) return null;
            foreach (var view in clone.GetComponentsInChildren<PhotonView>(true)) view.Setup();
        }
        finally
        {
            pending = null;
        }
        instantiated.Add(clone);
        var info = new PhotonMessageInfo(owner ?? player, time, clone.GetComponent<PhotonView>());
        foreach (var behaviour in clone.GetComponents<MonoBehaviour>())
        {
            PunReflection.Call(behaviour, "OnPhotonInstantiate", info);
        }
        return clone;
    }

    /// <summary>Removes a GameObject made by PhotonNetwork.Instantiate (and its buffered RPCs).</summary>
    public static void Destroy(GameObject target)
    {
        if (target == null) return;
        var views = target.GetComponentsInChildren<PhotonView>(true);
        if (views.Length == 0)
        {
            Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + target);
            return;
        }
        // Any client may remove any object here. PUN's Destroy refuses unless the client owns the
        // view, or is the master client taking over for an owner who left, and it also tells the
        // other clients to remove it.
        if (room != null)
        {
            foreach (var view in views) room.BufferedRpcs.RemoveAll(rpc => rpc.ViewID == view.viewID);
        }
        instantiated.Remove(target);
        UnityEngine.Object.Destroy(target);
    }

    // ---- observed serialization ----

    private static void Hook()
    {
        if (hooked) return;
        hooked = true;
        Engine.FixedStep += SerializeViews;
        PhotonServer.Attach();
    }

    internal static void EnsureHooked() { Hook(); }

    // Every 1/sendRateOnSerialize seconds the owner writes its views; a simulated remote player's views are
    // written for it and read back here, as its stream would arrive.
    private static void SerializeViews()
    {
        if (room == null || sendRateOnSerialize <= 0) return;
        // now comes from time, which is this process's realtimeSinceStartup, so timestamps differ
        // between processes; PUN's PhotonNetwork.time online is the server's clock, shared by the
        // clients of a room.
        double now = time, period = 1.0 / sendRateOnSerialize;
        if (now < nextSerializeTime && nextSerializeTime - now <= period) return;
        nextSerializeTime = now + period;
        foreach (var view in PhotonView.All())
        {
            if (view == null || !view.gameObject.activeInHierarchy || view.synchronization == ViewSynchronization.Off) continue;
            if (view.isMine) view.WriteSerialized(new PhotonMessageInfo(player, now, view));
            else if (view.owner != null && !view.owner.isLocal)
            {
                view.WriteSerialized(new PhotonMessageInfo(view.owner, now, view));
                view.SimulateSerializeReceive(view.LastSerializedData, view.owner, now);
            }
        }
    }

    // ---- plumbing ----

    // A server reply: runs on the next frame unless the connection changed since it was asked.
    private static void Reply(int e, Action action)
    {
        Engine.Post(() =>
        {
            if (e == epoch) action();
        });
    }

    private static void Send(string callback, params object[] args)
    {
        Engine.SendToAll(callback, args);
    }

    /// <summary>Test hook: forgets the client state (no callbacks) after PhotonServer.Reset cleared the rooms.</summary>
    internal static void ResetClient()
    {
        epoch++;
        room = null;
        instantiated.Clear();
        PhotonView.ForgetDestroyed();
        peer = Peer.Disconnected;
        offline = false;
        insideLobby = false;
        currentLobby = TypedLobby.Default;
        autoJoinLobby = true;
        automaticallySyncScene = false;
        sendRate = 20;
        sendRateOnSerialize = 10;
        SimulateServerDown = false;
        SimulatedPing = 30;
        player = new PhotonPlayer(true, -1, string.Empty);
        networkingPeer = new NetworkingPeer();
    }
}
