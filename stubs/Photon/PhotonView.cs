// Stand-in for Photon PUN classic: PhotonView, Photon.MonoBehaviour/PunBehaviour, RPC types, serialization stream, prefab pool, transform view.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    public int ownerId;
    int id;

    public PhotonView()
    {
        if (PhotonNetwork.spawning)
        {
            ownerId = PhotonNetwork.spawnOwner;
            id = PhotonNetwork.spawnNext++;
        }
    }

    public int viewID
    {
        get { return id; }
        set
        {
            Unregister();
            id = value;
            if (value != 0)
            {
                PhotonNetwork.views[value] = this;
            }
        }
    }

    public PhotonPlayer owner => PhotonNetwork.room == null ? null : PhotonNetwork.room.players.Find(p => p.ID == ownerId);
    public bool isMine => ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient);   // scene views: the master's

    public static PhotonView Find(int viewID)
    {
        PhotonView v;
        return PhotonNetwork.views.TryGetValue(viewID, out v) && v != null ? v : null;
    }

    internal void Unregister()
    {
        PhotonView v;
        if (id != 0 && PhotonNetwork.views.TryGetValue(id, out v) && ReferenceEquals(v, this))
        {
            PhotonNetwork.views.Remove(id);
        }
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        bool here = target != PhotonTargets.MasterClient || PhotonNetwork.isMasterClient;
        PhotonNetwork.Rpc(this, methodName, parameters, target == PhotonTargets.AllBuffered, here);
    }

    // One sent to another client is logged: that client is the example's part.
    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (targetPlayer != null && targetPlayer.ID != PhotonNetwork.player.ID)
        {
            Debug.Log("RPC " + methodName + "(" + string.Join(", ", parameters) + ") to " + targetPlayer.NickName);
        }
        PhotonNetwork.Rpc(this, methodName, parameters, false, targetPlayer != null && targetPlayer.ID == PhotonNetwork.player.ID);
    }
}

public static class PhotonGameObjectExtensions
{
    public static PhotonView GetPhotonView(this GameObject go) => go.GetComponent<PhotonView>();
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

/// <summary>
/// Only four of PUN's targets are declared; PUN also has Others, OthersBuffered and
/// AllBufferedViaServer.
/// </summary>
public enum PhotonTargets { All, MasterClient, AllBuffered, AllViaServer }

public class PhotonMessageInfo
{
    public PhotonPlayer sender;
    public double timestamp;
    public PhotonView photonView;
}

// The values of one serialization, in order: written by the owner, read by the others.
public class PhotonStream
{
    readonly Queue<object> values;

    public PhotonStream(bool write, object[] data)
    {
        isWriting = write;
        values = new Queue<object>(data);
    }

    public bool isWriting { get; private set; }
    public void SendNext(object obj) => values.Enqueue(obj);
    public object ReceiveNext() => values.Dequeue();
}

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public interface IPunPrefabPool
{
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
    void Destroy(GameObject gameObject);
}

public class PhotonTransformView : MonoBehaviour
{
    /// <summary>
    /// Empty here, so the speed and turn speed are dropped; in PUN they feed the view's
    /// extrapolation of remote movement.
    /// </summary>
    public void SetSynchronizedValues(Vector3 speed, float turnSpeed) { }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        PhotonView pvCache;

        public PhotonView photonView => pvCache != null ? pvCache : (pvCache = GetComponent<PhotonView>());
    }

    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToPhoton() { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient) { }
        public virtual void OnConnectionFail(DisconnectCause cause) { }
        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
        public virtual void OnDisconnectedFromPhoton() { }
    }
}
