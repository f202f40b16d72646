/*
 * Fills one leaderboard row. SetItemValue looks up six named Text children and writes the given
 * strings into them, adding a percent sign to the win rate.
 */
using UnityEngine;
using UnityEngine.UI;
using com.fennerel.Messages;

/// <summary>
/// 排行项_视图
/// </summary>
public class RankItemView : MonoBehaviour
{
    public MessageManager messageManager;

    private Text rankText;//名次
    private Text nameText;//玩家昵称
    private Text bestCountText;//最佳存活
    private Text killCountText;//总击杀
    private Text playCountText;//游戏场次
    private Text bestProportionText;//胜率

    private void Start()
    {

    }

    private void Init()
    {
        rankText = transform.Find("RankText").GetComponent<Text>();
        nameText = transform.Find("NameText").GetComponent<Text>();
        bestCountText = transform.Find("BestCountText").GetComponent<Text>();
        killCountText = transform.Find("KillCountText").GetComponent<Text>();
        playCountText = transform.Find("PlayCount").GetComponent<Text>();
        bestProportionText = transform.Find("BestProportion").GetComponent<Text>();
    }

    /// <summary>
    /// 设置排行项的数据
    /// </summary>
    public void SetItemValue(string rank,string name, string bestCount, string killCount,string playCount,string bestProportion)
    {
        // Init runs on every call, so the row works even before Start, at the cost of repeating
        // the lookups each time.
        Init();
        rankText.text = rank;
        nameText.text = name;
        bestCountText.text = bestCount;
        killCountText.text = killCount;
        playCountText.text = playCount;
        // For example, "45" is shown as "45%".
        bestProportionText.text = bestProportion+"%";
    }
}
