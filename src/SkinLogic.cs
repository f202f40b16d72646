/*
 * Coordinates the skin shop between the view, app messages and the service layer. Choosing a skin
 * saves it as the current skin and shows it on the preview model. Buying checks gold against the
 * price, then records ownership and deducts the gold. A finished purchase triggers a new query of
 * owned skins, and that query's callback marks the owned entries as choosable. The open message
 * builds the entries once from the server skin list and toggles the view, querying owned skins on
 * every open.
 */
using System.Collections.Generic;
using UnityEngine;
using com.fennerel.Messages;
/// <summary>
/// 皮肤逻辑类
/// </summary>
public class SkinLogic : BaseLogic
{
    /// <summary>
    /// These values are message type strings shared with SkinItemView; the CHOOSE_SKIN value
    /// differs from its name, so senders and listeners must both use the constant.
    /// </summary>
    public const string CHOOSE_SKIN = "SELECT_SKINVIEW";
    public const string BUY_SKIN = "BUY_SKIN";
    private SkinView skinView;

    private List<SkinValue> skinValueList;

    /// <summary>
    /// viewIsOpen tracks the open/close toggle, isInitView makes the entries be built only once,
    /// and playerIsDown limits the fly animation to the first skin shown.
    /// </summary>
    bool viewIsOpen = false;
    bool isInitView = false;
    private bool playerIsDown = false;
    protected override void  OnStart()
    {
        base.OnStart();
        skinView = (SkinView)baseView;
        skinView.messageManager.AddListener(SkinLogic.CHOOSE_SKIN, OnChooseSkin);
        skinView.messageManager.AddListener(SkinLogic.BUY_SKIN, OnBuySkin);
        messageManager.AddListener("SET_SHINVIEW", OnOpenSkinView);
        messageManager.AddListener("OnDataLoadFinish", OnDataLoadFinish);
        // Service replies come through the service's own MessageManager, which is a separate one
        // from this logic's and from the view's.
        ServiceManager.GetInsctance().GetService().MessageManager.AddListener("GETPLAYERSKIN", GetPlayerSkinCallback);
        ServiceManager.GetInsctance().GetService().MessageManager.AddListener("BUYPLAYERSKINFINISH", BuyPlayerSkinFinishCallback);


        //如果系统已经加载则立即设置皮肤
        if (ServiceDataManager.isLoad == true)
        {
            // Otherwise the skin is applied when the "OnDataLoadFinish" message arrives.
            OnDataLoadFinish(null);
        }
    }

    private void GetPlayerSkinCallback(Message msg)
    {
        Debug.Log("获取玩家皮肤成功");
        ServiceData serviceData = (ServiceData)msg.data;
        List<PlayerSkinData> playerSkinDataList = (List<PlayerSkinData>)serviceData.data;
        for (int i = 0; i < playerSkinDataList.Count; i++)
        {
                skinView.SetItemCanChoose(playerSkinDataList[i].skinNo);
        }
        // "000" is marked choosable in every case; it is also the skin shown when there is no
        // player data.
        skinView.SetItemCanChoose("000");
    }
    private void BuyPlayerSkinFinishCallback(Message msg)
    {
        Debug.Log("获取玩家皮肤成功");
        // Querying again makes GetPlayerSkinCallback run, which switches the newly bought entry to
        // its choose state.
        ServiceManager.GetInsctance().GetService().QueryPlayerSkinData();
    }

    private void OnDataLoadFinish(Message msg)
    {
        if (ServiceDataManager.playerData == null)
        {
            SetSkinView("000");
        }
        else
        {
            SetSkinView(ServiceDataManager.playerData.currSkinNo);
        }
    }
    /// <summary>
    /// 选择皮肤事件
    /// </summary>
    /// <param name="msg"></param>
    private void OnChooseSkin(Message msg)
    {
        string skinNo = (string)msg.data;
        // The choice is saved through the service, and the preview changes at once without waiting
        // for any reply.
        ServiceManager.GetInsctance().GetService().UpdatePlayerCurrSkinData(skinNo);
        SetSkinView(skinNo);
    }
    /// <summary>
    /// 购买皮肤事件
    /// </summary>
    /// <param name="msg"></param>
    private void OnBuySkin(Message msg)
    {
        string skinNo = (string)msg.data;
        SkinData _SkinData = ServiceDataManager.FindSkinDataByNO(skinNo);
        // Equal gold is enough: with 80 gold and a price of 80, the skin is inserted and the gold
        // is updated by -80; with 50 gold, only the error shows, with 0.5f as its display
        // argument.
        if (ServiceDataManager.playerData.gold >= _SkinData.SkinPrice)
        {
            ServiceManager.GetInsctance().GetService().InsertPlayerSkinData(skinNo);
            ServiceManager.GetInsctance().GetService().UpdatePlayerGoldData(-_SkinData.SkinPrice);
        }
        else
        {
            LiveErrorMessageUI.GetInstance().ShowErrorMessage("金币不足！",0.5f);
             Debug.Log("钱不够了");
        }

    }

    /// <summary>
    /// 调用view类方法改变皮肤
    /// </summary>
    /// <param name="skinNo"></param>
    private void SetSkinView(string skinNo)
    {
        // The first call runs the fly-in animation; later calls only swap the texture and mesh.
        if (playerIsDown==false)
        {
            playerIsDown = true;
            skinView.PlayerFly();
        }
        SkinData _skinData = ServiceDataManager.FindSkinDataByNO(skinNo);
        // The texture and mesh are loaded by the names stored in the SkinData for this skin
        // number.
        Texture2D _texture = PlayerSkinManager.LoadTexutre(_skinData.SkinTexture);
        Mesh _Mesh = PlayerSkinManager.LoadMesh(_skinData.SkinBone);
        skinView.SetPlayerSkinShow(_texture, _Mesh);
    }
    /// <summary>
    /// 打开皮肤界面
    /// </summary>
    /// <param name="msg"></param>
    private void OnOpenSkinView(Message msg)
    {
        if(isInitView==false)
        {
            // This relies on ServiceDataManager.skinServerDataList being loaded by the time the
            // view is first opened.
            skinView.AddSkinPrefab(ServiceDataManager.skinServerDataList);
            isInitView = true;
        }
        // The same message both opens and closes the view, and every open asks the service for the
        // owned skins again.
        if (viewIsOpen==true)
        {
            viewIsOpen = false;
            skinView.CloseView();
        }
        else
        {
            viewIsOpen = true;
            skinView.OpenView();
             ServiceManager.GetInsctance().GetService().QueryPlayerSkinData();
        }
    }

}
