/*
 * Static cache of backend results, shared by all code. Its lists stay null until something assigns
 * them, and InsertPlayerData sets playerData once the new row is created.
 */
using System.Collections.Generic;
/// <summary>
/// 服务端数据缓存
/// </summary>
public class ServiceDataManager
{
    /// <summary>
    /// Passed to ServiceFactory.GetService, which knows only "Bmob".
    /// </summary>
    public static string serviceName = "Bmob";
    /// <summary>
    /// 首次加载是否完成
    /// </summary>
    public static bool isLoad = false;
    public static int loadCount = 0;
    /// <summary>
    /// 首次加载的回复数：道具、参数、皮肤、玩家
    /// </summary>
    public static int loadCountMax = 4;

    public static Dictionary<string, float> parameterDic = new Dictionary<string, float>();
    public static List<PropsServerData> propsServerDataList;
    public static List<SkinData> skinServerDataList;
    public static List<SystemMessageData> systemMessageDataList;
    /// <summary>
    /// 本设备的玩家，没有角色时为 null
    /// </summary>
    public static PlayerData playerData;
    public static ServerVersionData serverVersion;

    public static SkinData FindSkinDataByNO(string skinNo)
    {
        // Throws while skinServerDataList is still null, and gives null when no skin matches.
        return skinServerDataList.Find(s => s.SkinNO == skinNo);
    }

    public static SystemMessageData FindSystemMessageByType(string type)
    {
        return systemMessageDataList.Find(m => m.messageType == type);
    }
}
