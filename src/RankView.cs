/*
 * Drives the leaderboard panel. Init finds the panel, its scroll content and the pinned player
 * row, loads the row prefab, and then slides the panel out. AddRankPrefab writes one row per
 * PlayerData, reusing row instances by index and creating new ones only when the list is longer
 * than before. Rows past the end of a shorter list keep their old values. SetPlayerRank fills the
 * pinned row from ServiceDataManager.playerData, and OpenView and CloseView slide the panel
 * vertically with DOTween.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class RankView : BaseView
{

    private GameObject _SelectRankView;
    private RectTransform _Content;

    //排行榜条目数据
    private GameObject itemTemp;
    List<RankItemView> _RankItemViewList;

    private RankItemView playerItemView;
    //初始化视图
    public override void Init()
    {
        base.Init();

        _SelectRankView = transform.Find("RankView").gameObject;
        _Content = transform.Find("RankView/Scroll View/Viewport/Content").GetComponent<RectTransform>();
        playerItemView= transform.Find("RankView/PlayerRankItem").GetComponent<RankItemView>();
        itemTemp = Resources.Load("UIPrefabs/RankItem") as GameObject;
        _RankItemViewList = new List<RankItemView>();
        CloseView();

    }

    public void AddRankPrefab(List<PlayerData> playerDataList)
    {
        // Content height grows by 55 per entry at a fixed width of 800, so 20 players give an
        // 800×1100 scroll area.
        _Content.sizeDelta = new Vector2(800, playerDataList.Count * 55);
        for (int i = 0; i < playerDataList.Count; i++)
        {
            // Win share as bestCount over playCount; a player with no games played shows 0.
            float  k = playerDataList[i].playCount == 0 ? 0 : (float) playerDataList[i].bestCount / playerDataList[i].playCount;
            // The share is turned into a percentage before rounding: 3 best out of 8 played gives
            // 0.375, which becomes 37.5.
            k = LiveWeaponCalc.Round(k * 100, 2);
            // Rows are only ever appended in index order, so a list length equal to i means no row
            // exists yet for this position.
            if (_RankItemViewList.Count == i)
            {
                GameObject obj = GameObject.Instantiate(itemTemp);
                // SetParent keeps the world transform, so scale and position are reset afterwards
                // to sit at the content's local origin.
                obj.transform.SetParent(_Content);
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.transform.localPosition = new Vector3(0, 0, 0);

                RankItemView _RankItemView= obj.GetComponent<RankItemView>();
                // The displayed rank is the index plus one, so the order of playerDataList decides
                // the ranks.
                _RankItemView.SetItemValue((i + 1).ToString(), playerDataList[i].playerName, playerDataList[i].bestCount.ToString(), playerDataList[i].killAllCount.ToString(), playerDataList[i].playCount.ToString(), k.ToString());
                _RankItemViewList.Add(_RankItemView);
            }
            else
            {
                _RankItemViewList[i].SetItemValue((i + 1).ToString(), playerDataList[i].playerName, playerDataList[i].bestCount.ToString(), playerDataList[i].killAllCount.ToString(), playerDataList[i].playCount.ToString(), k.ToString());
            }

        }

    }
    public void SetPlayerRank(int rank)
    {
        // This uses the same win-share formula as the list rows, but the rank comes from the
        // caller instead of a list position.
        float k = ServiceDataManager.playerData.playCount == 0 ? 0 : (float)ServiceDataManager.playerData.bestCount / ServiceDataManager.playerData.playCount;
        k = LiveWeaponCalc.Round(k * 100, 2);
        playerItemView.SetItemValue(rank.ToString(), ServiceDataManager.playerData.playerName, ServiceDataManager.playerData.bestCount.ToString(), ServiceDataManager.playerData.killAllCount.ToString(), ServiceDataManager.playerData.playCount.ToString(), k.ToString());
    }
    /// <summary>
    /// 打开界面
    /// </summary>
    internal void OpenView()
    {
        // Opening first moves the panel 800 units up, then slides it down to 0 over half a second.
        _SelectRankView.transform.localPosition = new Vector3(0, 800, 0);
        _SelectRankView.transform.DOLocalMoveY(0, 0.5f);
        _SelectRankView.SetActive(true);


    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    internal void CloseView()
    {
        // Closing only slides the panel back up and never deactivates it, so after the first open
        // it stays active off-screen.
        _SelectRankView.transform.DOLocalMoveY(800, 0.5f);
    }


}
