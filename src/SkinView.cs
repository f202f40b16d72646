/*
 * Implements the skin selection screen: a sliding list of SkinItemView entries beside a 3D preview
 * character standing on a ground object. Init finds these objects, loads the entry prefab and
 * starts closed. AddSkinPrefab creates one entry per server skin and gives each the view's
 * messageManager, so entry clicks reach SkinLogic's listeners. SetPlayerSkinShow applies a texture
 * and mesh to the preview, SetItemCanChoose flips an entry to its choose state, and Update spins
 * the preview with a one-finger drag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.fennerel.Messages;
using DG.Tweening;
public class SkinView : BaseView {

    private GameObject _SelectSkinView;
    private GameObject _Player;
    private GameObject _PlayerGround;
    private RectTransform _Content;

    private  SkinnedMeshRenderer _SkinMR   ;

    //皮肤条目数据
    private GameObject itemTemp;
    List<SkinItemView> _SkinItemViewList;

    private Touch oldTouch1;
    //初始化视图
    public override void Init()
    {
        base.Init();

        _SelectSkinView=transform.Find("SelectSkinView").gameObject;
        _Player = transform.Find("SelectPalyer").gameObject;
        _PlayerGround= transform.Find("PlayerGround").gameObject;
        _Content = transform.Find("SelectSkinView/Scroll View/Viewport/Content").GetComponent<RectTransform>();
        // All skin changes go to the first SkinnedMeshRenderer found under the preview object.
        _SkinMR = _Player.GetComponentInChildren<SkinnedMeshRenderer>();

        itemTemp = Resources.Load("UIPrefabs/SKinItem") as GameObject;
        _SkinItemViewList = new List<SkinItemView>();
        CloseView();

    }
  /// <summary>
  /// 增加皮肤预制
  /// </summary>
  /// <param name="skinDataList"></param>
    public void AddSkinPrefab(List<SkinData> skinDataList) {
        // Each entry takes 270 units of width at a fixed height of 360, so six skins give a
        // 1620-wide row.
        _Content.sizeDelta = new Vector2(skinDataList.Count*270,360);
        for (int i = 0; i < skinDataList.Count; i++)
        {
            // Unlike RankView, entries are never reused here, so each call adds a full new set;
            // SkinLogic calls this only once.
            GameObject obj = GameObject.Instantiate(itemTemp);
            obj.transform.SetParent(_Content);
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.localPosition = new Vector3(0, 0, 0);

            SkinItemView _SkinItemView = obj.GetComponent<SkinItemView>();
            _SkinItemView._SkinNo = skinDataList[i].SkinNO;
            _SkinItemView._SkinPrice = skinDataList[i].SkinPrice;
            _SkinItemView._SkinImagePath = skinDataList[i].SkinImage;
            // Sharing this manager is what routes the entries' BUY_SKIN and CHOOSE_SKIN messages
            // to the listeners SkinLogic adds on skinView.messageManager.
            _SkinItemView.messageManager = messageManager;
            _SkinItemViewList.Add(_SkinItemView);
        }
      
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    internal void OpenView()
    {
        // Opening moves the preview and ground left to x -364 while the list slides in from x 1100
        // to 240, all over 0.5 s; CloseView reverses this but leaves the list active.
        _Player.transform.DOLocalMoveX(-364, 0.5f);
        _PlayerGround.transform.DOLocalMoveX(-364, 0.5f);


        _SelectSkinView.transform.localPosition = new Vector3(1100, 0, -80);
        _SelectSkinView.transform.DOLocalMoveX(240, 0.5f);
        _SelectSkinView.SetActive(true);
      

    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    internal void CloseView()
    {
        _Player.transform.DOLocalMoveX(0, 0.5f);
        _PlayerGround.transform.DOLocalMoveX(0, 0.5f);
        _SelectSkinView.transform.DOLocalMoveX(1100, 0.5f);

        

    }


    /// <summary>
    /// 设置玩家皮肤
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="mesh"></param>
    internal void SetPlayerSkinShow(Texture2D texture,Mesh mesh)
    {
        PlayerSkinManager.SetPlayerSkin(_SkinMR, texture, mesh);
    }
    /// <summary>
    /// 设置控件可被选择
    /// </summary>
    /// <param name="skinNO"></param>
    public void SetItemCanChoose(string skinNO)
    {
        // This finds the first entry whose skin number matches exactly.
        SkinItemView _SkinItemView = _SkinItemViewList.Find((find) =>
        {
            return skinNO == find._SkinNo;
        }
         );
        _SkinItemView.SetCanChoose();
    }
   
    /// <summary>
    /// 玩家飞上去
    /// </summary>
    internal void PlayerFly()
    {
        // The ground drops over 1 s, and the character starts its 1.5 s move after a 1 s delay, so
        // the animation ends 2.5 s after the call.
        _PlayerGround.transform.DOLocalMoveY(-233, 1).SetEase(Ease.InOutBack);
        _Player.transform.DOLocalMoveY(-224, 1.5f).SetDelay(1f).SetEase(Ease.InOutFlash);

    }
    public override void Update()
    {
        base.Update();
        // Only a single touch rotates the preview; with two or more touches nothing happens.
        if (Input.touchCount <= 0)
        {
            return;
        }
        else
        {
            //旋转
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);
                Vector2 delPos = touch.deltaPosition;

                // The horizontal drag delta is used directly as degrees around the world vertical
                // axis, so a 10-pixel drag turns the model by 10 degrees.
                _Player.transform.Rotate(Vector3.down * delPos.x, Space.World);
            }
        }
    }
}
