// Stand-in for the Photon cloud: the rooms of this process, their players and master clients (tests may use it directly).
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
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
            AddToRoom(room, other);
            return other;
        }
        other.ID = ++room.lastActorId;
        Engine.Post(() =>
        {
            if (!rooms.Contains(room)) return;
            AddToRoom(room, other);
            PhotonNetwork.RemotePlayerJoined(room, other);
        });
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
            RemoveFromRoom(other);
            return;
        }
        Engine.Post(() =>
        {
            if (other.room != room) return;
            int master = room.masterId;
            RemoveFromRoom(other);
            PhotonNetwork.RemotePlayerLeft(room, other, room.masterId != master);
        });
    }

    /// <summary>Test hook: forgets every room and puts the client back to its first state, without callbacks.</summary>
    public static void Reset()
    {
        rooms.Clear();
        roomCounter = 0;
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
}
