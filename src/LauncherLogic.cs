/*
 * Runs the launcher menu. It registers handlers for button messages from the view, for Photon
 * network events delivered as named messages, and for replies from the backend service, then sets
 * up Photon and sends the service queries. The service callbacks fill shared static data in
 * ServiceDataManager, and each load reply increments loadCount. UpdateLogic runs on every "Update"
 * message from the view: it sets isLoad once loadCount reaches loadCountMax, and after that it
 * connects to Photon whenever the address in ipvalue is known. Matching runs OnMatching, then
 * JoinLobby or JoinRandomRoom, then CreateRoom if no room fits. The master client then closes the
 * room and loads the game scene after a wait.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using com.fennerel.Messages;

public class LauncherLogic : BaseLogic
{
    /// <summary>
    /// Message type keys shared with LauncherView. The view sends MATCHING, SERVER_CHANGED and
    /// INPUTNAME through these constants, while the gold button dispatches the literal string
    /// "SERVER_GETGOLD".
    /// </summary>
    public const string MATCHING= "MATCHING";//匹配战斗
    public const string INPUTNAME = "INPUTNAME";//输入姓名
    public const string SERVER_CHANGED = "SERVER_CHANGED";//服务器选择
    public const string SERVER_GETGOLD = "SERVER_GETGOLD";//获取钻石

    public LauncherView launcherView;
    /// <summary>
    /// Set by OnMatching. OnConnectedToMaster joins a room only while this is true, and
    /// CancelMatching and OnDisconnectedFromPhoton clear it.
    /// </summary>
    private bool isConnecting;
    public static List<LiveServer> liveServerList;
    public string version = "2.2";//客户端版本
    /// <summary>
    /// Seconds spent waiting in a room. It only grows on the master client after loading, and it is
    /// reset on cancel and on disconnect.
    /// </summary>
    private float matchingTime = 0;//匹配时间

    /// <summary>
    /// Index into the server dropdown. Index 4 is the fifth entry that InitPhoton adds, the one
    /// with region none.
    /// </summary>
    private const int DEFAULT_SERVER_VALUE = 4;
    public int selectServerValue = DEFAULT_SERVER_VALUE;//服务器默认值

    private string checkName;//新角色姓名
    protected override void OnStart()
    {
        // baseView must be a LauncherView, or this cast throws.
        launcherView = (LauncherView)baseView;
        // OnServerChanged is registered here, before InitPhoton sets the dropdown, so a change
        // event fired by that set is handled.
        launcherView.messageManager.AddListener(MATCHING, OnMatching);
        launcherView.messageManager.AddListener(SERVER_CHANGED, OnServerChanged);
        launcherView.messageManager.AddListener(SERVER_GETGOLD, OnServerGetGold);
        launcherView.messageManager.AddListener(INPUTNAME, OnInputName);

        // These three are only forwarded onto this logic's own bus, where other logic classes such
        // as RankLogic listen.
        launcherView.messageManager.AddListener("SET_SHINVIEW", PassSkinView);
        launcherView.messageManager.AddListener("SET_RANKVIEW", PassRankView);
        launcherView.messageManager.AddListener("OPEN_FRIENDVIEW", PassFriendView);

        launcherView.messageManager.AddListener("Update", UpdateLogic);

        // These names match the ones PhotonLauncher dispatches for the corresponding PUN
        // callbacks.
        messageManager.AddListener("OnConnectedToMaster", OnConnectedToMaster);
        messageManager.AddListener("OnConnectedToPhoton", OnConnectedToPhoton);
        messageManager.AddListener("OnJoinedLobby", OnJoinedLobby);
        messageManager.AddListener("OnJoinedRoom", OnJoinedRoom);
        messageManager.AddListener("OnPhotonPlayerConnected", OnPhotonPlayerConnected);
        messageManager.AddListener("OnPhotonRandomJoinFailed", OnPhotonRandomJoinFailed);
        messageManager.AddListener("OnDisconnectedFromPhoton", OnDisconnectedFromPhoton);
        messageManager.AddListener("OnLeftRoom", OnLeftRoom);
        messageManager.AddListener("OnFailedToConnectToPhoton", OnFailedToConnectToPhoton);

        InitPhoton();


        // Props, parameters and skins are queried only once per session. Each of their callbacks
        // counts toward loadCount, and isLoad stays false until UpdateLogic sees the full count.
        if (!ServiceDataManager.isLoad)
        {
            ServiceManager.GetInsctance().GetService().MessageManager.AddListener("GETPROPSVALUE", GetProsValueCallback);
            ServiceManager.GetInsctance().GetService().MessageManager.AddListener("GETPARAMETER", GetParameterCallback);
            ServiceManager.GetInsctance().GetService().MessageManager.AddListener("GETSKIN", GetSkinDataCallback);
            ServiceManager.GetInsctance().GetService().QueryPropsValue();
            ServiceManager.GetInsctance().GetService().QueryParameterValue();
            ServiceManager.GetInsctance().GetService().QuerySkinData();
        }

        // Version, player and notice listeners are added and their queries sent on every OnStart.
        ServiceManager.GetInsctance().GetService().MessageManager.AddListener("GETVERSION", GetVersionCallback);
        ServiceManager.GetInsctance().GetService().MessageManager.AddListener("GETPLAYER", GetPlayerCallback);
        ServiceManager.GetInsctance().GetService().MessageManager.AddListener("GETPLAYERBYNAME", GetPlayerByNameCallback);
        ServiceManager.GetInsctance().GetService().MessageManager.AddListener("CREATEPLAYER", CreatePlayerCallback);
        ServiceManager.GetInsctance().GetService().MessageManager.AddListener("REFRESHGOLD", BuyPlayerSkinFinishCallback);
        ServiceManager.GetInsctance().GetService().MessageManager.AddListener("GETSYSTEMMESSAGE", GetSystemMessageCallback);
        ServiceManager.GetInsctance().GetService().QueryVersion();
        ServiceManager.GetInsctance().GetService().QueryPlayerByIdData();
        ServiceManager.GetInsctance().GetService().QuerySystemMessageData();

        launcherView.ShowVersion("版本号：" + version);
    }

    private void InitPhoton()
    {
        // With autoJoinLobby set, a successful connect reaches OnJoinedLobby, which OnMatching
        // relies on through autoJoinRoom. automaticallySyncScene makes other clients follow the
        // master's LoadLevel in UpdateLogic.
        PhotonNetwork.autoJoinLobby = true;
        PhotonNetwork.automaticallySyncScene = true;

        // The list is rebuilt on each call. Its order matches the dropdown indices: 0 cn, 1 asia,
        // 2 jp, 3 us, 4 none.
        liveServerList = new List<LiveServer>();
        liveServerList.Add(new LiveServer("ns-cn.exitgames.com", CloudRegionCode.cn));
        liveServerList.Add(new LiveServer("ns.exitgames.com", CloudRegionCode.asia));
        liveServerList.Add(new LiveServer("ns.exitgames.com", CloudRegionCode.jp));
        liveServerList.Add(new LiveServer("ns.exitgames.com", CloudRegionCode.us));
        liveServerList.Add(new LiveServer("ns.exitgames.com", CloudRegionCode.none));
        // Restores the last server choice saved by OnServerChanged, falling back to
        // DEFAULT_SERVER_VALUE.
        selectServerValue = PlayerPrefs.GetInt("selectServerValue", DEFAULT_SERVER_VALUE);
        launcherView.SetDropdwonValue(selectServerValue);
    }

    #region MessageCallbackFuntion
    /// <summary>
    /// Reply to InsertPlayerData. The name shown is checkName, which is still the value validated
    /// in OnInputName. It also stores 0.35 under "attackLingMinDu".
    /// </summary>
    private void CreatePlayerCallback(Message msg)
    {
        launcherView.SetInputName(false);
        launcherView.SetShowInputName(checkName);
        PlayerPrefs.SetFloat("attackLingMinDu", 0.35f);

        LiveErrorMessageUI.GetInstance().ShowErrorMessage("新建角色成功！");
    }

    private void OnServerGetGold(Message msg)
    {

    }

    /// <summary>
    /// Trims the input and rejects an empty name or one longer than 6 characters. For example, "
    /// abc " becomes "abc" (length 3) and is sent to QueryPlayerByNameData. checkName is kept for
    /// GetPlayerByNameCallback and CreatePlayerCallback.
    /// </summary>
    private void OnInputName(Message msg)
    {
        checkName = msg.data.ToString();
        checkName = checkName.Trim();
        if (checkName.Length <= 0)
        {
            LiveErrorMessageUI.GetInstance().ShowErrorMessage("名字不能为空!");
            return;
        }
        else if (checkName.Length > 6)
        {
            LiveErrorMessageUI.GetInstance().ShowErrorMessage("名字不能超过6个字呢！");
            return;
        }

        ServiceManager.GetInsctance().GetService().QueryPlayerByNameData(checkName);
    }

    public void ShowAdFinish()
    {
        launcherView.ShowGoldValue(123321321);
    }

    /// <summary>
    /// Reply to "REFRESHGOLD". It redraws gold from the cached playerData.
    /// </summary>
    private void BuyPlayerSkinFinishCallback(Message msg)
    {
        launcherView.ShowGoldValue(ServiceDataManager.playerData.gold);
    }

    /// <summary>
    /// Reply to the player-by-id query. An empty list means no character exists yet, so the name
    /// input opens, but only if the client version matches the version stored by
    /// GetVersionCallback.
    /// </summary>
    private void GetPlayerCallback(Message msg)
    {
        ServiceData serviceData = (ServiceData)msg.data;
        List<PlayerData> playerDataList = (List<PlayerData>)serviceData.data;
        if (playerDataList.Count == 0)
        {
            //版本检查
            if (!CheckVersion())
            {
                LiveErrorMessageUI.GetInstance().ShowErrorMessage("客户端版本不一致，请先更新游戏。");
            }
            else
            {
                launcherView.SetInputName(true);
                launcherView.ShowGoldValue(0);
            }
        }
        else
        {
            ServiceDataManager.playerData = playerDataList[0];
            launcherView.ShowGoldValue(ServiceDataManager.playerData.gold);
            launcherView.SetShowInputName(ServiceDataManager.playerData.playerName);
        }
        // This reply counts toward loadCount only during the first load.
        if (!ServiceDataManager.isLoad)
        {
            ServiceDataManager.loadCount++;
        }

    }

    /// <summary>
    /// An empty result means the name is free, so the player is created and the "CREATEPLAYER"
    /// reply follows. Otherwise the duplicate-name error is shown.
    /// </summary>
    private void GetPlayerByNameCallback(Message msg)
    {
        ServiceData serviceData = (ServiceData)msg.data;
        List<PlayerData> playerDataList = (List<PlayerData>)serviceData.data;
        if (playerDataList.Count == 0)
        {
            ServiceManager.GetInsctance().GetService().InsertPlayerData(checkName);
            launcherView.ShowGoldValue(0);
        }
        else
        {
            LiveErrorMessageUI.GetInstance().ShowErrorMessage("该名称已存在！");
        }
    }

    private void GetVersionCallback(Message msg)
    {
        ServiceData serviceData = (ServiceData)msg.data;
        ServiceDataManager.serverVersion = (ServerVersionData)serviceData.data;
    }

    private void GetProsValueCallback(Message msg)
    {
        ServiceData serviceData = (ServiceData)msg.data;
        ServiceDataManager.propsServerDataList = (List<PropsServerData>)serviceData.data;
        ServiceDataManager.loadCount++;
    }

    /// <summary>
    /// Dictionary.Add throws on a ParamName that is already present, so this callback must fill
    /// parameterDic only once. The LIVE_SERVER_IP entry carries the Photon address in its Remark,
    /// and the client connects at once if it is disconnected.
    /// </summary>
    private void GetParameterCallback(Message msg)
    {
        ServiceData serviceData = (ServiceData)msg.data;
        List<ParameterData> parameterDataList = (List<ParameterData>)serviceData.data;
        foreach (ParameterData item in parameterDataList)
        {
            ServiceDataManager.parameterDic.Add(item.ParamName, item.ParamValue);
            if (item.ParamName == "LIVE_SERVER_IP")
            {
                if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
                {
                    ipvalue = item.Remark;
                    JoinLobby();
                }

            }
        }
        ServiceDataManager.loadCount++;
    }

    private void GetSkinDataCallback(Message msg)
    {
        ServiceData serviceData = (ServiceData)msg.data;
        ServiceDataManager.skinServerDataList = (List<SkinData>)serviceData.data;
        ServiceDataManager.loadCount++;
    }

    /// <summary>
    /// Shows the notice of type "Menu". If there is none, the panel keeps its previous text.
    /// </summary>
    private void GetSystemMessageCallback(Message msg)
    {
        ServiceData serviceData = (ServiceData)msg.data;
        ServiceDataManager.systemMessageDataList = (List<SystemMessageData>)serviceData.data;

        SystemMessageData messageData = ServiceDataManager.FindSystemMessageByType("Menu");
        if (messageData != null)
        {
            launcherView.ShowSystemMessage(messageData.messageContent);
        }
    }

    #endregion

    #region 外挂检测
    /// <summary>
    /// 版本检测
    /// </summary>
    /// <returns></returns>
    private bool CheckVersion()
    {
        // Exact string comparison: "2.2" against "2.2.0" counts as a mismatch.
        if (version != ServiceDataManager.serverVersion.version)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 检测加载项
    /// </summary>
    /// <returns></returns>
    private bool CheckPlugin()
    {
        // True blocks matching. For example, gold of -1 or a Remark of "Plugin" both flag the
        // player.
        if ("Plugin" == ServiceDataManager.playerData.Remark || ServiceDataManager.playerData.gold < 0)
        {
            return true;
        }
        return false;
    }

    #endregion

    #region 外部接收消息

    private void PassSkinView(Message msg)
    {
        // Re-dispatches on this logic's bus. The skin button also logs an analytics custom event
        // "Skin".
        messageManager.Dispatcher("SET_SHINVIEW");
        Analytics.CustomEvent("Skin");

    }

    private void PassRankView(Message msg)
    {
        messageManager.Dispatcher("SET_RANKVIEW");
    }

    private void PassFriendView(Message msg)
    {
        messageManager.Dispatcher("OPEN_FRIENDVIEW");
    }

    private void UpdateLogic(Message msg)
    {
        // Only the master client decides when the match starts.
        if (PhotonNetwork.isMasterClient)
        {
            if (ServiceDataManager.isLoad)
            {
                matchingTime += Time.deltaTime;
                // Example: with LIVE_MAX_MATCHINGWAITTIME 30 and LIVE_MIN_PLAYER 2, the game
                // starts on the first frame after 30 seconds of waiting with at least two players
                // in the room.
                if (matchingTime > ServiceDataManager.parameterDic["LIVE_MAX_MATCHINGWAITTIME"] && PhotonNetwork.room.PlayerCount >= ServiceDataManager.parameterDic["LIVE_MIN_PLAYER"])
                {
                    // Closing the room first stops new joins, then all clients load the scene
                    // through automaticallySyncScene.
                    PhotonNetwork.room.IsOpen = false;
                    PhotonNetwork.LoadLevel("GameSceneBig");
                }
            }
        }

        // Once loading is complete, every frame hides the mask and retries JoinLobby while
        // disconnected, as long as an address has arrived.
        if (ServiceDataManager.loadCount == ServiceDataManager.loadCountMax)
        {
            // The isLoad guard makes "OnDataLoadFinish" fire only once.
            if (!ServiceDataManager.isLoad)
            {
                ServiceDataManager.isLoad = true;
                messageManager.Dispatcher("OnDataLoadFinish");
            }
            launcherView.HideLoadMask();
            if (PhotonNetwork.connectionState == ConnectionState.Disconnected && ipvalue != string.Empty)
            {
                JoinLobby();
            }
        }
    }


    private void OnServerChanged(Message msg)
    {
        int value = (int)msg.data;
        // Disconnects only on a real change while connected, and always saves the choice.
        if (PhotonNetwork.connected && selectServerValue != value)
        {
            PhotonNetwork.Disconnect();
        }
        selectServerValue = value;
        PlayerPrefs.SetInt("selectServerValue", selectServerValue);
    }

    //取消匹配
    private void CancelMatching()
    {
        // Disables the button until OnLeftRoom re-enables it, so it can't be pressed again
        // mid-leave.
        matchingTime = 0;
        isConnecting = false;
        launcherView.DisableMatchingBtn();
        Debug.Log("放弃匹配");
        PhotonNetwork.LeaveRoom();
    }

    //匹配战斗
    private void OnMatching(Message obj)
    {
        //版本检测
        if (!CheckVersion())
        {
            LiveErrorMessageUI.GetInstance().ShowErrorMessage("客户端版本不一致，请先更新游戏。");
            return;
        }
        //外挂检测
        if (CheckPlugin())
        {
            LiveErrorMessageUI.GetInstance().ShowErrorMessage("疑似使用非正常版本，请联系官方确认。");
            return;
        }


        // Pressing while already in a room acts as "give up matching", matching the button text
        // set in OnJoinedRoom.
        isConnecting = true;
        if (PhotonNetwork.inRoom)
        {
            CancelMatching();
        }
        else
        {
            launcherView.DisableMatchingBtn();
            launcherView.SetMatchingBtnText("等待中...");

            // Clearing the rejoin flag stops OnJoinedLobby from offering a rejoin in the middle of
            // matching.
            LiveStaticValue.SetClientReconnectAndRejoin(false);//设置false

            // If already connected, the client joins directly. Otherwise it connects first, and
            // OnJoinedLobby joins because autoJoinRoom is set.
            if (PhotonNetwork.connected)
            {
                Debug.Log("加入房间");
                JoinRandomRoom();
            }
            else
            {
                autoJoinRoom = true;
                JoinLobby();
            }
        }
    }

    public void OnConnectedToMaster(Message obj)
    {
        Debug.Log("连接ToMaster");
        if (isConnecting)
        {
            Debug.Log("连接ToMaster 并加入房间");
            JoinRandomRoom();
        }
    }

    private void JoinLobby()
    {
        // Does nothing when already connected or in a lobby. Passing version as the game version
        // keeps clients of different versions apart on Photon.
        if (!PhotonNetwork.insideLobby && !PhotonNetwork.connected)
        {
            NetworkingPeer.NameServerHost = "ns.exitgames.com";
            PhotonNetwork.ConnectToMaster(ipvalue, 5055, "YOUR_PHOTON_APP_ID", version);
        }
    }

    /// <summary>
    /// One-shot flag consumed by the next OnJoinedLobby.
    /// </summary>
    private bool autoJoinRoom = false;
    public void OnJoinedLobby(Message obj)
    {
        Debug.Log("进入大厅");
        if (autoJoinRoom == true)
        {
            autoJoinRoom = false;
            JoinRandomRoom();
        }

        // Offers to rejoin when the saved reconnect flag is set and LiveDate.BiJiao accepts the
        // saved disconnect time.
        if (LiveStaticValue.GetClientReconnectAndRejoin() == true && LiveDate.BiJiao(LiveStaticValue.GetDisconnTime()) == true)
        {
            LiveConfirmBoxUI.Instance.ShowConfirm("是否重新加入游戏？", ReJoinRoom, NoReJoinRoom);
        }

    }


    private void ReJoinRoom()
    {
        // Rejoins the room name saved in LiveStaticValue. It can only succeed within the room's
        // PlayerTtl.
        PhotonNetwork.ReJoinRoom(LiveStaticValue.GetRoomName());
    }

    private void NoReJoinRoom()
    {
        LiveStaticValue.SetClientReconnectAndRejoin(false);
    }

    /// <summary>
    /// Restores the idle matching button after leaving, for example after CancelMatching.
    /// </summary>
    public void OnLeftRoom(Message obj)
    {
        launcherView.SetMatchingBtnText("匹配");
        launcherView.EnableMatchingBtn();
        Debug.Log("离开房间");
    }

    public void OnConnectedToPhoton(Message obj)
    {
        Debug.Log("连接ToPhoton");
    }

    public void OnJoinedRoom(Message obj)
    {
        launcherView.EnableMatchingBtn();
        launcherView.SetMatchingBtnText("放弃匹配");
        Debug.Log("进入房间");
    }

    public void OnPhotonPlayerConnected(Message obj)
    {

    }

    /// <summary>
    /// No open room matched Mode 0 and the expected player count, so the client hosts one itself.
    /// </summary>
    public void OnPhotonRandomJoinFailed(Message obj)
    {
        //创建房间
        CreateRoom();
    }

    private void CreateRoom()//创建房间
    {
        Debug.Log("没有合适的房间,那就创建一个房间");
        // The cast to byte wraps values above 255, so for example 300 becomes 44.
        int playerCount = (int)ServiceDataManager.parameterDic["LIVE_MAX_PLAYER"];
        // Listing "Mode" for the lobby lets the JoinRandomRoom filter on Mode 0 find this room.
        // PlayerTtl 10000 keeps a dropped player's slot for 10 seconds.
        RoomOptions roomOptions = new RoomOptions()
        {
            CustomRoomPropertiesForLobby = new string[] { "Mode" },
            CustomRoomProperties = new Hashtable { { "Mode", 0 } },
            MaxPlayers = (byte)playerCount,
            PlayerTtl = 10000,
            IsOpen = true,
            IsVisible = true
        };
        // A null name lets the server generate the room name.
        PhotonNetwork.CreateRoom(null, roomOptions, null);
    }

    private void JoinRandomRoom()
    {
        // The expected MaxPlayers must equal the room's MaxPlayers for a random join to match it.
        int playerCount = (int)ServiceDataManager.parameterDic["LIVE_MAX_PLAYER"];
        var customRoomProperties = new Hashtable { { "Mode", 0 } };
        PhotonNetwork.JoinRandomRoom(customRoomProperties, (byte)playerCount);
    }

    public void OnDisconnectedFromPhoton(Message obj)
    {
        isConnecting = false;
        matchingTime = 0;
        launcherView.EnableMatchingBtn();
        launcherView.SetMatchingBtnText("匹配");
    }

    /// <summary>
    /// Re-enables the matching button but leaves isConnecting as it is.
    /// </summary>
    public void OnFailedToConnectToPhoton(Message obj)
    {
        launcherView.EnableMatchingBtn();
        launcherView.SetMatchingBtnText("匹配");
    }
    #endregion


    /// <summary>
    /// Empty until GetParameterCallback reads LIVE_SERVER_IP. UpdateLogic won't connect while it is
    /// empty.
    /// </summary>
    public static string ipvalue = string.Empty;
}
