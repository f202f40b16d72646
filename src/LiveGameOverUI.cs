/*
 * Fills and shows the end-of-match panel. OpenOverView writes the title, player name, ranking,
 * kill count and reward into child Text fields and activates the object, and CloseOverView
 * deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 脚本说明：游戏结束界面信息管理
/// </summary>
public class LiveGameOverUI : MonoBehaviour
{

    private Text _playerName;

    private Text _title;

    private Text _ranking;

    private Text _killCount;

    private Text _gold;

    private bool isInit;

    // Use this for initialization
    void Start()
    {
    }

    private void Init()
    {
        // Lookups happen on the first open rather than in Start, so they work even when the object
        // begins inactive and Start has not yet run.
        if (!isInit)
        {
            isInit = true;
            _playerName = transform.Find("PlayerName").GetComponent<Text>();
            _title = transform.Find("Title").GetComponent<Text>();
            _ranking = transform.Find("Ranking").GetComponent<Text>();
            _killCount = transform.Find("KillCount").GetComponent<Text>();
            _gold = transform.Find("Gold").GetComponent<Text>();
        }

    }

    public void OpenOverView(string titleValue, string playerName, int rankingValue, int killCountValue, int goldValue)
    {
        Init();
            
        _playerName.text = playerName;
        _title.text = titleValue;
        _ranking.text = "排名：" + rankingValue;
        _killCount.text = "击杀：" + killCountValue;
        _gold.text ="奖励     ："+ goldValue;

        gameObject.SetActive(true);
    }

    public void CloseOverView()
    {
        gameObject.SetActive(false);
    }
}
