/*
 * Drives the in-room HUD: each frame it shows ping plus kill and survivor counts read from
 * LiveGameManager, and every four seconds it prints the queued kill messages and drops the oldest.
 * It also sets the joystick-attack buttons from a saved preference, fills score labels from PUN
 * player scores sorted highest first through PlayerScore, and leaves the room either normally or
 * for a quick rejoin, with fastJoin picking the scene OnLeftRoom loads.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class LiveSceneUI : MonoBehaviour {

    public Text[] scoreArray;
    public Text scoreOwner;
    public Text pingVlaue;
    public Text kill_LiveText;
    public Text killText;
    public Text tipMessageText;
    public List<PlayerScore> valueList;
    List<string> messageList;
    public GameObject OverUI;

    public GameObject joystickAttackOpenBtn;
    public GameObject joystickAttackCloseBtn;

    void Start() {
        valueList = new List<PlayerScore>();
        messageList = new List<string>();
        // SetLoops(-1) restarts the 15-second slide to local x -400 forever, scrolling the tip
        // text.
        tipMessageText.transform.DOLocalMoveX(-400, 15).SetLoops(-1);

        // A missing key reads as 0, so the open button shows until the preference is saved as 1.
        if (PlayerPrefs.GetInt("JoystickAttack") == 1) {
            joystickAttackOpenBtn.SetActive(false);
            joystickAttackCloseBtn.SetActive(true);
        } else {
            joystickAttackOpenBtn.SetActive(true);
            joystickAttackCloseBtn.SetActive(false);
        }
    }

    private float flashKillMessageTime;
    void Update() {
        pingVlaue.text = "Ping: " + PhotonNetwork.GetPing();
        kill_LiveText.text = "击杀：" + LiveGameManager.Instance.playerKillCount + " -- 存活：" + LiveGameManager.Instance.playerLiveCount;
        // The timer starts at 0, so the first refresh comes on the second frame, then about every
        // 4 seconds.
        if (flashKillMessageTime < 0) {
            ShowKillMessage();
            flashKillMessageTime = 4f;
        } else {
            flashKillMessageTime -= Time.deltaTime;
        }
    }
    void Test() {
        if (Input.GetKeyDown(KeyCode.T)) {
            if (messageList.Count >= 4) {
                messageList.RemoveAt(0);
            }
            messageList.Add(Random.value + "hhhhhh");
            for (int i = 0; i < messageList.Count; i++) {
                Debug.Log(messageList [i]);
            }
        }
    }
    void ShowKillMessage() {
        killText.text = string.Empty;
        for (int i = 0; i < LiveGameManager.Instance.killPlayerMessage.Count; i++) {
            killText.text += LiveGameManager.Instance.killPlayerMessage [i] + "\n";
        }
        // Each refresh removes one entry after showing all: with A, B, C queued the text shows all
        // three, then B and C, then C, then nothing.
        if (LiveGameManager.Instance.killPlayerMessage.Count > 0) {
            LiveGameManager.Instance.killPlayerMessage.RemoveAt(0);
        }

    }
    public virtual void OnLeftRoom() {
        Debug.Log("加载Launcher场景" + fastJoin);
        if (fastJoin == true) {
            SceneManager.LoadScene("LauncherFast");
        } else {
            SceneManager.LoadScene("Launcher");
        }
    }
    public void LeaveRoomButton() {
        LiveConfirmBoxUI.Instance.ShowConfirm("是否退出当前房间？", LeaveRoom);
    }
    public void LeaveRoom() {
   
        Debug.Log("离开当前房间");
        ScoreExtensions.SetScore(PhotonNetwork.player, 0);
        TeamExtensions.SetTeam(PhotonNetwork.player, PunTeams.Team.none);
        fastJoin = false;
        LiveGameManager.Instance.Leave();
        PhotonNetwork.LeaveRoom();
    }
    private bool fastJoin = false;
    public void FastJoinRandomRoom() {
        Debug.Log("离开当前房间");
        ScoreExtensions.SetScore(PhotonNetwork.player, 0);
        TeamExtensions.SetTeam(PhotonNetwork.player, PunTeams.Team.none);
        fastJoin = true;
        // LiveFastJoin joins from OnConnectedToMaster, which PUN sends only without autoJoinLobby.
        PhotonNetwork.autoJoinLobby = false;
        PhotonNetwork.LeaveRoom();
    }
    void Sort() {
        valueList.Clear();
        for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
            valueList.Add(new PlayerScore(PhotonNetwork.playerList [i].NickName, PhotonNetwork.playerList [i].GetScore()));
        }
        valueList.Sort();
        // Slots beyond the player count are hidden: with 3 players and 5 labels, labels 0-2 show
        // ranks 1-3 and labels 3-4 are turned off.
        for (int i = 0; i < scoreArray.Length; i++) {
            if (valueList.Count > i) {
                scoreArray [i].gameObject.SetActive(true);
                scoreArray [i].text = (i + 1) + ". " + valueList [i].name + " " + valueList [i].score.ToString();
            } else {
                scoreArray [i].gameObject.SetActive(false);
            }
        }
    }
}
public class PlayerScore : System.IComparable<PlayerScore> {
    public string name;
    public int score;
    public PlayerScore(string name,int score) {
        this.name = name;
        this.score = score;

    }
    public int CompareTo(PlayerScore p) {
        int result;
        // Returns -1 when this score is higher so List.Sort places larger scores first; ties
        // compare equal, and their relative order after the unstable sort is not fixed.
        if (score == p.score) {
            result = 0;
        } else {
            if (score > p.score) {
                result = -1;
            } else {
                result = 1;
            }
        }
        return result;


    }
}
