/*
 * Implements the backend calls on Bmob tables through the BmobUnity component found on the
 * ServiceManager object. Each public call builds a query or a row and hands it to Find, FindReply,
 * Create or UpdatePlayer. When the asynchronous callback succeeds, Reply queues a message of a
 * fixed type that carries a ServiceData. On failure only an error is logged, so listeners get no
 * message at all. Player updates edit the cached ServiceDataManager.playerData in place and then
 * save that whole object. Init must run before any call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using cn.bmob.api;
using cn.bmob.io;
using cn.bmob.response;
using cn.bmob.exception;
using com.fennerel.Messages;
/// <summary>
/// Bmob 后端服务：本设备的玩家是 Player 表中 deviceId 为 SystemInfo.deviceUniqueIdentifier 的行
/// </summary>
public class BmobService : BaseService
{
    private const int RANK_PAGE = 20;//排行榜一页人数

    private BmobUnity bmobUnity;

    private string DeviceId
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public override void Init()
    {
        base.Init();
        // GetComponent gives null when that GameObject has no BmobUnity, and every later call
        // would then throw.
        bmobUnity = ServiceManager.GetInsctance().GetComponent<BmobUnity>();
    }

    #region 通用

    /// <summary>
    /// The Message is pooled and is cleared once it has been dispatched, so a listener should keep
    /// m.data, the ServiceData, rather than the Message itself.
    /// </summary>
    private void Reply(string type, object data)
    {
        Message m = Message_Pool.GetMessage();
        m.type = type;
        m.data = new ServiceData { data = data };
        MessageManager.Dispatcher(m);
    }

    /// <summary>
    /// Returns true and logs when the SDK reported an error; callers then drop the response.
    /// </summary>
    private static bool Failed(string call, BmobException exception)
    {
        if (exception != null)
        {
            Debug.LogError(call + "失败：" + exception.Message);
            return true;
        }
        return false;
    }

    private static BmobQuery Where(string column, object value)
    {
        return new BmobQuery().WhereEqualTo(column, value);
    }

    /// <summary>
    /// 查询并把结果交给 done
    /// </summary>
    private void Find<T>(string call, string table, BmobQuery query, Action<List<T>> done) where T : BmobTable, new()
    {
        bmobUnity.Find<T>(table, query, (resp, exception) =>
        {
            // resp is read only when there is no exception.
            if (!Failed(call, exception))
            {
                done(resp.results);
            }
        });
    }

    /// <summary>
    /// 查询并以结果列表回复
    /// </summary>
    private void FindReply<T>(string call, string table, BmobQuery query, string reply) where T : BmobTable, new()
    {
        // The reply data wraps the List<T> itself, which is empty when no row matches.
        Find<T>(call, table, query, results => Reply(reply, results));
    }

    /// <summary>
    /// 新建一行，成功后先执行 done 再回复
    /// </summary>
    private void Create(string call, string table, LiveTable data, string reply, Action done = null)
    {
        bmobUnity.Create(table, data, (resp, exception) =>
        {
            if (!Failed(call, exception))
            {
                // Copying the server-assigned id back onto the same object lets a later Update of
                // it target the new row; updatedAt takes createdAt because the row has not changed
                // yet.
                data.objectId = resp.objectId;
                data.createdAt = resp.createdAt;
                data.updatedAt = resp.createdAt;
                // done runs before Reply, so listeners of the reply already see its effect, such
                // as playerData being set.
                if (done != null)
                {
                    done();
                }
                Reply(reply, data);
            }
        });
    }

    /// <summary>
    /// 修改本地玩家数据并保存，reply 为空时不回复
    /// </summary>
    private void UpdatePlayer(string call, Action<PlayerData> change, string reply)
    {
        // The change is applied to the cached object before the save, stays applied if the save
        // fails, and the whole object is written, not only the changed field.
        PlayerData player = ServiceDataManager.playerData;
        // playerData is null until it has been set, for example by InsertPlayerData; the call then
        // stops with no save and no reply.
        if (player == null)
        {
            Debug.LogError(call + "失败：本设备没有玩家");
            return;
        }
        change(player);
        bmobUnity.Update("Player", player.objectId, player, (resp, exception) =>
        {
            if (!Failed(call, exception))
            {
                player.updatedAt = resp.updatedAt;
                if (reply != null)
                {
                    Reply(reply, player);
                }
            }
        });
    }

    #endregion

    #region 启动加载

    public override void QueryPropsValue()
    {
        // Only Props rows whose isDrop is true are returned.
        FindReply<PropsServerData>("QueryPropsValue", "Props", Where("isDrop", true), "GETPROPSVALUE");
    }

    public override void QueryParameterValue()
    {
        FindReply<ParameterData>("QueryParameterValue", "Parameter", new BmobQuery(), "GETPARAMETER");
    }

    public override void QuerySkinData()
    {
        // Skins come sorted by SkinNO in ascending order.
        FindReply<SkinData>("QuerySkinData", "Skin", new BmobQuery().OrderBy("SkinNO"), "GETSKIN");
    }

    public override void QueryVersion()
    {
        // Limit(1) yields at most one row; with no OrderBy, the query does not fix which row that
        // is.
        Find<ServerVersionData>("QueryVersion", "Version", new BmobQuery().Limit(1), results =>
        {
            if (results.Count == 0)
            {
                Debug.LogError("获取版本失败：版本表为空");
                return;
            }
            Reply("GETVERSION", results[0]);
        });
    }

    public override void QuerySystemMessageData()
    {
        FindReply<SystemMessageData>("QuerySystemMessageData", "SystemMessage", Where("isShow", true), "GETSYSTEMMESSAGE");
    }

    #endregion

    #region 玩家

    public override void QueryPlayerByIdData()
    {
        FindReply<PlayerData>("QueryPlayerByIdData", "Player", Where("deviceId", DeviceId), "GETPLAYER");
    }

    public override void QueryPlayerByNameData(string name)
    {
        FindReply<PlayerData>("QueryPlayerByNameData", "Player", Where("playerName", name), "GETPLAYERBYNAME");
    }

    public override void InsertPlayerData(string name)
    {
        // A new player starts with 0 gold and skin "000".
        PlayerData player = new PlayerData { deviceId = DeviceId, playerName = name, gold = 0, currSkinNo = "000" };
        // Setting playerData before the reply means CREATEPLAYER listeners and any later
        // UpdatePlayer already see the new row with its objectId.
        Create("InsertPlayerData", "Player", player, "CREATEPLAYER", () => ServiceDataManager.playerData = player);
    }

    public override void UpdatePlayerGoldData(int gold)
    {
        // gold is a change: with 120 stored and gold = -20, 100 is saved and sent with
        // REFRESHGOLD.
        UpdatePlayer("UpdatePlayerGoldData", p => p.gold += gold, "REFRESHGOLD");
    }

    public override void UpdatePlayerCurrSkinData(string skinNo)
    {
        UpdatePlayer("UpdatePlayerCurrSkinData", p => p.currSkinNo = skinNo, null);
    }

    public override void UpdatePlayCountNameData(string nickName)
    {
        // Adds one to playCount, so 7 becomes 8; no reply is sent.
        UpdatePlayer("UpdatePlayCountNameData", p => p.playCount++, null);
    }

    public override void UpdatePlayerResultData(int gold, int killCount, int bestCount)
    {
        // All three values are added to the stored totals, so bestCount here is an increase, not a
        // new best: a stored 30 with bestCount 5 becomes 35.
        UpdatePlayer("UpdatePlayerResultData", p =>
        {
            p.gold += gold;
            p.killAllCount += killCount;
            p.bestCount += bestCount;
        }, "REFRESHGOLD");
    }

    public override void UpdatePlayerRemark(string remark)
    {
        UpdatePlayer("UpdatePlayerRemark", p => p.Remark = remark, null);
    }

    #endregion

    #region 皮肤

    public override void QueryPlayerSkinData()
    {
        FindReply<PlayerSkinData>("QueryPlayerSkinData", "PlayerSkin", Where("deviceId", DeviceId), "GETPLAYERSKIN");
    }

    public override void InsertPlayerSkinData(string skinNo)
    {
        // Every inserted skin row is marked isPay = true.
        PlayerSkinData skin = new PlayerSkinData { deviceId = DeviceId, skinNo = skinNo, isPay = true };
        Create("InsertPlayerSkinData", "PlayerSkin", skin, "BUYPLAYERSKINFINISH");
    }

    #endregion

    #region 排行

    public override void QueryPlayersByBestCountData()
    {
        // Returns the first RANK_PAGE (20) players, highest bestCount first.
        FindReply<PlayerData>("QueryPlayersByBestCountData", "Player", new BmobQuery().OrderByDescending("bestCount").Limit(RANK_PAGE), "GETRANK");
    }

    public override void QueryPlayerRankData(int bestCount)
    {
        // The rank is one more than the number of players with a strictly higher bestCount, so
        // ties share a rank: with scores 50, 40, 40 and bestCount 40, one row matches and the
        // reply data is the int 2.
        Find<PlayerData>("QueryPlayerRankData", "Player", new BmobQuery().WhereGreaterThan("bestCount", bestCount),
            results => Reply("GETPLAYERRANK", results.Count + 1));
    }

    #endregion

    #region 好友

    public override void QueryFriendsByIdData()
    {
        // Returns friend rows stored under this device's id.
        FindReply<FriendsData>("QueryFriendsByIdData", "Friends", Where("deviceId", DeviceId), "GETPLAYERFRIENDSBYID");
    }

    public override void InsertFriendsByIdData(string name)
    {
        FriendsData friend = new FriendsData { deviceId = DeviceId, friendName = name };
        Create("InsertFriendsByIdData", "Friends", friend, "ADDFRIENDS");
    }

    #endregion
}
