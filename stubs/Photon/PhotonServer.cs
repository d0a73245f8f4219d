// Stand-in for the Photon cloud: the rooms of this process, their players and master clients (tests may use it directly),
// shared with the processes that name the same server file through PhotonServer.json beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using UnityEngine;

public static class PhotonServer
{
    private static readonly List<Room> rooms = new List<Room>();
    private static int roomCounter;

    /// <summary>The region ConnectUsingSettings picks.</summary>
    public static CloudRegionCode BestRegion = CloudRegionCode.eu;

    /// <summary>Every open room of every region, in creation order.</summary>
    public static IReadOnlyList<Room> Rooms { get { return rooms; } }

    public static Room FindRoom(string name)
    {
        return rooms.FirstOrDefault(r => r.name == name);
    }

    /// <summary>Test hook: a room made by some other client (none of its players yet), in the client's region and lobby.</summary>
    public static Room CreateRoom(string name, RoomOptions options = null, TypedLobby lobby = null)
    {
        CloudRegionCode region = PhotonNetwork.networkingPeer.CloudRegion;
        if (region == CloudRegionCode.none) region = BestRegion;
        return Create(name, options, lobby ?? PhotonNetwork.lobby, region);
    }

    /// <summary>Test hook: a remote player joins the room; if the local client is in it, OnPhotonPlayerConnected comes on the next frame.</summary>
    public static PhotonPlayer AddPlayer(Room room, string name, Hashtable properties = null)
    {
        var other = new PhotonPlayer(false, 0, name);
        if (properties != null) PhotonNetwork.MergeProperties(other.customProperties, properties);
        if (room != PhotonNetwork.room)
        {
            Shared(() => AddToRoom(room, other));
            return other;
        }
        Shared(() => other.ID = ++room.lastActorId);
        Engine.Post(() => Shared(() =>
        {
            if (!rooms.Contains(room)) return;
            AddToRoom(room, other);
            PhotonNetwork.RemotePlayerJoined(room, other);
        }));
        return other;
    }

    /// <summary>Test hook: a remote player leaves its room; if the local client is in it, OnPhotonPlayerDisconnected comes on the next frame.</summary>
    public static void RemovePlayer(PhotonPlayer other)
    {
        if (other == null || other.isLocal)
        {
            Debug.LogError("PhotonServer.RemovePlayer is for remote players; the local one uses LeaveRoom or Disconnect.");
            return;
        }
        Room room = other.room;
        if (room == null) return;
        if (room != PhotonNetwork.room)
        {
            Shared(() => RemoveFromRoom(other));
            return;
        }
        Engine.Post(() => Shared(() =>
        {
            if (other.room != room) return;
            int master = room.masterId;
            RemoveFromRoom(other);
            PhotonNetwork.RemotePlayerLeft(room, other, room.masterId != master);
        }));
    }

    /// <summary>Test hook: forgets every room and puts the client back to its first state, without callbacks.</summary>
    public static void Reset()
    {
        rooms.Clear();
        roomCounter = 0;
        synced.Clear();
        syncedText = null;
        BestRegion = CloudRegionCode.eu;
        PhotonNetwork.ResetClient();
        ExitGames.Client.Photon.Chat.ChatServer.Reset();
    }

    internal static Room Find(string name, CloudRegionCode region)
    {
        return rooms.FirstOrDefault(r => r.name == name && r.region == region);
    }

    // Null when a room of that name already exists in the region.
    internal static Room Create(string name, RoomOptions options, TypedLobby lobby, CloudRegionCode region)
    {
        if (string.IsNullOrEmpty(name))
        {
            do { name = "room-" + (++roomCounter); } while (FindRoom(name) != null);
        }
        else if (Find(name, region) != null)
        {
            return null;
        }
        var room = new Room(name, options, lobby, region, PhotonNetwork.gameVersion);
        rooms.Add(room);
        return room;
    }

    internal static void AddToRoom(Room room, PhotonPlayer member)
    {
        if (member.isLocal || member.ID <= 0) member.ID = ++room.lastActorId;
        member.room = room;
        room.players.Add(member);
        if (room.players.Count == 1) room.masterId = member.ID;
    }

