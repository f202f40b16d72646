// Stand-in for Photon PUN's servers: hooks through which the example and tests play the other clients.
using System.Linq;
using UnityEngine;

public static class PhotonLoopback
{
    // A remote player enters the local client's room (OnPhotonPlayerConnected), unless it is closed or full.
    public static void AddPlayer(string name)
    {
        if (PhotonNetwork.room == null)
        {
            Debug.LogWarning("AddPlayer " + name + ": the client is not in a room");
            return;
        }
        if (!PhotonNetwork.room.Open)
        {
            Debug.LogWarning("AddPlayer " + name + ": the room is closed or full");
            return;
        }
        PhotonNetwork.AddActor(PhotonNetwork.room, new PhotonPlayer(0, name, false));
    }

    // It leaves: its objects go, OnPhotonPlayerDisconnected (and OnMasterClientSwitched if it was master).
    public static void RemovePlayer(string name)
    {
        Room r = PhotonNetwork.room;
        PhotonPlayer p = Remote(name);
        if (p == null)
        {
            return;
        }
        bool wasMaster = r.masterId == p.ID;
        PhotonNetwork.RemoveActor(r, p);
        PhotonNetwork.Later("OnPhotonPlayerDisconnected", p);
        if (wasMaster)
        {
            PhotonNetwork.PickMaster(r);
        }
    }

    // Marks a name online for FindFriends; a named room that does not exist is created with that player in it.
    public static void SetOnline(string name, string room)
    {
        PhotonNetwork.online.Add(name);
        if (room == null)
        {
            return;
        }
        Room r = PhotonNetwork.FindRoom(room) ?? PhotonNetwork.NewRoom(room, new RoomOptions());
        if (!r.players.Any(p => !p.IsInactive && p.NickName == name))
        {
            PhotonNetwork.AddActor(r, new PhotonPlayer(0, name, false));
        }
    }

    // A remote player instantiates in the current room: owner is that player, isMine false here.
    public static GameObject InstantiateFor(string name, string prefab, Vector3 position, Quaternion rotation)
    {
        PhotonPlayer p = Remote(name);
        return p == null ? null : PhotonNetwork.Create(PhotonNetwork.room, prefab, position, rotation, p.ID);
    }

    // A remote player's RPC reaches this client: runs the method on the view.
    public static void RpcFrom(string name, int viewId, string method, params object[] args)
    {
        PhotonPlayer p = Remote(name);
        PhotonView v = PhotonView.Find(viewId);
        if (p == null || v == null)
        {
            Debug.LogWarning("RpcFrom " + name + ": no view " + viewId);
            return;
        }
        PhotonNetwork.Execute(v, method, args ?? new object[0]);
    }

    // A remote player's serialized state reaches this client: each IPunObservable of the view's object reads the values, sender = that player.
    public static void SyncFrom(string name, int viewId, params object[] values)
    {
        PhotonPlayer p = Remote(name);
        PhotonView v = PhotonView.Find(viewId);
        if (p == null || v == null || (v.ownerId == 0 ? PhotonNetwork.room.masterId : v.ownerId) != p.ID)
        {
            Debug.LogWarning("SyncFrom " + name + ": no view " + viewId + " of that player");
            return;
        }
        PhotonStream stream = new PhotonStream(false, values);
        foreach (IPunObservable observed in v.GetComponents<MonoBehaviour>().OfType<IPunObservable>())
        {
            observed.OnPhotonSerializeView(stream, new PhotonMessageInfo { sender = p, timestamp = PhotonNetwork.time, photonView = v });
        }
    }

    public static void Drop()
    {
        PhotonNetwork.Drop();
    }

    static PhotonPlayer Remote(string name)
    {
        PhotonPlayer p = PhotonNetwork.room == null ? null : PhotonNetwork.room.players.Find(x => !x.IsLocal && !x.IsInactive && x.NickName == name);
        if (p == null)
        {
            Debug.LogWarning("No remote player " + name + " in the client's room");
        }
        return p;
    }
}
