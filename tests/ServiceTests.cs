using System.Collections.Generic;
using System.Linq;
using cn.bmob.api;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class ServiceTests
{
    [Fact]
    public void TheServiceAnswersFromTheTablesAndKeepsThePlayerUpToDate()
    {
        GameObject go = new GameObject("ServiceManager");
        go.AddComponent<BmobUnity>();
        go.AddComponent<ServiceManager>();
        BaseService service = ServiceManager.GetInsctance().GetService();
        Dictionary<string, object> replies = new Dictionary<string, object>();
        foreach (string type in new[] { "GETRANK", "GETPLAYERRANK", "GETPLAYERBYNAME", "CREATEPLAYER", "GETPLAYER", "REFRESHGOLD", "GETPROPSVALUE", "ADDFRIENDS" })
        {
            service.MessageManager.AddListener(type, m => replies[m.type] = ((ServiceData)m.data).data);
        }
        SystemInfo.deviceUniqueIdentifier = "device-test";
        service.QueryPlayersByBestCountData();
        service.QueryPlayerRankData(2);
        service.QueryPlayerByNameData("Bob");
        service.QueryPropsValue();
        service.InsertPlayerData("Zed");
        service.InsertFriendsByIdData("Nobody");
        Host.Frame();
        service.MessageManager.UpdateMessage();
        Assert.Equal("Alice Bob Carol", string.Join(" ", ((List<PlayerData>)replies["GETRANK"]).Select(p => p.playerName)));
        Assert.Equal(2, replies["GETPLAYERRANK"]);
        Assert.Equal("device-bob", ((List<PlayerData>)replies["GETPLAYERBYNAME"]).Single().deviceId);
        Assert.Equal(15, ((List<PropsServerData>)replies["GETPROPSVALUE"]).Count);
        Assert.Equal("Zed", ServiceDataManager.playerData.playerName);
        Assert.False(replies.ContainsKey("ADDFRIENDS"));

        service.UpdatePlayerResultData(60, 2, 1);
        service.UpdatePlayerGoldData(-15);
        service.QueryPlayerByIdData();
        Host.Frame();
        service.MessageManager.UpdateMessage();
        PlayerData saved = ((List<PlayerData>)replies["GETPLAYER"]).Single();
        Assert.Equal(new[] { 45, 2, 1 }, new[] { saved.gold, saved.killAllCount, saved.bestCount });
        Assert.Equal(45, ServiceDataManager.playerData.gold);
    }
}
