/*
 * Runs Photon matchmaking for a chosen game mode. Once connected to the master server it starts
 * the loader animation and tries to join a random room whose "Mode" property equals
 * LiveLauncherUI.selectModeValue. If that fails, it creates a room that advertises this mode. On
 * joining, only a client that is alone in the room loads the game scene, and a disconnect stops
 * the loader animation.
 */
using ExitGames.Demos.DemoAnimator;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
public class LiveFastJoin : Photon.PunBehaviour
{
    /// <summary>
    /// The UI Loader Anime
    /// </summary>
    [Tooltip("The UI Loader Anime")]
    public LoaderAnime loaderAnime;
    // Use this for initialization
    void Start()
    {
        
    }




    public override void OnConnectedToMaster()
    {
        //只有当连接到photon的主服务器后才会就和成功并开始随机选择房间
        if (this.loaderAnime != null)
        {
            this.loaderAnime.StartLoaderAnimation();
        }
        
        Debug.Log("连接ToMaster");
        JoinRandomRoom();
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        CreateRoom();
    }

    private void JoinRandomRoom()
    {
      
        ExitGames.Client.Photon.Hashtable expectedCustomRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "Mode", LiveLauncherUI.selectModeValue } };
        // A room matches only if its "Mode" property equals the selected mode and its player limit
        // equals LiveConfig.LIVE_MAX_PLAYER.
        PhotonNetwork.JoinRandomRoom(expectedCustomRoomProperties, LiveConfig.LIVE_MAX_PLAYER);
    }
    /// <summary>
    /// 进入房间
    /// </summary>
    public override void OnJoinedRoom()
    {
        Debug.Log("进入房间");
        // A count of 1 means this client is the only one in the room, so clients that join an
        // occupied room skip this call.
        if(PhotonNetwork.room.PlayerCount ==1)
        PhotonNetwork.LoadLevel("GameScene");
    }
    /// <summary>
    /// 创建房间
    /// </summary>
    private void CreateRoom()
    {
        Debug.Log("没有合适的房间,那就创建一个房间");
        RoomOptions roomOptions = new RoomOptions()
        {
            CustomRoomPropertiesForLobby = new string[] { "Mode" },
            CustomRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "Mode",LiveLauncherUI.selectModeValue } },
            MaxPlayers = LiveConfig.LIVE_MAX_PLAYER
        };
        
        // Passing null as the name lets the Photon server assign a unique room name.
        PhotonNetwork.CreateRoom(null, roomOptions, null);
    }
    /// <summary>
    /// 从Photon断开链接
    /// </summary>
    public override void OnDisconnectedFromPhoton()
    {
        if (this.loaderAnime != null)
        {
            this.loaderAnime.StopLoaderAnimation();
        }
    }
}
