/*
 * Abstract backend contract, grouped into startup loading, player, skin, ranking and friend calls.
 * No call returns a value: a subclass answers later through MessageManager, and listeners receive
 * those answers only when its UpdateMessage runs, as BaseContent.UpdateMessage does. Init creates
 * that manager, so it must run before any call or AddListener.
 */
using com.fennerel.Messages;
/// <summary>
/// 后端服务基类：每个调用的回复以 ServiceData 发到 MessageManager 上
/// </summary>
public abstract class BaseService
{
    public MessageManager MessageManager { get; private set; }

    public virtual void Init()
    {
        MessageManager = new MessageManager();
    }

    //启动加载
    public abstract void QueryPropsValue();
    public abstract void QueryParameterValue();
    public abstract void QuerySkinData();
    public abstract void QueryVersion();
    public abstract void QuerySystemMessageData();

    //玩家
    public abstract void QueryPlayerByIdData();
    public abstract void QueryPlayerByNameData(string name);
    public abstract void InsertPlayerData(string name);
    /// <summary>
    /// BmobService adds gold to the stored amount rather than assigning it, so pass a change such
    /// as 50 or -100.
    /// </summary>
    public abstract void UpdatePlayerGoldData(int gold);
    public abstract void UpdatePlayerCurrSkinData(string skinNo);
    public abstract void UpdatePlayCountNameData(string nickName);
    public abstract void UpdatePlayerResultData(int gold, int killCount, int bestCount);
    public abstract void UpdatePlayerRemark(string remark);

    //皮肤
    public abstract void QueryPlayerSkinData();
    public abstract void InsertPlayerSkinData(string skinNo);

    //排行
    public abstract void QueryPlayersByBestCountData();
    public abstract void QueryPlayerRankData(int bestCount);

    //好友
    public abstract void QueryFriendsByIdData();
    public abstract void InsertFriendsByIdData(string name);
}
