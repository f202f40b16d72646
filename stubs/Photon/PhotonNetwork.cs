// Stand-in for Photon PUN classic and its servers: PhotonNetwork over an in-process loopback server (rooms, players, objects, RPCs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;
using Object = UnityEngine.Object;

public static class PhotonNetwork
{
    public static bool autoJoinLobby = true;
    public static bool automaticallySyncScene;
    public static float BackgroundTimeout = 60f;
    public static IPunPrefabPool PrefabPool;
    public static NetworkingPeer networkingPeer = new NetworkingPeer();
    public static List<FriendInfo> Friends;
    public static ConnectionState connectionState = ConnectionState.Disconnected;
    public static bool insideLobby;
    public static Room room;
    public static PhotonPlayer player = new PhotonPlayer(-1, "", true);

    public static bool connected => connectionState == ConnectionState.Connected;
    public static bool inRoom => room != null;
    public static bool isMasterClient => room != null && room.masterId == player.ID;
    /// <summary>
    /// This is the local Time.time here, so clients do not share it. In PUN it is the server's
    /// time, kept in step across the clients in a room.
    /// </summary>
    public static double time => Time.time;
    public static string playerName { get => player.NickName; set => player.NickName = value; }
    public static PhotonPlayer[] playerList => room == null ? new[] { player } : room.players.Where(p => !p.IsInactive).ToArray();

    // The loopback server and this client's bookkeeping.
    internal static readonly List<Room> rooms = new List<Room>();
    internal static readonly HashSet<string> online = new HashSet<string>();
    internal static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
    internal static bool spawning;              // while set, new PhotonViews take owner and ids (so Awake sees isMine)
    internal static int spawnOwner, spawnNext;
    static readonly List<Pending> queue = new List<Pending>();
    static PhotonHandler handler;
    static int roomCount;

    class Pending { public float at; public string name; public object[] args; public Action act; }

    // ---- connection ----

    // Only an address on this machine reaches the loopback server.
    public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
    {
        if (!Idle("ConnectToMaster"))
        {
            return false;
        }
        string a = (masterServerAddress ?? "").ToLowerInvariant();
        if (a.StartsWith("127.") || a == "localhost")
        {
            return Connect();
        }
        connectionState = ConnectionState.Connecting;
        Later(() => connectionState = ConnectionState.Disconnected);
        Later("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
        Later("OnDisconnectedFromPhoton");   // as PUN: a failed connect is followed by OnDisconnectedFromPhoton
        return true;
    }

    /// <summary>
    /// The region and the game version are not used here. PUN connects to the Photon Cloud master
    /// server of that region.
    /// </summary>
    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion) => Idle("ConnectToRegion") && Connect();

    static bool Idle(string op) => Check(connectionState == ConnectionState.Disconnected, op + ": already connected or connecting");

    static bool OnMaster(string op) => Check(connected && room == null, op + ": the client is not on the master server");

    static bool Check(bool ok, string failure)
    {
        if (!ok)
        {
            Debug.LogWarning(failure);
        }
        return ok;
    }

    static bool Connect()
    {
        connectionState = ConnectionState.Connected;
        Later("OnConnectedToPhoton");
        ToMaster();
        return true;
    }

    static void ToMaster()
    {
        // As PUN: OnConnectedToMaster only without autoJoinLobby, else OnJoinedLobby.
        if (autoJoinLobby)
        {
            insideLobby = true;
            Later("OnJoinedLobby");
        }
        else
        {
            Later("OnConnectedToMaster");
        }
    }

    public static void Disconnect()
    {
        if (connectionState == ConnectionState.Disconnected)
        {
            return;
        }
        if (room != null)
        {
            ExitRoom();
        }
        connectionState = ConnectionState.Disconnected;
        insideLobby = false;
        Later("OnDisconnectedFromPhoton");
    }

    // The connection is lost: the room keeps this player as inactive.
    internal static void Drop()
    {
        if (!connected)
        {
            return;
        }
        Later("OnConnectionFail", DisconnectCause.DisconnectByServerTimeout);
        Disconnect();
    }

