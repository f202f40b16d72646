/*
 * Builds the launcher UI. Init finds child objects by path and wires clicks and the server
 * dropdown to messages on the view's messageManager, which LauncherLogic listens to. LauncherLogic
 * calls back into the public setters to toggle the matching button, show gold, name, version and
 * notices, and hide the loading mask. Each Update dispatches "Update" so the logic gets a
 * per-frame tick without its own loop.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using com.fennerel.Messages;

public class LauncherView : BaseView
{
    private GameObject MatchingBtn;
    private GameObject SkinBtn;
    private GameObject RankBtn;
    private GameObject FriendBtn;
    private GameObject SettingBtn;
    private GameObject ExitBtn;
    private GameObject GoldBtn;
    private Text _GoldText;
    private Dropdown _DropdownServer;
    private Text versionText;
    private GameObject _LoadMask;
    private Image[] _LodaDot;

    private GameObject InputName;
    private InputField InputFieldName;
    private GameObject InputNameBtn;
    private Text playerNameText;
    private Text systemMessageText;

    public override void Init()
    {
        base.Init();
        // These paths must match the prefab hierarchy. A missing child makes Find return null, and
        // the next member access throws.
        MatchingBtn = transform.Find("Btns/MatchingBtn").gameObject;
        SkinBtn = transform.Find("Btns/SkinBtn").gameObject;
        RankBtn = transform.Find("Btns/RankBtn").gameObject;
        FriendBtn = transform.Find("Btns/FriendBtn").gameObject;
        ExitBtn = transform.Find("Btns/ExitBtn").gameObject;
        GoldBtn = transform.Find("Btns/Gold").gameObject;
        _GoldText = transform.Find("Btns/Gold/GoldText").GetComponent<Text>();
        versionText = transform.Find("Btns/Version").GetComponent<Text>();
        _LoadMask = transform.Find("LoadMask").gameObject;
        _LodaDot = transform.Find("LoadMask/Dots").GetComponentsInChildren<Image>();

        _DropdownServer = transform.Find("Btns/DropdownServer").GetComponent<Dropdown>();

        InputName = transform.Find("Btns/InputName").gameObject;
        InputFieldName = transform.Find("Btns/InputName/InputField").GetComponent<InputField>();
        InputNameBtn = transform.Find("Btns/InputName/EnterName").gameObject;
        playerNameText = transform.Find("Btns/PlayerName").GetComponent<Text>();
        systemMessageText = transform.Find("SystemMessageBackground/SystemMessage").GetComponent<Text>();

        EventTriggerListener.Get(MatchingBtn).onClick += MatchingEvent;
        EventTriggerListener.Get(SkinBtn).onClick += SkinEvent;
        EventTriggerListener.Get(RankBtn).onClick += RankEvent;
        EventTriggerListener.Get(FriendBtn).onClick += FriendEvent;
        EventTriggerListener.Get(ExitBtn).onClick += ExitEvent;
        EventTriggerListener.Get(GoldBtn).onClick += GetGoldEvent;
        EventTriggerListener.Get(InputNameBtn).onClick += InputNameEnterEvent;

        _DropdownServer.onValueChanged.AddListener(_DropdownServerOnValueChanged);

        // Each loading dot scales to 0.3 and fades out over 0.35 seconds, yoyo-looping forever.
        // The start is staggered 0.1 seconds per dot, so dot 2 starts at 0.2 seconds.
        for (int i = 0; i < _LodaDot.Length; i++)
        {
            _LodaDot[i].transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.35f).SetDelay(i * 0.1f).SetLoops(-1, LoopType.Yoyo);
            _LodaDot[i].DOFade(0f, 0.35f).SetDelay(i * 0.1f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    private void _DropdownServerOnValueChanged(int index)
    {
        // Pooled message carrying the new dropdown index to OnServerChanged.
        Message message = Message_Pool.GetMessage();
        message.data = index;
        message.senter = this.gameObject;
        message.type = LauncherLogic.SERVER_CHANGED;
        messageManager.Dispatcher(message);
    }

    private void MatchingEvent(GameObject go)
    {
        Message message = Message_Pool.GetMessage();
        // OnMatching ignores this payload; only the type matters.
        message.data = "传递的数据";
        message.senter = this.gameObject;
        message.type = LauncherLogic.MATCHING;
        messageManager.Dispatcher(message);
    }

    private void SkinEvent(GameObject go)
    {
        messageManager.Dispatcher("SET_SHINVIEW");
    }

    private void RankEvent(GameObject go)
    {
        messageManager.Dispatcher("SET_RANKVIEW");
    }

    private void FriendEvent(GameObject go)
    {
        messageManager.Dispatcher("OPEN_FRIENDVIEW");
    }

    private void ExitEvent(GameObject go)
    {
        LiveConfirmBoxUI.Instance.ShowConfirm("是否真的退出游戏？", QuitGame);
    }

    private void QuitGame()
    {
        Application.Quit();
    }


    private void GetGoldEvent(GameObject go)
    {
        // The literal matches LauncherLogic.SERVER_GETGOLD.
        messageManager.Dispatcher("SERVER_GETGOLD");
    }

    private void InputNameEnterEvent(GameObject go)
    {
        Message message = Message_Pool.GetMessage();
        message.data = InputFieldName.text;
        message.senter = this.gameObject;
        message.type = LauncherLogic.INPUTNAME;
        messageManager.Dispatcher(message);
    }

    private void SettingEvent(GameObject go)
    {

    }

    public void SetDropdwonValue(int index)
    {
        _DropdownServer.value = index;
    }

    /// <summary>
    /// 禁用匹配战斗按钮
    /// </summary>
    public void DisableMatchingBtn()
    {
        // Both the click handler and the Button component are switched off, so repeated taps do
        // nothing while a request is pending.
        EventTriggerListener.Get(MatchingBtn).onClick -= MatchingEvent;
        MatchingBtn.GetComponent<Button>().enabled = false;
    }

    /// <summary>
    /// 开启匹配战斗按钮
    /// </summary>
    public void EnableMatchingBtn()
    {
        MatchingBtn.GetComponent<Button>().enabled = true;
        // Removing before adding leaves exactly one subscription, even if this is called twice in
        // a row.
        EventTriggerListener.Get(MatchingBtn).onClick -= MatchingEvent;
        EventTriggerListener.Get(MatchingBtn).onClick += MatchingEvent;
    }

    /// <summary>
    /// 设置匹配按钮文本
    /// </summary>
    /// <param name="str"></param>
    public void SetMatchingBtnText(string str)
    {
        MatchingBtn.GetComponentInChildren<Text>().text = str;
    }

    /// <summary>
    /// 隐藏遮罩
    /// </summary>
    public void HideLoadMask()
    {
        _LoadMask.SetActive(false);
    }

    public void SetInputName(bool active)
    {
        InputName.SetActive(active);
    }

    public void SetShowInputName(string playerName)
    {
        playerNameText.text = playerName;
        // Also sets the Photon player name, so the room sees the same name.
        PhotonNetwork.playerName = playerName;
    }

    public void ShowGoldValue(int gold)
    {
        _GoldText.text = "：" + gold.ToString();
    }

    public void ShowVersion(string versionStr)
    {
        versionText.text = versionStr;
    }

    public void ShowSystemMessage(string value)
    {
        systemMessageText.text = "公告\n" + value;
    }

    public override void Update()
    {
        base.Update();
        // The base update runs first, then the tick that drives LauncherLogic.UpdateLogic.
        messageManager.Dispatcher("Update");
    }
}
