// Stand-in for Stan's Assets Android Native real-time multiplayer, GooglePlayManager / GooglePlayRTM (not the real
// asset): rooms live on this machine (GP_LocalRoomHub). The game's own GooglePlayRTM and any GP_LocalPeer (another
// local participant, e.g. made by a test) join the same rooms, and a packet sent to all reaches every other
// participant of the room.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

public enum GP_RTM_ParticipantStatus { NOT_INVITED_YET, INVITED, JOINED, DECLINED, LEFT, CONNECTION_ESTABLISHED }
public enum GP_RTM_RoomStatus { ROOM_STATUS_AUTO_MATCHING, ROOM_STATUS_ACTIVE, ROOM_STATUS_DELETED }

public class GooglePlayerTemplate
{
    public string playerId;
    public string name;
}

public class GP_Participant
{
    public string id;
    public string playerId;
    public string DisplayName;
    public GP_RTM_ParticipantStatus Status;
}

public class GP_RTM_Room
{
    public string id;
    public GP_RTM_RoomStatus status = GP_RTM_RoomStatus.ROOM_STATUS_DELETED;
    public int minOthers;
    public int maxOthers;
    public List<GP_Participant> participants = new List<GP_Participant>();
}

/// <summary>One participant's end of a room.</summary>
public interface IGP_RTM_Endpoint
{
    GP_Participant Participant { get; }
    void OnRoomUpdated(GP_RTM_Room room);
    void OnData(GP_Participant sender, byte[] data);
}

/// <summary>The rooms on this machine.</summary>
public static class GP_LocalRoomHub
{
    private static readonly Dictionary<GP_RTM_Room, List<IGP_RTM_Endpoint>> s_rooms = new Dictionary<GP_RTM_Room, List<IGP_RTM_Endpoint>>();
    private static int s_lastRoom;
    private static int s_lastParticipant;

    /// <summary>Drops every room (a fresh world for tests).</summary>
    public static void Clear() => s_rooms.Clear();

    public static string NewParticipantId() => "p_" + (++s_lastParticipant);

    /// <summary>Auto-matching: joins a waiting room or opens one; the room starts once it holds minOthers + 1 players.</summary>
    public static GP_RTM_Room Join(IGP_RTM_Endpoint endpoint, int minOthers, int maxOthers)
    {
        GP_RTM_Room room = null;
        foreach (var r in s_rooms.Keys)
            if (r.status == GP_RTM_RoomStatus.ROOM_STATUS_AUTO_MATCHING && r.participants.Count <= r.maxOthers)
                room = r;
        if (room == null)
        {
            room = new GP_RTM_Room { id = "room_" + (++s_lastRoom), status = GP_RTM_RoomStatus.ROOM_STATUS_AUTO_MATCHING, minOthers = minOthers, maxOthers = maxOthers };
            s_rooms[room] = new List<IGP_RTM_Endpoint>();
        }
        endpoint.Participant.Status = GP_RTM_ParticipantStatus.JOINED;
        room.participants.Add(endpoint.Participant);
        s_rooms[room].Add(endpoint);
        if (room.participants.Count >= room.minOthers + 1)
        {
            room.status = GP_RTM_RoomStatus.ROOM_STATUS_ACTIVE;
            foreach (var p in room.participants)
                p.Status = GP_RTM_ParticipantStatus.CONNECTION_ESTABLISHED;
        }
        Notify(room);
        return room;
    }

    public static void Leave(IGP_RTM_Endpoint endpoint, GP_RTM_Room room)
    {
        if (room == null || !s_rooms.TryGetValue(room, out var endpoints) || !endpoints.Remove(endpoint))
            return;
        endpoint.Participant.Status = GP_RTM_ParticipantStatus.LEFT;
        room.participants.Remove(endpoint.Participant);
        if (endpoints.Count == 0)
        {
            room.status = GP_RTM_RoomStatus.ROOM_STATUS_DELETED;
            s_rooms.Remove(room);
            return;
        }
        Notify(room);
    }

    /// <summary>Hands the packet to every other participant of the sender's room.</summary>
    public static void SendToAll(IGP_RTM_Endpoint sender, GP_RTM_Room room, byte[] data)
    {
        if (room == null || !s_rooms.TryGetValue(room, out var endpoints))
            return;
        foreach (var e in endpoints.ToArray())
            if (e != sender)
                e.OnData(sender.Participant, (byte[])data.Clone());
    }

    private static void Notify(GP_RTM_Room room)
    {
        foreach (var e in s_rooms[room].ToArray())
            e.OnRoomUpdated(room);
    }
}

/// <summary>Another participant on this machine (a test or a second local player).</summary>
public class GP_LocalPeer : IGP_RTM_Endpoint
{
    public GP_LocalPeer(string playerId, string name)
    {
        Participant = new GP_Participant { id = GP_LocalRoomHub.NewParticipantId(), playerId = playerId, DisplayName = name };
    }

    public GP_Participant Participant { get; private set; }
    public GP_RTM_Room Room { get; private set; }
    /// <summary>Packets received: sender participant id and the text sent.</summary>
    public readonly List<KeyValuePair<string, string>> Received = new List<KeyValuePair<string, string>>();