    // ---- rooms ----

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!OnMaster("CreateRoom"))
        {
            return false;
        }
        Prune();
        if (roomName == null)
        {
            // A room created without a name is called Room plus a counter here. The Photon server
            // gives it a unique generated name instead.
            do
            {
                roomName = "Room" + (++roomCount);
            }
            while (FindRoom(roomName) != null);
        }
        // Nothing here checks for an existing room of the same name, so a second room with that
        // name is added. The Photon server refuses the name, and PUN calls
        // OnPhotonCreateRoomFailed.
        Room r = NewRoom(roomName, roomOptions ?? new RoomOptions());
        AddActor(r, player);
        Enter(r);
        return true;
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!OnMaster("JoinRandomRoom"))
        {
            return false;
        }
        Prune();
        Room r = rooms.FirstOrDefault(x => x.Open && x.IsVisible
            && (expectedMaxPlayers == 0 || x.MaxPlayers == expectedMaxPlayers)
            && (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(e =>
                x.lobbyProps.Contains(e.Key as string) && Equals(x.CustomProperties[e.Key], e.Value))));
        if (r == null)
        {
            Fail("OnPhotonRandomJoinFailed", 32760, "No match found");
            return true;
        }
        AddActor(r, player);
        Enter(r);
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!OnMaster("JoinRoom"))
        {
            return false;
        }
        Prune();
        Room r = FindRoom(roomName);
        // A missing, closed or full room gets only this warning here, with no callback. PUN
        // answers a failed join with OnPhotonJoinRoomFailed.
        if (!Check(r != null && r.Open, "JoinRoom " + roomName + ": the room does not exist, is closed or is full"))
        {
            return true;
        }
        AddActor(r, player);
        Enter(r);
        return true;
    }

    // Takes back this client's inactive slot (kept PlayerTtl ms after it left), even in a closed room.
    public static bool ReJoinRoom(string roomName)
    {
        if (!OnMaster("ReJoinRoom"))
        {
            return false;
        }
        Prune();
        Room r = FindRoom(roomName);
        PhotonPlayer slot = r == null ? null : r.players.FirstOrDefault(p => p.IsInactive && p.user);
        // A failed rejoin also sends no callback here, where PUN would call
        // OnPhotonJoinRoomFailed.
        if (!Check(slot != null, "ReJoinRoom " + roomName + ": no inactive slot of this player"))
        {
            return true;
        }
        slot.IsInactive = false;
        slot.IsLocal = true;
        slot.NickName = player.NickName;
        player = slot;
        if (r.Master == null)
        {
            r.masterId = slot.ID;
        }
        Enter(r);
        return true;
    }

    public static bool LeaveRoom()
    {
        if (!Check(room != null, "LeaveRoom: not in a room"))
        {
            return false;
        }
        ExitRoom();
        Later(ToMaster);   // back on master a frame after OnLeftRoom, as PUN's server switch takes time
        return true;
    }

    public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
    {
        if (room == null || masterClientPlayer == null || masterClientPlayer.IsInactive || !room.players.Contains(masterClientPlayer))
        {
            return false;
        }
        room.masterId = masterClientPlayer.ID;
        Later("OnMasterClientSwitched", masterClientPlayer);
        return true;
    }

    public static void LoadLevel(string levelName)
    {
        if (automaticallySyncScene && isMasterClient)
        {
            room.level = levelName;
        }
        SceneManager.LoadScene(levelName);
    }

    public static RoomInfo[] GetRoomList()
    {
        Prune();
        return insideLobby ? rooms.Where(r => r.IsVisible).ToArray() : new RoomInfo[0];
    }

    public static bool FindFriends(string[] friendsToFind)
    {
        if (!connected || room != null)
        {
            return false;
        }
        Prune();
        // Friends is filled at once here, and OnUpdatedFriendList is never sent. PUN fills Friends
        // when the server answers, then calls OnUpdatedFriendList.
        Friends = friendsToFind.Select(name =>
        {
            Room r = rooms.FirstOrDefault(x => x.players.Any(p => !p.IsInactive && p.NickName == name));
            bool on = r != null || online.Contains(name) || name == player.NickName;
            return new FriendInfo { Name = name, IsOnline = on, Room = r != null ? r.Name : "" };
        }).ToList();
        return true;
    }

    public static int GetPing() => networkingPeer.RoundTripTime;

    internal static Room FindRoom(string name) => rooms.FirstOrDefault(r => r.Name == name);

    internal static Room NewRoom(string name, RoomOptions o)
    {
        Room r = new Room { Name = name, IsOpen = o.IsOpen, IsVisible = o.IsVisible, MaxPlayers = o.MaxPlayers, PlayerTtl = o.PlayerTtl };
        r.lobbyProps = o.CustomRoomPropertiesForLobby ?? new string[0];
        if (o.CustomRoomProperties != null)
        {
            foreach (KeyValuePair<object, object> e in o.CustomRoomProperties)
            {
                r.CustomProperties[e.Key] = e.Value;
            }
        }
        rooms.Add(r);
        return r;
    }

    internal static void AddActor(Room r, PhotonPlayer p)
    {
        p.ID = ++r.lastActor;
        p.user = p.IsLocal;
        r.players.Add(p);
        if (r.Master == null)
        {
            r.masterId = p.ID;
        }
        if (r == room && !p.IsLocal)
        {
            Later("OnPhotonPlayerConnected", p);
        }
    }

    // The player leaves for good: its objects and buffered RPCs go.
    internal static void RemoveActor(Room r, PhotonPlayer p)
    {
        r.players.Remove(p);
        foreach (Room.NetObj o in r.objects.Where(o => o.owner == p.ID).ToList())
        {
            r.objects.Remove(o);
            PhotonView v = PhotonView.Find(o.id);
            if (r == room && v != null)
            {
                LocalDestroy(v.gameObject);
            }
        }
        r.rpcs.RemoveAll(b => b.sender == p.ID);
        if (r.players.Count == 0)
        {
            rooms.Remove(r);
        }
    }

    // The lowest active actor becomes master.
    internal static void PickMaster(Room r)
    {
        PhotonPlayer m = r.players.Where(p => !p.IsInactive).OrderBy(p => p.ID).FirstOrDefault();
        r.masterId = m == null ? 0 : m.ID;
        if (r == room && m != null)
        {
            Later("OnMasterClientSwitched", m);
        }
    }

    // Drops inactive players whose PlayerTtl has run out.
    static void Prune()
    {
        foreach (Room r in rooms.ToList())
        {
            foreach (PhotonPlayer p in r.players.Where(p => p.IsInactive && r.PlayerTtl >= 0 && (Time.time - p.leftAt) * 1000f > r.PlayerTtl).ToList())
            {
                RemoveActor(r, p);
            }
        }
    }

    static void Enter(Room r)
    {
        room = r;
        insideLobby = false;
        Later("OnJoinedRoom");
        Later(() =>
        {
            if (room != r)
            {
                return;
            }
            if (r.level != null && r.level != SceneManager.GetActiveScene().name)
            {
                SceneManager.sceneLoaded += Loaded;
                SceneManager.LoadScene(r.level);
            }
            else
            {
                Replay();
            }
        });
    }

    static void Loaded(Scene scene, LoadSceneMode mode)
    {
        SceneManager.sceneLoaded -= Loaded;
        if (room != null)
        {
            Replay();
        }
    }

    // What the room kept: its objects (same ids and owners), then its buffered RPCs.
    static void Replay()
    {
        foreach (Room.NetObj o in room.objects.ToList())
        {
            if (PhotonView.Find(o.id) == null)
            {
                Spawn(o);
            }
        }
        foreach (Room.BufferedRpc b in room.rpcs.ToList())
        {
            PhotonView v = PhotonView.Find(b.view);
            if (v != null)
            {
                Execute(v, b.method, b.args);
            }
        }
    }

    // This client leaves its room: inactive for PlayerTtl ms (or gone when 0); local copies go next frame, then OnLeftRoom.
    static void ExitRoom()
    {
        Room r = room;
        PhotonPlayer me = player;
        List<GameObject> local = r.objects.Select(o => PhotonView.Find(o.id)).Where(v => v != null).Select(v => v.gameObject).ToList();
        room = null;
        player = new PhotonPlayer(-1, me.NickName, true);
        foreach (KeyValuePair<object, object> e in me.CustomProperties)
        {
            player.CustomProperties[e.Key] = e.Value;
        }
        me.IsLocal = false;
        if (r.PlayerTtl == 0)
        {
            RemoveActor(r, me);
        }
        else
        {
            me.IsInactive = true;
            me.leftAt = Time.time;
        }
        if (r.masterId == me.ID)
        {
            PickMaster(r);
        }
        Later(() =>
        {
            foreach (GameObject go in local)
            {
                if (go != null)
                {
                    LocalDestroy(go);
                }
            }
        });
        Later("OnLeftRoom");
    }

    // ---- objects ----

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return Check(room != null, "Instantiate " + prefabName + ": not in a room") ? Create(room, prefabName, position, rotation, player.ID) : null;
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        // The group and data arguments are not used here. In PUN, data reaches every client's copy
        // of the object as its PhotonView's instantiationData.
        return Check(isMasterClient, "InstantiateSceneObject " + prefabName + ": only the master client can") ? Create(room, prefabName, position, rotation, 0) : null;
    }

    // Kept in the room; ids: owner's actor number * 1000 + n, scene objects (owner 0) the next free ids below.
    internal static GameObject Create(Room r, string prefab, Vector3 position, Quaternion rotation, int owner)
    {
        GameObject template = Resources.Load(prefab) as GameObject;
        int count = template == null ? 0 : template.GetComponentsInChildren<PhotonView>(true).Length;
        if (count == 0)
        {
            Debug.LogError("Failed to Instantiate prefab " + prefab + ": it needs a PhotonView");
            return null;
        }
        int first;
        if (owner == 0)
        {
            first = r.lastScene + 1;
            while (Enumerable.Range(first, count).Any(id => PhotonView.Find(id) != null))
            {
                first++;
            }
            r.lastScene = first + count - 1;
        }
        else
        {
            int n;
            r.lastView.TryGetValue(owner, out n);
            first = owner * 1000 + n + 1;
            r.lastView[owner] = n + count;
        }
        Room.NetObj o = new Room.NetObj { prefab = prefab, position = position, rotation = rotation, id = first, owner = owner };
        r.objects.Add(o);
        return Spawn(o);
    }

    static GameObject Spawn(Room.NetObj o)
    {
        Object template = Resources.Load(o.prefab);   // built before ids are handed out
        IPunPrefabPool pool = Pool;
        GameObject go;
        spawning = true;
        spawnOwner = o.owner;
        spawnNext = o.id;
        try
        {
            go = pool != null ? pool.Instantiate(o.prefab, o.position, o.rotation) : Object.Instantiate(template, o.position, o.rotation) as GameObject;
        }
        finally
        {
            spawning = false;
        }
        if (go == null)
        {
            return null;
        }
        int id = o.id;
        foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true))
        {
            v.ownerId = o.owner;
            v.viewID = id++;
        }
        return go;
    }

    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null)
        {
            return;
        }
        // There is no owner check here. PUN lets only the owner or the master client destroy a
        // networked object, and it refuses one that has no PhotonView.
        int[] ids = targetGo.GetComponentsInChildren<PhotonView>(true).Select(v => v.viewID).ToArray();
        if (room != null)
        {
            room.objects.RemoveAll(o => ids.Contains(o.id));
            room.rpcs.RemoveAll(b => ids.Contains(b.view));
        }
        LocalDestroy(targetGo);
    }

    internal static void LocalDestroy(GameObject go)
    {
        foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true))
        {
            v.Unregister();
        }
        IPunPrefabPool pool = Pool;
        if (pool != null)
        {
            pool.Destroy(go);
        }
        else
        {
            Object.Destroy(go);
        }
    }

    static IPunPrefabPool Pool => PrefabPool is Object o && o == null ? null : PrefabPool;

    // ---- RPC ----

    internal static void Rpc(PhotonView view, string method, object[] args, bool buffered, bool here)
    {
        if (!Check(room != null, "RPC " + method + " not sent: the client is not in a room"))
        {
            return;
        }
        args = args ?? new object[0];
        if (buffered)
        {
            room.rpcs.Add(new Room.BufferedRpc { view = view.viewID, method = method, args = args, sender = player.ID });
        }
        if (here)
        {
            Execute(view, method, args);
        }
    }

    // Runs the [PunRPC] method of that name and arguments on each component of the view's object.
    internal static void Execute(PhotonView view, string method, object[] args)
    {
        int found = 0;
        foreach (MonoBehaviour mb in view.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = Methods(mb.GetType(), method).FirstOrDefault(x => Attribute.IsDefined(x, typeof(PunRPC)) && Fits(x.GetParameters(), args));
            if (m == null)
            {
                continue;
            }
            found++;
            Invoke(mb, m, args);
        }
        if (found == 0)
        {
            Debug.LogError("PhotonView " + view.viewID + " has no [PunRPC] method " + method + "("
                + string.Join(", ", args.Select(x => x == null ? "null" : x.GetType().Name)) + ")");
        }
    }

    static bool Fits(ParameterInfo[] ps, object[] args)
    {
        return ps.Length == args.Length && Enumerable.Range(0, ps.Length).All(i =>
            args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i])
                || (ps[i].ParameterType.IsEnum && Enum.GetUnderlyingType(ps[i].ParameterType).IsInstanceOfType(args[i])));   // an enum travels as its number
    }

    // Methods of that name, any access level, from the type up through its bases.
    static IEnumerable<MethodInfo> Methods(Type t, string name) => t == null ? Enumerable.Empty<MethodInfo>()
        : t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
            .Where(m => m.Name == name).Concat(Methods(t.BaseType, name));

    static void Invoke(object target, MethodInfo m, object[] args)
    {
        try
        {
            m.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Exception x = e.InnerException ?? e;
            Debug.LogError(x.Message + " (" + x.GetType().Name + ") in " + m.DeclaringType.Name + "." + m.Name);
        }
    }

    // ---- callbacks: queued, delivered next frame by method name to every active MonoBehaviour ----

    internal static void Later(string name, params object[] args) => Push(new Pending { name = name, args = args });

    static void Later(Action act) => Push(new Pending { act = act });

    static void Fail(string callback, short code, string message) => Later(callback, (object)new object[] { code, message });

    static void Push(Pending p)
    {
        p.at = Time.time;
        queue.Add(p);
        if (handler == null)
        {
            GameObject go = new GameObject("PhotonMono");
            Object.DontDestroyOnLoad(go);
            handler = go.AddComponent<PhotonHandler>();
        }
    }

    internal static void Deliver()
    {
        Prune();
        List<Pending> due = queue.Where(p => p.at < Time.time).ToList();
        queue.RemoveAll(p => due.Contains(p));
        foreach (Pending p in due)
        {
            if (p.act != null)
            {
                p.act();
                continue;
            }
            foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
            {
                MethodInfo m = Methods(mb.GetType(), p.name).FirstOrDefault(x => x.GetParameters().Length == 0 || x.GetParameters().Length == p.args.Length);
                if (m != null)
                {
                    Invoke(mb, m, m.GetParameters().Length == 0 ? null : p.args);
                }
            }
        }
    }
}

// The hidden handler object's component: delivers the queued callbacks each frame.
public class PhotonHandler : MonoBehaviour
{
    void Update()
    {
        PhotonNetwork.Deliver();
    }
}
