/*
 * Runs one networked match. Start picks a BaseMode subclass from the selected mode value, then
 * either spawns the local player or, after a saved disconnect, reattaches to the old player
 * object. Update measures frame time from PhotonNetwork.time, lets the master client spawn props
 * house by house and calls the mode's UpdateMode. LateUpdate recounts living players once a second
 * to find the last survivor. Kills go out by RPC into a short message list, rewards come from
 * server parameters, and leaving or quitting before the game ends saves reconnect state through
 * LiveStaticValue.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Photon;
using com.fennerel.Messages;

public class LiveGameManager : Photon.MonoBehaviour, IPunObservable
{
    /// <summary>
    /// Set in Start; the mode classes reach this manager through it, so it has no value until Start
    /// has run.
    /// </summary>
    public static LiveGameManager Instance;

    public GameMode currGameMode;
    public Transform createPlayerParent;
    /// <summary>
    /// 玩家出生点
    /// </summary>
    protected Transform[] createPlayerPoint;

    public GameObject[] propsArray;
    public int allPropsCount = 0;

    /// <summary>
    /// 服务端传过来的前一次时间，用于计算间隔
    /// </summary>
    float oldServerTime = 0f;
    /// <summary>
    /// 服务端时间间隔
    /// </summary>
    float serverDeltaTime = 0f;
    /// <summary>
    /// 生成道具时间
    /// </summary>
    float createPropsTime = 0f;

    /// <summary>
    /// 游戏是否输了
    /// </summary>
    public bool isGameOver = false;
    /// <summary>
    /// 游戏结束的界面显示
    /// </summary>
    public LiveGameOverUI _liveGameOverUI;
    public bl_MiniMap miniMap;
    /// <summary>
    /// 不同模式的处理
    /// </summary>
    public BaseMode _BaseMode;

    /// <summary>
    /// 击杀玩家总数
    /// </summary>
    public int playerKillCount = 0;
    /// <summary>
    /// 存活玩家总数
    /// </summary>
    public int playerLiveCount = 0;
    /// <summary>
    /// Highest living-player count seen so far; a win needs it above 1, so a match that only ever
    /// counted one player cannot be won.
    /// </summary>
    public int playerLiveCountMax = 0;
    /// <summary>
    /// Countdown in seconds to the next RefreshPlayerCount; LateUpdate resets it to
    /// refreshPlayerLiveCountTimeMax, one second.
    /// </summary>
    float refreshPlayerLiveCountTime = 0f;
    float refreshPlayerLiveCountTimeMax = 1f;
    public List<string> killPlayerMessage;
    public string killMeName;//KILLME

    GameObject playerLocal;
    /// <summary>
    /// 场景物体
    /// </summary>
    GameObject sceneGameObj;
    /// <summary>
    /// 当前场景所有houes位置
    /// </summary>
    LiveHouse[] liveHouseList;
    /// <summary>
    /// 生成道具时的索引
    /// </summary>
    public int createIndex = 0;

    /// <summary>
    /// 游戏运行时间
    /// </summary>
    float gameRunTime = 0f;
    /// <summary>
    /// 游戏生存时间
    /// </summary>
    float liveTime = 0f;
    /// <summary>
    /// 是否为重连进入
    /// </summary>
    bool isReconn;

    static Dictionary<string, int> dw;


    public virtual void Start()
    {
        Instance = this;
        if (!PhotonNetwork.connected)
        {
            SceneManager.LoadScene("Launcher");
            return;
        }

        currGameMode = (GameMode)LiveLauncherUI.selectModeValue;
        // Offline and any value outside the enum both fall back to the plain BaseMode.
        switch (currGameMode)
        {
            case GameMode.Live:
                _BaseMode = new LiveLiveMode();
                break;
            case GameMode.Time:
                _BaseMode = new LiveTimeMode();
                break;
            case GameMode.Team:
                _BaseMode = new LiveTeamMode();
                break;
            case GameMode.Offline:
            default:
                _BaseMode = new BaseMode();
                break;
        }
        _BaseMode.InitMode(createPlayerParent);

        // The reconnect flag is read here and cleared further down, so only the first start after
        // SaveValue takes the rejoin path.
        if (LiveStaticValue.GetClientReconnectAndRejoin())
        {
            isReconn = true;
            StartCoroutine(Rejoin());
        }
        else
        {
            isReconn = false;
            // CreatePlayer returns null if a local player already exists, and the minimap then
            // gets no target.
            playerLocal = _BaseMode.CreatePlayer();
            miniMap.m_Target = playerLocal;
            // AllBuffered keeps the call in the room, so players who join later replay every
            // earlier +1 and start from the same count.
            photonView.RPC("ChangePlayerCountRPC", PhotonTargets.AllBuffered, 1);
        }

        //设置断线时间为10s
        PhotonNetwork.BackgroundTimeout = 10f;

        sceneGameObj = GameObject.Find("Scene");
        // Houses under the Scene object are the prop spawn sites that CreateProps walks through in
        // order.
        liveHouseList = sceneGameObj.GetComponentsInChildren<LiveHouse>();


        ServiceManager.GetInsctance().GetService().MessageManager.AddListener("REFRESHGOLD", UpdateOK);

        killPlayerMessage = new List<string>();
        //设置本次链接状态
        LiveStaticValue.SetClientReconnectAndRejoin(false);
        LiveStaticValue.SetRoomName(PhotonNetwork.room.Name);
    }

    IEnumerator Rejoin()
    {
        yield return new WaitForSeconds(2f);

        //防止一开始李由服务端同步舞台之前执行这段代码，通过延时缓一下
        PhotonView playerPhotonView = PhotonView.Find(LiveStaticValue.GetPlayerViewId());
        // Puts the saved position, health and strength back onto the object that owns the saved
        // view id.
        playerLocal = playerPhotonView.gameObject;
        miniMap.m_Target = playerLocal;
        playerLocal.transform.position = LiveStaticValue.GetPlayerPosi();
        LivePlayerManager.LocalPlayerInstance.GetComponent<LivePlayerManager>().Health = LiveStaticValue.GetHeath();
        LivePlayerManager.LocalPlayerInstance.GetComponent<LivePlayerManager>().Strength = LiveStaticValue.GetStrength();

        //通知LocalPlayer添加道具
        List<ReConnProp> propList = LiveStaticValue.GetPlayerPropsList();
        if (propList != null && propList.Count > 0)
        {
            foreach (var item in propList)
            {
                // Each saved entry goes only to the view's owner, with id, count and the third
                // field in the format SetPlayerProps writes.
                playerPhotonView.RPC("ReAddPropsControl", playerPhotonView.owner, item.propId, item.count, item.otherValue);
            }
        }

    }

    void UpdateOK(Message msg)
    {
    }


    #region 服务状态相关

    [PunRPC]
    private void ChangePlayerCountRPC(int value)
    {
        playerLiveCount += value;
    }


    #endregion


    #region 游戏相关
    /// <summary>
    /// 显示击灭亦是击杀信息
    /// </summary>
    /// <param name="killName"></param>
    /// <param name="beKillName"></param>
    public void SetKillName(string killName, string beKillName)
    {
        // Opens the defeat overview and records the result with final argument 0 (the win path in
        // RefreshPlayerCount passes 1), then sends the kill line to every client.
        _liveGameOverUI.OpenOverView("再接再厉！争取吃鸡！", PhotonNetwork.player.NickName, playerLiveCount, playerKillCount, CalcResult());

        //统计入数据库
        ServiceManager.GetInsctance().GetService().UpdatePlayerResultData(CalcResult(), playerKillCount, 0);
        photonView.RPC("SetKillMessageRPC", PhotonTargets.All, killName, beKillName);
    }

    [PunRPC]
    private void SetKillMessageRPC(string killName, string beKillName)
    {
        // Only the client whose nickname matches the killer counts the kill, so playerKillCount is
        // per player even though every client runs this RPC.
        if (killName == PhotonNetwork.player.NickName)
        {
            playerKillCount++;
        }

        // When four lines are already held, the oldest is dropped before the new one is added.
        if (killPlayerMessage.Count >= 4)
        {
            killPlayerMessage.RemoveAt(0);
        }
        killPlayerMessage.Add(killName + " 击杀了" + beKillName);
    }


    /// <summary>
    /// 结算得分 每个人被击杀 = 1
    /// </summary>
    /// <returns></returns>
    int CalcResult()
    {
        // Reward is LIVE_GOLD_MIN, plus LIVE_GOLD_MIN per kill, plus a placement bonus when 3, 2
        // or 1 players remain. Example: with LIVE_GOLD_MIN 10, 2 kills and 2 alive, it is 10 + 20
        // + LIVE_GOLD_SEC.
        int value = (int)ServiceDataManager.parameterDic["LIVE_GOLD_MIN"];
        value += (int)ServiceDataManager.parameterDic["LIVE_GOLD_MIN"] * playerKillCount;
        if (playerLiveCount == 3)
        {
            value += (int)ServiceDataManager.parameterDic["LIVE_GOLD_THI"];
        }
        if (playerLiveCount == 2)
        {
            value += (int)ServiceDataManager.parameterDic["LIVE_GOLD_SEC"];
        }
        if (playerLiveCount == 1)
        {
            value += (int)ServiceDataManager.parameterDic["LIVE_GOLD_FIR"];
        }
        return value;

    }

    #endregion


    public float GetServerDeltaTime()
    {
        return this.serverDeltaTime;
    }

    void OnApplicationPause(bool focusStatus)
    {
    }


    public void Update()
    {
        // The first frame has no earlier sample, so its delta is 0 rather than the whole server
        // time; after that it is the difference, e.g. 100.50 - 100.48 = 0.02 s.
        if (oldServerTime == 0)
        {
            serverDeltaTime = 0f;
        }
        else
        {
            serverDeltaTime = (float)PhotonNetwork.time - oldServerTime;
        }
        oldServerTime = (float)PhotonNetwork.time;

        gameRunTime += serverDeltaTime;
        // liveTime stops once the game is over, while gameRunTime and the prop timer keep running.
        if (!isGameOver)
        {
            liveTime += serverDeltaTime;
        }
        createPropsTime += serverDeltaTime;

        // Props spawn only from the master client, and never from a client whose Start took the
        // rejoin path, since isReconn stays set for the session.
        if (PhotonNetwork.player.IsMasterClient && !isReconn)
        {
            CreateProps();
        }

        if (_BaseMode != null)
        {
            _BaseMode.UpdateMode();
        }
    }

    void LateUpdate()
    {
        // Counting starts after 20 seconds of run time or once more than one player is counted.
        // The timer drops every frame, so the first eligible frame refreshes at once and later
        // ones once a second.
        if (gameRunTime > 20 || playerLiveCount > 1)
        {
            if (refreshPlayerLiveCountTime < 0)
            {
                //每1秒
                refreshPlayerLiveCountTime = refreshPlayerLiveCountTimeMax;
                RefreshPlayerCount();
            }
        }
        refreshPlayerLiveCountTime -= Time.deltaTime;
    }

    void RefreshPlayerCount()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        // The count is rebuilt from scratch from objects tagged Player whose LivePlayerManager is
        // not dead.
        playerLiveCount = 0;
        for (int i = 0; i < players.Length; i++)
        {
            LivePlayerManager livePlayerManager = players[i].GetComponent<LivePlayerManager>();
            if (livePlayerManager != null && !livePlayerManager.isDeath)
            {
                playerLiveCount++;
            }
        }
        // The max is raised only after this check. Example: max 4 and now one survivor with the
        // game still running, so the game is marked over, the result is recorded with final
        // argument 1 and the win overview opens.
        if (!isGameOver && playerLiveCount == 1 && playerLiveCountMax > 1)
        {
            isGameOver = true;

            //统计入数据库
            ServiceManager.GetInsctance().GetService().UpdatePlayerResultData(CalcResult(), playerKillCount, 1);

            _liveGameOverUI.OpenOverView("恭喜你，请吃鸡！", PhotonNetwork.player.NickName, playerLiveCount, playerKillCount, CalcResult());
        }
        if (playerLiveCount > playerLiveCountMax)
        {
            playerLiveCountMax = playerLiveCount;
        }
    }

    void CreateProps()
    {
        //道具生成频率 为 0.05 秒 道具生成个数取服务端配置
        if (createPropsTime > LiveConfig.LIVE_REFRESH_PROPS_TIME)
        {
            // Each pass that clears the interval spawns at one house, then moves createIndex on;
            // the timer resets only when a house is handled. A house with 4 points and 3 server
            // prop entries gets 12 rolls.
            if (createIndex < liveHouseList.Length)
            {
                createPropsTime = 0; 
                for (int j = 0; j < liveHouseList[createIndex].createPropPoints.Length; j++)
                {
                    for (int ij = 0; ij < ServiceDataManager.propsServerDataList.Count; ij++)
                    {
                        Vector3 createPoint = liveHouseList[createIndex].createPropPoints[j].transform.position;
                        InstantiateProp(createPoint, ServiceDataManager.propsServerDataList[ij]);
                    }
                }
                createIndex++;
            }
        }
    }

    void InstantiateProp(Vector3 createPoint, PropsServerData psd)
    {
        createPoint.x = createPoint.x + UnityEngine.Random.Range(-1f, 1f);
        createPoint.z = createPoint.z + UnityEngine.Random.Range(-1f, 1f);
        // Each roll is first shifted up to 1 unit on x and z. Random.value lies in [0, 1], so a
        // dropChance of 0.2 spawns 40% of the time and 0.5 or more always spawns.
        if (UnityEngine.Random.value < psd.dropChance * 2f)
        {
            // Scene objects belong to the room, not to the master client that creates them.
            PhotonNetwork.InstantiateSceneObject(psd.propName, createPoint, Quaternion.Euler(new Vector3(0f, 0f, 90f)), 0, null);
        }
    }

    void InstantiateProp3(Vector3 createPoint, string createPropName)
    {
        createPoint.x = createPoint.x + UnityEngine.Random.Range(-1f, 1f);
        // Unlike InstantiateProp, this replaces the height with the fixed LIVE_PROPS_Y_VALUE.
        createPoint.y = LiveConfig.LIVE_PROPS_Y_VALUE;
        createPoint.z = createPoint.z + UnityEngine.Random.Range(-1f, 1f);
        float minRange = 0;
        switch (createPropName)
        {
            case "MedicineProps":
                minRange = 0.1f;
                break;
            case "FoodProps":
                minRange = 0.15f;
                break;
            case "WeaponsProps":
                //生成的弹药或武器会出现概率
                minRange = 0.25f;
                break;
            case "SA_Wep_AssaultRifle01":
                minRange = 0.22f;
                break;
            case "SA_Wep_DoublebarrelShotgun":
                minRange = 0.18f;
                break;
            case "SA_Wep_Rifle02":
                minRange = 0.12f;
                break;
            case "SA_Wep_Katana":
                minRange = 0.3f;
                break;
            case "SA_Wep_SledgeHammer":
                minRange = 0.3f;
                break;
            // Names without a case keep minRange 0, and Random.value is never below 0, so they
            // never spawn.
            default:
                break;
        }
        if (UnityEngine.Random.value < minRange)
        {
            PhotonNetwork.InstantiateSceneObject(createPropName, createPoint, Quaternion.Euler(new Vector3(0f, 0f, 90f)), 0, null);
        }

    }

    /// <summary>
    /// 生成物品
    /// </summary>
    void CreateProps_bak2()
    {
        //道具生成频率 为 0.05 秒
        if (createPropsTime > LiveConfig.LIVE_REFRESH_PROPS_TIME)
        {
            createPropsTime = 0;

            float minRange = UnityEngine.Random.value;
            // This loop covers every remaining house in one pass rather than one per interval.
            while (createIndex < liveHouseList.Length)
            {
                for (int i = 0; i < liveHouseList[createIndex].createPropPoints.Length; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {

                        if (UnityEngine.Random.value > 0.5f)
                        {
                            Vector3 createPoint = liveHouseList[createIndex].createPropPoints[i].transform.position;
                            createPoint.x = createPoint.x + UnityEngine.Random.Range(-1f, 1f);
                            createPoint.y = LiveConfig.LIVE_PROPS_Y_VALUE;
                            createPoint.z = createPoint.z + UnityEngine.Random.Range(-1f, 1f);
                            // Each point gets three 50% rolls; about 70% of spawns draw from
                            // propsArray indices 0 to 2 and the rest from index 3 to the last.
                            if (UnityEngine.Random.value > 0.3f)
                            {
                                PhotonNetwork.InstantiateSceneObject(propsArray[UnityEngine.Random.Range(0, 3)].name,
                                                                    createPoint,
                                                                    Quaternion.Euler(new Vector3(0f, 0f, 90f)), 0, null);
                            }
                            else
                            {
                                PhotonNetwork.InstantiateSceneObject(propsArray[UnityEngine.Random.Range(3, propsArray.Length)].name,
                                                                    createPoint,
                                                                    Quaternion.Euler(new Vector3(0f, 0f, 90f)), 0, null);
                            }
                        }

                    }
                }
                createIndex++;
            }

        }
    }


    void RefreshCount()
    {
        GameObject[] props = GameObject.FindGameObjectsWithTag("Props");
        allPropsCount = 0;
        for (int i = 0; i < props.Length; i++)
        {
            if (props[i].activeInHierarchy)
            {
                allPropsCount++;
            }
        }
    }

    #region Photon Messages

    public virtual void OnPhotonPlayerConnected(PhotonPlayer other)
    {
        Debug.Log("玩家加入" + other.NickName);
        //判断是否是主机，NetworkManage挂载在哪里就在哪里显示
        if (PhotonNetwork.isMasterClient)
        {
            Debug.Log("当前玩家为房主" + PhotonNetwork.player.NickName);
        }
    }

    /// <summary>
    /// 断连
    /// </summary>
    /// <param name="other"></param>
    public void OnPhotonPlayerDisconnected(PhotonPlayer other)
    {
        Debug.Log("断开连接" + other.NickName);
        if (PhotonNetwork.isMasterClient)
        {
            Debug.Log("当前玩家为房主 " + PhotonNetwork.player.NickName);
        }
    }

    #endregion

    /// <summary>
    /// 离开
    /// </summary>
    public void Leave()
    {
        // If this runs before leaving the room, setting isGameOver also keeps OnLeftRoom from
        // saving reconnect state.
        if (!isGameOver && playerLiveCount >= 1 && PhotonNetwork.player.IsLocal)
        {
            isGameOver = true;
        }
    }

    void OnGUI()
    {
    }


    public void OnLeftRoom()
    {
        // Reconnect data is saved only while the game is still running, so a finished match is not
        // rejoined on the next start.
        if (!isGameOver)
        {
            SaveValue();
        }
    }

    void OnApplicationQuit()
    {
        if (!isGameOver)
        {
            SaveValue();
        }
    }
    private void SaveValue()
    {
        // Sets the flag that Start reads to choose Rejoin, then stores the view id, position,
        // health and strength that Rejoin restores; LocalPlayerInstance must exist.
        LiveStaticValue.SetClientReconnectAndRejoin(true);
        LiveStaticValue.SetDisconnTime(LiveDate.GetNowTime());
        LiveStaticValue.SetPlayerViewId(LivePlayerManager.LocalPlayerInstance.GetPhotonView().viewID);
        LiveStaticValue.SetPlayerPosi(LivePlayerManager.LocalPlayerInstance.transform.position);
        LiveStaticValue.SetHeath(LivePlayerManager.LocalPlayerInstance.GetComponent<LivePlayerManager>().Health);
        LiveStaticValue.SetStrength(LivePlayerManager.LocalPlayerInstance.GetComponent<LivePlayerManager>().Strength);

        LivePlayerManager.LocalPlayerInstance.GetComponent<LivePropsManager>().OnDisConn();
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The writing side, the owner of this photonView, sends createIndex and readers overwrite
        // theirs, so all clients hold the owner's house index.
        if (stream.isWriting)
        {
            stream.SendNext(createIndex);
        }
        else
        {
            createIndex = (int)stream.ReceiveNext();
        }
    }
}