    // The master passes to the lowest remaining actor; an empty room is gone.
    internal static void RemoveFromRoom(PhotonPlayer member)
    {
        Room room = member.room;
        if (room == null) return;
        room.players.Remove(member);
        member.room = null;
        if (room.players.Count == 0)
        {
            rooms.Remove(room);
            return;
        }
        if (room.masterId == member.ID) room.masterId = room.players.Min(p => p.ID);
    }

    // ---- the rooms shared with other processes ----

    // The file's shape: every room that has members, each member with the process (Client) that holds it.
    private class SharedRoom
    {
        public string Name;
        public string Region;
        public string Lobby;
        public LobbyType LobbyType;
        public bool Visible;
        public bool Open;
        public byte MaxPlayers;
        public int Master;
        public int LastActor;
        public Dictionary<string, string> Properties;
        public string[] ListedInLobby;
        public List<SharedMember> Members;
    }

    private class SharedMember
    {
        public int Actor;
        public string Name;
        public string Client;
        public Dictionary<string, string> Properties;
    }

    // What the file held after the last sync (by region/name), its text and path; the callbacks a sync causes.
    private static Dictionary<string, SharedRoom> synced = new Dictionary<string, SharedRoom>();
    private static string syncedText;
    private static string syncedPath;
    private static int sharing;
    private static bool attached;
    private static readonly List<Action> events = new List<Action>();

    // From the first connection on, every frame syncs; quitting takes this process's members out.
    internal static void Attach()
    {
        if (attached) return;
        attached = true;
        Engine.FrameStart += () =>
        {
            if (rooms.Count > 0 || File.Exists(PhotonShare.PathOf("PhotonServer.json"))) Shared(() => { });
        };
        Engine.Quitting += () => Shared(() =>
        {
            foreach (var member in rooms.SelectMany(r => r.players).Where(p => p.client == null).ToList()) RemoveFromRoom(member);
        });
    }

    /// <summary>Runs operation on the rooms brought up to the shared file, holding it, and writes this process's changes; the callbacks the file's changes cause come after.</summary>
    internal static void Shared(Action operation)
    {
        if (sharing > 0)
        {
            operation();
            return;
        }
        string path = PhotonShare.PathOf("PhotonServer.json");
        if (path != syncedPath)
        {
            synced.Clear();
            syncedText = null;
            syncedPath = path;
        }
        sharing++;
        try
        {
            PhotonShare.Update(path, text =>
            {
                if (text != syncedText) Merge(text);
                operation();
                return Written();
            });
        }
        finally
        {
            sharing--;
        }
        var due = events.ToList();
        events.Clear();
        foreach (var raise in due) raise();
    }

    private static string Key(string region, string name) { return region + "/" + name; }

    // Takes what other processes changed since the last sync: their rooms, members, properties and master.
    private static void Merge(string text)
    {
        var file = string.IsNullOrEmpty(text) ? new List<SharedRoom>() : JsonConvert.DeserializeObject<List<SharedRoom>>(text);
        foreach (SharedRoom shared in file)
        {
            SharedRoom was;
            synced.TryGetValue(Key(shared.Region, shared.Name), out was);
            var region = (CloudRegionCode)Enum.Parse(typeof(CloudRegionCode), shared.Region);
            Room room = Find(shared.Name, region);
            if (room == null)
            {
                if (shared.Members.All(m => m.Client == PhotonShare.Client)) continue;
                room = new Room(shared.Name, new RoomOptions { customRoomPropertiesForLobby = shared.ListedInLobby }, new TypedLobby(shared.Lobby, shared.LobbyType), region, PhotonNetwork.gameVersion);
                rooms.Add(room);
                was = null;
            }
            if (was == null || was.Visible != shared.Visible) room.visible = shared.Visible;
            if (was == null || was.Open != shared.Open) room.open = shared.Open;
            if (was == null || was.MaxPlayers != shared.MaxPlayers) room.maxPlayers = shared.MaxPlayers;
            Hashtable changed = PhotonShare.TakeChanges(room.customProperties, was != null ? was.Properties : null, shared.Properties);
            if (changed.Count > 0) PhotonNetwork.NotifyRoomProperties(room, changed);
            room.lastActorId = Math.Max(room.lastActorId, shared.LastActor);
            MergeMembers(room, shared, was);
        }
        var keys = new HashSet<string>(file.Select(r => Key(r.Region, r.Name)));
        foreach (Room room in rooms.ToList())
        {
            string key = Key(room.region.ToString(), room.name);
            if (keys.Contains(key) || !synced.ContainsKey(key)) continue;
            foreach (var other in room.players.Where(p => p.client != null).ToList()) Leave(other);
        }
        synced = file.ToDictionary(r => Key(r.Region, r.Name));
    }

