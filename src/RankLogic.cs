/*
 * Toggles the rank panel on each SET_RANKVIEW message, which LauncherLogic rebroadcasts from the
 * view's rank button. Opening the panel sends two service queries, and their replies come back
 * through GETRANK and GETPLAYERRANK and go to RankView.
 */
using System.Collections.Generic;
using UnityEngine;
using com.fennerel.Messages;

/// <summary>
/// 排行逻辑
/// </summary>
public class RankLogic : BaseLogic
{
    private RankView rankView;
    private bool viewIsOpen;//界面是否打开

    protected override void OnStart()
    {
        base.OnStart();
        rankView = (RankView)baseView;

        messageManager.AddListener("SET_RANKVIEW", OnOpenRankView);

        ServiceManager.GetInsctance().GetService().MessageManager.AddListener("GETRANK", GetRankCallback);
        ServiceManager.GetInsctance().GetService().MessageManager.AddListener("GETPLAYERRANK", GetPlayerRankCallback);
    }

    private void GetPlayerRankCallback(Message msg)
    {
        ServiceData serviceData = (ServiceData)msg.data;
        // The reply data is the player's rank as an int.
        int value = (int)serviceData.data;
        rankView.SetPlayerRank(value);
    }

    private void GetRankCallback(Message msg)
    {
        ServiceData serviceData = (ServiceData)msg.data;
        List<PlayerData> playerData = (List<PlayerData>)serviceData.data;
        rankView.AddRankPrefab(playerData);
    }

    private void OnOpenRankView(Message msg)
    {
        // Each message flips viewIsOpen. The queries are sent only when the panel is opening.
        if (viewIsOpen)
        {
            viewIsOpen = false;
            rankView.CloseView();
        }
        else
        {
            ServiceManager.GetInsctance().GetService().QueryPlayersByBestCountData();
            // Uses the cached player's bestCount, so playerData must already be loaded.
            ServiceManager.GetInsctance().GetService().QueryPlayerRankData(ServiceDataManager.playerData.bestCount);
            viewIsOpen = true;
            rankView.OpenView();
        }
    }
}
