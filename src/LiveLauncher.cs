using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Photon;

public enum GameMode { Live, Time, Team, Offline }

public class LiveLauncher : PunBehaviour
{
    #region Public Variables
    /// <summary>
    /// The UI Loader Anime
    /// </summary>
    [Tooltip("The UI Loader Anime")]
    public ExitGames.Demos.DemoAnimator.LoaderAnime loaderAnime;
    #endregion

    #region Private Variables

    /// <summary>
    /// Keep track of the current process. Since connection is asynchronous and is based on several callbacks from Photon, 
    /// we need to keep track of this to properly adjust the behavior when we receive call back by Photon.
    /// Typically this is used for the OnConnectedToMaster() callback.
    /// </summary>
    bool isConnecting;

    public InputField testIp;
    #endregion

    #region MonoBehaviour CallBacks


    public string version = "1.0";
    public string ipvalue = "192.168.1.104";
    /// <summary>
    /// MonoBehaviour method called on GameObject by Unity during early initialization phase
    /// </summary>
    void Start()
    {

        PhotonNetwork.autoJoinLobby = false;
        // Other clients follow the scene the master loads with LoadLevel.
        PhotonNetwork.automaticallySyncScene = true;

        testIp.text = ipvalue;

        MyDebug.isLog = true;
    }

    #endregion

    #region Photon.PunBehaviour CallBacks


    public override void OnConnectedToMaster()
    {
        Debug.Log("连接ToMaster");
        // This callback also arrives when returning to the master server after leaving a room. The
        // flag prevents an automatic join unless Connect was called.
        if (isConnecting)
        {
            Debug.Log("连接ToMaster 并加入房间");
            JoinRandomRoom();
        }
    }

    public override void OnConnectedToPhoton()
    {
        Debug.Log("连接ToPhoton");
    }

    public override void OnJoinedLobby()
    {
        Debug.Log("进入大厅");
    }

    public override void OnJoinedRoom()
    {
        Debug.Log("进入房间");

        // Only the first player loads the game scene. Later joiners get it through scene sync.
        if (PhotonNetwork.room.PlayerCount == 1)
        {
            PhotonNetwork.LoadLevel("GameScene");
        }
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer other)
    {
        Debug.Log("玩家加入" + other.NickName);
    }

    #endregion

    void Update()
    {
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        // No open room matched the mode and size filter, so a new one is created.
        CreateRoom();
    }

    /// <summary>
    /// Start the connection process. 
    /// - If already connected, we attempt joining a random room
    /// - if not yet connected, Connect this application instance to Photon Cloud Network
    /// </summary>
    public void Connect()
    {
        isConnecting = true;

        if (loaderAnime != null)
        {
            //Activated the animation by settting the animation state to loading and show the loading panel
            loaderAnime.StartLoaderAnimation();
        }

        // we check if we are connected or not, we join if we are , else we initiate the connection to the server.
        if (PhotonNetwork.connected)
        {
            Debug.Log("加入房间");
            // #Critical we need at this point to attempt joining a Random Room. If it fails, we'll get notified in OnPhotonRandomJoinFailed() and we'll create one.

            JoinRandomRoom();
        }
        else
        {
            LiveServer liveServer = LiveLauncherUI.liveServerList[LiveLauncherUI.selectServerValue];
            // CloudRegionCode.none means connecting directly to the master at the typed address on
            // port 5055 instead of a cloud region.
            if (liveServer.cr != CloudRegionCode.none)
            {
                NetworkingPeer.NameServerHost = liveServer.NameServerHost;
                // #Critical, we must first and foremost connect to Photon Online Server.
                PhotonNetwork.ConnectToRegion(liveServer.cr, version);
            }
            else
            {
                NetworkingPeer.NameServerHost = liveServer.NameServerHost;
                PhotonNetwork.ConnectToMaster(testIp.text, 5055, "YOUR_PHOTON_APP_ID", version);
            }
        }
    }

    /// <summary>
    /// 创建房间
    /// 设置自定义属性
    /// 重新设置自定义大厅为模式
    /// </summary>
    void CreateRoom()
    {
        Debug.Log("没有合适的房间,那就创建一个房间");
        // Mode must be exposed to the lobby, or the JoinRandomRoom filter on the same key can
        // never match.
        RoomOptions ro = new RoomOptions()
        {
            CustomRoomPropertiesForLobby=new string[]{"Mode" }
        };

        ro.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable() {
            { "Mode", LiveLauncherUI.selectModeValue } 
        };
        ro.MaxPlayers = LiveConfig.LIVE_MAX_PLAYER;
        //开启房间属性
        ro.IsOpen = true;
        //房间是否可见
        ro.IsVisible = true;
        // A null name lets the server generate a unique one.
        PhotonNetwork.CreateRoom(null, ro, null);
    }


    void JoinRandomRoom()
    {
        ExitGames.Client.Photon.Hashtable expectedCustomRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "Mode", LiveLauncherUI.selectModeValue } };
        // The expected maximum must equal the value CreateRoom sets, or created rooms will not
        // match.
        PhotonNetwork.JoinRandomRoom(expectedCustomRoomProperties, LiveConfig.LIVE_MAX_PLAYER);//设置房间最大人数和模式一致
    }

    public override void OnDisconnectedFromPhoton()
    {
        if (loaderAnime != null)
        {
            loaderAnime.StopLoaderAnimation();
        }
        // Reset so a later return to the master server does not auto-join.
        isConnecting = false;
    }

}