    public void FindMatch(int minOthers, int maxOthers) => Room = GP_LocalRoomHub.Join(this, minOthers, maxOthers);
    public void SendToAll(string text) => GP_LocalRoomHub.SendToAll(this, Room, System.Text.Encoding.UTF8.GetBytes(text));
    public void Leave() { GP_LocalRoomHub.Leave(this, Room); Room = null; }

    void IGP_RTM_Endpoint.OnRoomUpdated(GP_RTM_Room room) { }
    void IGP_RTM_Endpoint.OnData(GP_Participant sender, byte[] data) =>
        Received.Add(new KeyValuePair<string, string>(sender.id, System.Text.Encoding.UTF8.GetString(data)));
}

/// <summary>The Google Play games connection and its player (the Ultimate Mobile signed-in player).</summary>
public class GooglePlayManager : Singleton<GooglePlayManager>
{
    public bool IsConnected { get; private set; }

    /// <summary>Null while not connected.</summary>
    public GooglePlayerTemplate player
    {
        get
        {
            var p = UM_GameServiceManager.Instance.Player;
            return IsConnected && p != null ? new GooglePlayerTemplate { playerId = p.PlayerId, name = p.Name } : null;
        }
    }

    /// <summary>Connects the games service, signing the player in first when needed.</summary>
    public void Connect(Action<bool> onResult)
    {
        UM_GameServiceManager.Instance.Connect(ok =>
        {
            IsConnected = ok;
            GooglePlayRTM.Calls.Record("Connect " + (ok ? "ok" : "failed"));
            onResult?.Invoke(ok);
        });
    }

    public void Disconnect()
    {
        GooglePlayRTM.Instance.LeaveRoom();
        IsConnected = false;
        GooglePlayRTM.Calls.Record("Disconnect");
    }
}

public class GooglePlayRTM : Singleton<GooglePlayRTM>, IGP_RTM_Endpoint
{
    public static readonly SA_CallLog Calls = new SA_CallLog("GooglePlayRTM");

    /// <summary>Joined a room (true) or could not (false).</summary>
    public event Action<bool> ActionJoinedRoom;
    /// <summary>The room's participants changed.</summary>
    public event Action ActionRoomUpdated;
    /// <summary>The room holds enough players and the game starts.</summary>
    public event Action ActionRoomConnected;
    /// <summary>A packet arrived: sender participant, data.</summary>
    public event Action<GP_Participant, byte[]> ActionDataRecieved;

    private GP_Participant _participant;
    private bool _started;

    /// <summary>The room joined; an empty deleted room while in none.</summary>
    public GP_RTM_Room currentRoom { get; private set; } = new GP_RTM_Room();

    public GP_Participant Participant
    {
        get
        {
            var p = GooglePlayManager.Instance.player;
            if (p == null)
                return null;
            if (_participant == null || _participant.playerId != p.playerId)
                _participant = new GP_Participant { id = GP_LocalRoomHub.NewParticipantId(), playerId = p.playerId, DisplayName = p.name };
            return _participant;
        }
    }

    public void FindMatch(int minOthers, int maxOthers)
    {
        Calls.Record("FindMatch " + minOthers + "-" + maxOthers);
        if (Participant == null || currentRoom.status != GP_RTM_RoomStatus.ROOM_STATUS_DELETED)
        {
            ActionJoinedRoom?.Invoke(false);
            return;
        }
        _started = false;
        currentRoom = GP_LocalRoomHub.Join(this, minOthers, maxOthers);
        ActionJoinedRoom?.Invoke(true);
        ((IGP_RTM_Endpoint)this).OnRoomUpdated(currentRoom);
    }

    public void OpenInvitationBoxUI(int minOthers, int maxOthers) => Calls.Record("OpenInvitationBoxUI " + minOthers + "-" + maxOthers);

    public void ShowWaitingRoomIntent() => Calls.Record("ShowWaitingRoomIntent " + currentRoom.id + " (" + currentRoom.participants.Count + ")");

    public void LeaveRoom()
    {
        if (currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_DELETED)
            return;
        Calls.Record("LeaveRoom " + currentRoom.id);
        GP_LocalRoomHub.Leave(this, currentRoom);
        currentRoom = new GP_RTM_Room();
    }

    public void SendDataToAll(byte[] data)
    {
        Calls.Record("SendDataToAll " + data.Length + " bytes");
        GP_LocalRoomHub.SendToAll(this, currentRoom, data);
    }

    void IGP_RTM_Endpoint.OnRoomUpdated(GP_RTM_Room room)
    {
        if (room != currentRoom)
            return;
        ActionRoomUpdated?.Invoke();
        if (room.status == GP_RTM_RoomStatus.ROOM_STATUS_ACTIVE && !_started)
        {
            _started = true;
            ActionRoomConnected?.Invoke();
        }
    }

    void IGP_RTM_Endpoint.OnData(GP_Participant sender, byte[] data) => ActionDataRecieved?.Invoke(sender, data);

    private void OnDestroy()
    {
        GP_LocalRoomHub.Leave(this, currentRoom);
    }
}