    // Other processes' members come (OnPhotonPlayerConnected), change and go (OnPhotonPlayerDisconnected) as the file shows.
    private static void MergeMembers(Room room, SharedRoom shared, SharedRoom was)
    {
        foreach (SharedMember member in shared.Members.Where(m => m.Client != PhotonShare.Client))
        {
            PhotonPlayer other = room.players.FirstOrDefault(p => Same(member, p));
            SharedMember before = was != null ? was.Members.FirstOrDefault(m => m.Client == member.Client && m.Actor == member.Actor) : null;
            if (other == null)
            {
                var joined = new PhotonPlayer(false, member.Actor, member.Name) { client = member.Client };
                PhotonShare.TakeChanges(joined.customProperties, null, member.Properties);
                AddToRoom(room, joined);
                events.Add(() => PhotonNetwork.RemotePlayerJoined(room, joined));
                continue;
            }
            if (before == null || before.Name != member.Name) other.name = member.Name;
            Hashtable changed = PhotonShare.TakeChanges(other.customProperties, before != null ? before.Properties : null, member.Properties);
            if (changed.Count > 0) PhotonNetwork.NotifyPlayerProperties(room, other, changed);
        }
        foreach (var other in room.players.Where(p => p.client != null && !shared.Members.Any(m => Same(m, p))).ToList()) Leave(other);
        if ((was == null || was.Master != shared.Master) && room.players.Any(p => p.ID == shared.Master)) room.masterId = shared.Master;
    }

    private static bool Same(SharedMember member, PhotonPlayer player)
    {
        return player.client == member.Client && player.ID == member.Actor;
    }

    private static void Leave(PhotonPlayer other)
    {
        Room room = other.room;
        int master = room.masterId;
        RemoveFromRoom(other);
        bool switched = room.masterId != master;
        events.Add(() => PhotonNetwork.RemotePlayerLeft(room, other, switched));
    }

    // The rooms with members as this process has them; other processes' members as their own last wrote them.
    private static string Written()
    {
        var file = new List<SharedRoom>();
        foreach (Room room in rooms.Where(r => r.players.Count > 0))
        {
            SharedRoom was;
            synced.TryGetValue(Key(room.region.ToString(), room.name), out was);
            file.Add(new SharedRoom
            {
                Name = room.name, Region = room.region.ToString(), Lobby = room.lobby.Name, LobbyType = room.lobby.Type,
                Visible = room.visible, Open = room.open, MaxPlayers = room.maxPlayers, Master = room.masterId, LastActor = room.lastActorId,
                Properties = PhotonShare.Encode(room.customProperties), ListedInLobby = room.listedInLobby,
                Members = room.players.Select(p => (p.client != null && was != null ? was.Members.FirstOrDefault(m => Same(m, p)) : null) ?? new SharedMember
                {
                    Actor = p.ID, Name = p.name, Client = p.client ?? PhotonShare.Client, Properties = PhotonShare.Encode(p.customProperties),
                }).ToList(),
            });
        }
        synced = file.ToDictionary(r => Key(r.Region, r.Name));
        syncedText = JsonConvert.SerializeObject(file, Formatting.Indented);
        return syncedText;
    }
}
