// Stand-in for Photon PUN classic and its servers: players, rooms, options, friends, enums, teams/scores, peer settings, demo loader.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public string NickName { get; set; }
    public bool IsLocal { get; internal set; }
    public bool IsInactive { get; internal set; }
    public Hashtable CustomProperties { get; } = new Hashtable();
    internal bool user;         // this actor was the local client (its slot can be rejoined)
    internal float leftAt;

    internal PhotonPlayer(int id, string name, bool isLocal)
    {
        ID = id;
        NickName = name;
        IsLocal = isLocal;
    }

    public bool IsMasterClient => PhotonNetwork.room != null && PhotonNetwork.room.masterId == ID && PhotonNetwork.room.players.Contains(this);

    // Merges the given properties; a null value removes the key.
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (KeyValuePair<object, object> e in propertiesToSet)
        {
            if (e.Value == null)
            {
                CustomProperties.Remove(e.Key);
            }
            else
            {
                CustomProperties[e.Key] = e.Value;
            }
        }
    }
}

public class RoomInfo
{
    public string Name { get; internal set; }
    public bool IsOpen { get; set; }
    public bool IsVisible { get; set; }
    public int MaxPlayers { get; set; }
    public Hashtable CustomProperties { get; } = new Hashtable();
    public int PlayerCount => players.FindAll(p => !p.IsInactive).Count;
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();   // active and inactive
}

// The loopback server's room record, shared by every client of this process.
public class Room : RoomInfo
{
    public int PlayerTtl { get; set; }
    internal int masterId, lastActor, lastScene;
    internal string level;
    internal string[] lobbyProps;
    internal Dictionary<int, int> lastView = new Dictionary<int, int>();
    internal List<NetObj> objects = new List<NetObj>();
    internal List<BufferedRpc> rpcs = new List<BufferedRpc>();

    internal class NetObj { public string prefab; public Vector3 position; public Quaternion rotation; public int id, owner; }
    internal class BufferedRpc { public int view, sender; public string method; public object[] args; }
    internal bool Open => IsOpen && !(MaxPlayers > 0 && players.Count >= MaxPlayers);   // the server takes a joiner: open and not full (inactive slots count)
    internal PhotonPlayer Master => players.Find(p => p.ID == masterId && !p.IsInactive);
}

public class RoomOptions
{
    public bool IsOpen { get; set; } = true;
    public bool IsVisible { get; set; } = true;
    public byte MaxPlayers { get; set; }
    public int PlayerTtl { get; set; }
    public Hashtable CustomRoomProperties { get; set; }
    public string[] CustomRoomPropertiesForLobby { get; set; }
}

/// <summary>
/// Empty in this stub; Photon's TypedLobby carries a lobby name and lobby type.
/// </summary>
public class TypedLobby { }

public class FriendInfo
{
    public string Name { get; internal set; }
    public bool IsOnline { get; internal set; }
    public string Room { get; internal set; }

    public bool IsInRoom => IsOnline && !string.IsNullOrEmpty(Room);
}

/// <summary>
/// Only some of Photon's connection states are declared here; Photon's enum also has others, such
/// as Disconnecting.
/// </summary>
public enum ConnectionState { Disconnected, Connecting, Connected }

public enum DisconnectCause { ExceptionOnConnect, DisconnectByServerTimeout }

public enum CloudRegionCode { us, asia, jp, none, cn }

public class NetworkingPeer : PhotonPeer
{
    public static string NameServerHost = "ns.exitgames.com";
}

/// <summary>
/// Holds only the team enum and property key in this stub; Photon's PunTeams also keeps per-team
/// player lists updated from the players' team property.
/// </summary>
public class PunTeams : MonoBehaviour
{
    public enum Team : byte { none, red, blue }
    public const string TeamPlayerProp = "team";
}

public static class TeamExtensions
{
    public static PunTeams.Team GetTeam(this PhotonPlayer player) => (PunTeams.Team)(byte)(player.CustomProperties[PunTeams.TeamPlayerProp] ?? (byte)0);
    public static void SetTeam(this PhotonPlayer player, PunTeams.Team team) => player.SetCustomProperties(new Hashtable { { PunTeams.TeamPlayerProp, (byte)team } });
}

public static class ScoreExtensions
{
    public const string PlayerScoreProp = "score";

    public static int GetScore(this PhotonPlayer player) => (int)(player.CustomProperties[PlayerScoreProp] ?? 0);
    public static void SetScore(this PhotonPlayer player, int newScore) => player.SetCustomProperties(new Hashtable { { PlayerScoreProp, newScore } });
}

public static class SceneManagerHelper
{
    public static string ActiveSceneName => SceneManager.GetActiveScene().name;
}

namespace ExitGames.Client.Photon
{
    // A missing key reads as null, as Photon's Hashtable does.
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                TryGetValue(key, out value);
                return value;
            }
            set { base[key] = value; }
        }
    }

    public class NetworkSimulationSet
    {
        public int IncomingLag, OutgoingLag, IncomingJitter, OutgoingJitter, IncomingLossPercentage, OutgoingLossPercentage;
    }

    // Lag settings are only kept; the round trip and its variance report the simulated lag and jitter.
    public class PhotonPeer
    {
        public bool IsSimulationEnabled { get; set; }
        public NetworkSimulationSet NetworkSimulationSettings { get; } = new NetworkSimulationSet();
        /// <summary>
        /// In this stub the round trip is only the configured incoming plus outgoing lag (100 and
        /// 50 give 150), and 0 while simulation is off, whereas Photon's peer measures it from real
        /// traffic.
        /// </summary>
        public int RoundTripTime => IsSimulationEnabled ? NetworkSimulationSettings.IncomingLag + NetworkSimulationSettings.OutgoingLag : 0;
        public int RoundTripTimeVariance => IsSimulationEnabled ? NetworkSimulationSettings.IncomingJitter + NetworkSimulationSettings.OutgoingJitter : 0;
    }
}

namespace ExitGames.Demos.DemoAnimator
{
    public class LoaderAnime : MonoBehaviour
    {
        // The spinning loader is seen as a log line.
        public void StartLoaderAnimation() => Debug.Log("Loader: spinning");
        public void StopLoaderAnimation() => Debug.Log("Loader: stopped");
    }
}
