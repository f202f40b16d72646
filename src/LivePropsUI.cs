/*
 * Drives the in-match item HUD. It covers a quick-select bar of six consumable slots and two
 * weapon slots, an inventory panel that mirrors both sets, buff and use-progress fills, and a
 * bullet counter. Start caches every child and binds click handlers. Clicks and the inventory's
 * Use and Drop buttons forward ids to the LivePropsManager in lpm. AddProp, SubtractProp,
 * AddWeapon and SubtractWeapon keep the bar and the panel in step by writing the same id and count
 * into matching slots. The selected inventory entry is held in choosePropId or chooseWeaponId, and
 * at most one of them is non-empty.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LivePropsUI : MonoBehaviour
{

    public LivePropsManager lpm;

    /// <summary>
    /// Set in Awake so LivePropIconView slots can reach this object from their toggle handlers.
    /// </summary>
    public static LivePropsUI Instance;

    /// <summary>
    /// 快速选择面板上的道具图标
    /// </summary>
    LivePropIconView[] propArray;

    /// <summary>
    /// 包裹上的道具图标
    /// </summary>
    LivePropIconView[] propArrayPackege;

    /// <summary>
    /// 快速选择面板上通缉犯的武器图标
    /// </summary>
    LivePropIconView[] weaponPropArray;

    /// <summary>
    /// 包裹面板上的通缉犯的武器图标
    /// </summary>
    LivePropIconView[] weaponPropArrayPackge;

    /// <summary>
    /// 当前显示子弹数量
    /// </summary>
    Text bullteCountText;

    /// <summary>
    /// 长按显示时间进度界面
    /// </summary>
    Slider useSlider;

    /// <summary>
    /// 长按显示时间进度界面
    /// </summary>
    GameObject useImageGameObj;

    /// <summary>
    /// 长按显示时间进度界面
    /// </summary>
    Image useImage;

    /// <summary>
    /// 快速选择的左移动按钮
    /// </summary>
    GameObject leftBtn;
    /// <summary>
    /// 快速选择的右移动按钮
    /// </summary>
    GameObject rightBtn;
    /// <summary>
    /// 主要用于移动快速选择面板上的物品图标
    /// </summary>
    int quickIndex;

    /// <summary>
    /// 闪光时移动速度增加
    /// </summary>
    Image lightBuffImage;
    /// <summary>
    /// 闪光时防御力增强
    /// </summary>
    Image defBuffImage;

    /// <summary>
    /// 当前选择的武器
    /// </summary>
    Image chooseWeaponImage;

    /// <summary>
    /// 打开包裹
    /// </summary>
    private GameObject packgeBtn;

    /// <summary>
    /// Root of the inventory panel, shown and hidden by the package button; the eight inventory
    /// slots and the name, remark, Use and Drop controls are found under it.
    /// </summary>
    private GameObject packge;

    private Text chooseItemName;
    private Text chooseItemRemark;
    /// <summary>
    /// 包裹中当前选择的物品的ID
    /// </summary>
    private string choosePropId = string.Empty;
    /// <summary>
    /// Selected weapon id in the inventory; GetPropDetail and GetWeaponDetail each clear the other
    /// id, so the two are never both set.
    /// </summary>
    private string chooseWeaponId = string.Empty;

    private GameObject dropBtn;
    private GameObject useBtn;

    private Toggle fireToggle;

    private void Awake()
    {
        Instance = this;

    }

    // Use this for initialization
    void Start()
    {
        // The array sizes match the fixed child paths below: six consumable slots on the quick
        // bar, six in the inventory, and two weapon slots in each view.
        propArray = new LivePropIconView[6];
        propArrayPackege = new LivePropIconView[6];
        weaponPropArray = new LivePropIconView[2];
        weaponPropArrayPackge = new LivePropIconView[2];
        leftBtn = transform.FindChild("Tool/LeftBtn").gameObject;
        rightBtn = transform.FindChild("Tool/RightBtn").gameObject;

        propArray[0] = transform.FindChild("Tool/ListTool/Food").GetComponent<LivePropIconView>();
        propArray[1] = transform.FindChild("Tool/ListTool/Medicine").GetComponent<LivePropIconView>();
        propArray[2] = transform.FindChild("Tool/ListTool/Weapons").GetComponent<LivePropIconView>();
        propArray[3] = transform.FindChild("Tool/ListTool/Weapons1").GetComponent<LivePropIconView>();
        propArray[4] = transform.FindChild("Tool/ListTool/Weapons2").GetComponent<LivePropIconView>();
        propArray[5] = transform.FindChild("Tool/ListTool/Weapons3").GetComponent<LivePropIconView>();
        propArrayPackege[0] = transform.FindChild("Packge/PropItem (0)").GetComponent<LivePropIconView>();
        propArrayPackege[1] = transform.FindChild("Packge/PropItem (1)").GetComponent<LivePropIconView>();
        propArrayPackege[2] = transform.FindChild("Packge/PropItem (2)").GetComponent<LivePropIconView>();
        propArrayPackege[3] = transform.FindChild("Packge/PropItem (3)").GetComponent<LivePropIconView>();
        propArrayPackege[4] = transform.FindChild("Packge/PropItem (4)").GetComponent<LivePropIconView>();
        propArrayPackege[5] = transform.FindChild("Packge/PropItem (5)").GetComponent<LivePropIconView>();
        weaponPropArray[0] = transform.FindChild("Weapons/ListTool/Weapon1").GetComponent<LivePropIconView>();
        weaponPropArray[1] = transform.FindChild("Weapons/ListTool/Weapon2").GetComponent<LivePropIconView>();
        // Inventory items 6 and 7 are the weapon slots, and items 0 to 5 hold consumables.
        weaponPropArrayPackge[0] = transform.FindChild("Packge/PropItem (6)").GetComponent<LivePropIconView>();
        weaponPropArrayPackge[1] = transform.FindChild("Packge/PropItem (7)").GetComponent<LivePropIconView>();
        bullteCountText = transform.Find("BullteCountText").GetComponent<Text>();
        useImageGameObj = transform.Find("UseImageObj").gameObject;
        useImage = useImageGameObj.transform.Find("UseImage").GetComponent<Image>();
        lightBuffImage = transform.Find("LightBuff").GetComponent<Image>();
        defBuffImage = transform.Find("DefBuff").GetComponent<Image>();
        chooseWeaponImage = transform.Find("ChooseWeapon").GetComponent<Image>();
        fireToggle = transform.Find("Fire").GetComponent<Toggle>();
        packgeBtn = transform.Find("PackgeBtn").gameObject;
        packge = transform.Find("Packge").gameObject;
        chooseItemName = transform.Find("Packge/Name").GetComponent<Text>();
        chooseItemRemark = transform.Find("Packge/Remark").GetComponent<Text>();
        dropBtn = transform.Find("Packge/Drop").gameObject;
        useBtn = transform.Find("Packge/Use").gameObject;
        //绑定事件
        EventTriggerListener.Get(propArray[0].gameObject).onClick = OnPropClick;
        EventTriggerListener.Get(propArray[1].gameObject).onClick = OnPropClick;
        EventTriggerListener.Get(propArray[2].gameObject).onClick = OnPropClick;
        EventTriggerListener.Get(propArray[3].gameObject).onClick = OnPropClick;
        EventTriggerListener.Get(propArray[4].gameObject).onClick = OnPropClick;
        EventTriggerListener.Get(propArray[5].gameObject).onClick = OnPropClick;
        EventTriggerListener.Get(weaponPropArray[0].gameObject).onClick = OnWeaponClick;
        EventTriggerListener.Get(weaponPropArray[1].gameObject).onClick = OnWeaponClick;

        EventTriggerListener.Get(packgeBtn).onClick = OnPackgeBtnClick;

        EventTriggerListener.Get(dropBtn).onClick = DropBtn;
        EventTriggerListener.Get(useBtn).onClick = UseBtn;


        EventTriggerListener.Get(leftBtn).onClick = OnLeftBtn;
        EventTriggerListener.Get(rightBtn).onClick = OnRightBtn;

        fireToggle.onValueChanged.AddListener(ChangeFire);

        // Shows the first pair of quick-bar slots, indices 0 and 1, because quickIndex starts at
        // 0.
        ChangeQuikeIndex();
    }

    private void ChangeFire(bool isOn)
    {
        lpm.SetAutoAttack(isOn);
    }

    /// <summary>
    /// 左移动按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnLeftBtn(GameObject go)
    {
        if (quickIndex > 0)
        {
            quickIndex--;
            ChangeQuikeIndex();
        }
    }

    /// <summary>
    /// 右按钮移动
    /// </summary>
    /// <param name="go"></param>
    private void OnRightBtn(GameObject go)
    {
        // The bar shows two adjacent slots, so the highest start index is Length - 2. With six
        // slots quickIndex runs from 0 to 4, and index 4 shows slots 4 and 5.
        if (quickIndex < propArray.Length - 2)
        {
            quickIndex++;
            ChangeQuikeIndex();
        }
    }

    /// <summary>
    /// 变换队标位置
    /// </summary>
    private void ChangeQuikeIndex()
    {
        // Hides all six slots, then reveals the two starting at quickIndex; quickIndex must stay
        // at most Length - 2 for the second lookup to stay in range.
        for (int i = 0; i < propArray.Length; i++)
        {
            propArray[i].gameObject.SetActive(false);
        }

        propArray[quickIndex].gameObject.SetActive(true);
        propArray[quickIndex + 1].gameObject.SetActive(true);

    }

    /// <summary>
    /// 消耗品点击事件
    /// </summary>
    /// <param name="go"></param>
    private void OnPropClick(GameObject go)
    {
        // An empty propId means the slot is empty, so clicking it does nothing.
        string id = go.GetComponent<LivePropIconView>().propId;
        if (id != string.Empty)
        {
            lpm.StartUse(id);
        }
    }

    /// <summary>
    /// 消耗品长点击事件
    /// </summary>
    /// <param name="go"></param>
    private void OnPropLongClick(GameObject go)
    {
        string id = go.GetComponent<LivePropIconView>().propId;
        GetPropDetail(id);
    }

    /// <summary>
    /// Also called from LivePropIconView when an inventory toggle turns on. Selecting a consumable
    /// clears the weapon selection so Use and Drop act on this entry. An empty id clears the text
    /// and leaves nothing selected.
    /// </summary>
    public void GetPropDetail(string id)
    {
        choosePropId = id;
        chooseWeaponId = string.Empty;
        if (id != string.Empty)
        {
            PropProperties pp = lpm.GetPropDetail(id);
            chooseItemName.text = pp.PropName;
            chooseItemRemark.text = pp.PropRemark;

        }
        else
        {
            chooseItemName.text = string.Empty;
            chooseItemRemark.text = string.Empty;
        }
    }

    /// <summary>
    /// 武器点击事件
    /// </summary>
    /// <param name="go"></param>
    private void OnWeaponClick(GameObject go)
    {
        string id = go.GetComponent<LivePropIconView>().propId;
        if (id != string.Empty)
        {
            lpm.UseWeaponControl(id);
        }
    }

    /// <summary>
    /// 武器长按事件
    /// </summary>
    /// <param name="go"></param>
    private void OnWeaponLongClick(GameObject go)
    {
        string id = go.GetComponent<LivePropIconView>().propId;
        GetWeaponDetail(id);

    }

    /// <summary>
    /// Mirror of GetPropDetail for weapons: it clears choosePropId and reads the name and remark
    /// from the manager's weapon object.
    /// </summary>
    public void GetWeaponDetail(string id)
    {
        choosePropId = string.Empty;
        chooseWeaponId = id;
        if (id != string.Empty)
        {
            LiveWeaponBase wp = lpm.GetWeaponDetail(id);

            chooseItemName.text = wp.weaponName;
            chooseItemRemark.text = wp.weaponRemark;
        }
        else
        {
            chooseItemName.text = string.Empty;
            chooseItemRemark.text = string.Empty;
        }
    }

    /// <summary>
    /// choosePropId is left as it is here, and SubtractProp clears it only when a count of zero
    /// arrives. The weapon id, by contrast, is cleared at once.
    /// </summary>
    private void DropBtn(GameObject go)
    {
        if (choosePropId != string.Empty)
        {
            lpm.DropPropsControl(choosePropId);
        }
        else if (chooseWeaponId != string.Empty)
        {
            lpm.DropWeaponControl(chooseWeaponId);
            chooseWeaponId = string.Empty;
        }
        else
        {
            LiveErrorMessageUI.GetInstance().ShowErrorMessage("请先选中物品！");
        }
    }

    private void UseBtn(GameObject go)
    {
        if (choosePropId != string.Empty)
        {
            lpm.StartUse(choosePropId);
        }
        else if (chooseWeaponId != string.Empty)
        {
            lpm.UseWeaponControl(chooseWeaponId);
        }
        else
        {
            LiveErrorMessageUI.GetInstance().ShowErrorMessage("请先选中物品！");
        }
    }

    private void OnPackgeBtnClick(GameObject go)
    {
        if (packge.activeInHierarchy)
        {
            packge.SetActive(false);
        }
        else
        {
            packge.SetActive(true);
        }
    }

    /// <summary>
    /// 添加武器
    /// </summary>
    /// <param name="propId"></param>
    /// <param name="propIconPath"></param>
    /// <param name="propName"></param>
    public void AddWeapon(string propId, string propIconPath, string propName)
    {
        // Each weapon goes into the first empty quick-bar slot and, separately, the first empty
        // inventory slot; if every slot in a view is taken, that view shows nothing. A count of 1
        // makes ShowValue draw a filled slot.
        for (int i = 0; i < weaponPropArray.Length; i++)
        {
            LivePropIconView lpv = weaponPropArray[i];
            if (lpv.propId == string.Empty)
            {
                SetLiveToolIconView(propId, propIconPath, propName, 1, lpv);
                break;
            }
        }

        for (int i = 0; i < weaponPropArrayPackge.Length; i++)
        {
            LivePropIconView lpv = weaponPropArrayPackge[i];
            if (lpv.propId == string.Empty)
            {
                SetLiveToolIconView(propId, propIconPath, propName, 1, lpv);
                break;
            }
        }
    }

    /// <summary>
    /// 减去武器
    /// </summary>
    /// <param name="propId"></param>
    /// <param name="propIconPath"></param>
    /// <param name="propName"></param>
    public void SubtractWeapon(string propId, string propIconPath, string propName)
    {
        // Clears the weapon selection whichever weapon is removed, so Use and Drop do not act on
        // it.
        chooseWeaponId = string.Empty;
        for (int i = 0; i < weaponPropArray.Length; i++)
        {
            LivePropIconView lpv = weaponPropArray[i];
            if (lpv.propId == propId)
            {
                // A count of 0 makes ShowValue reset the slot to the empty sprite and blank
                // propId, which frees the slot for AddWeapon.
                SetLiveToolIconView(propId, propIconPath, propName, 0, lpv);
                break;
            }
        }
        for (int i = 0; i < weaponPropArrayPackge.Length; i++)
        {
            LivePropIconView lpv = weaponPropArrayPackge[i];
            if (lpv.propId == propId)
            {
                SetLiveToolIconView(propId, propIconPath, propName, 0, lpv);
                break;
            }
        }
    }

    /// <summary>
    /// 减去消耗品
    /// </summary>
    /// <param name="propId">道具编号</param>
    /// <param name="propIconPath">道具图标地址</param>
    /// <param name="count">道具数量</param>
    public void SubtractProp(string propId, string propIconPath, string propName, int count)
    {
        // count is the remaining amount; only zero drops the selection, because that slot is about
        // to become empty.
        if (count == 0)
        {
            choosePropId = string.Empty;
        }
        // Only the first slot holding this id in each view is updated; if the id is in neither
        // view, nothing changes.
        for (int i = 0; i < propArray.Length; i++)
        {
            LivePropIconView lpv = propArray[i];
            if (lpv.propId == propId)
            {
                SetLiveToolIconView(propId, propIconPath, propName, count, lpv);
                break;
            }
        }

        for (int i = 0; i < propArrayPackege.Length; i++)
        {
            LivePropIconView lpv = propArrayPackege[i];
            if (lpv.propId == propId)
            {
                SetLiveToolIconView(propId, propIconPath, propName, count, lpv);
                break;
            }
        }
    }

    /// <summary>
    /// 添加消耗品
    /// </summary>
    /// <param name="propId">消耗品编号</param>
    /// <param name="propIconPath">消耗品图标地址</param>
    /// <param name="count">消耗品数量</param>
    public void AddProp(string propId, string propIconPath, string propName, int count)
    {
        // A count of 1 is treated as a new item and takes the first empty slot, while a higher
        // count updates the slot already holding the id. Example: with slots [A, empty, B],
        // AddProp(C, count 1) fills slot 1. AddProp(B, count 3) skips slot 1 because its count is
        // not 1, then updates slot 2.
        for (int i = 0; i < propArray.Length; i++)
        {
            LivePropIconView lpv = propArray[i];
            if (lpv.propId == string.Empty && count == 1)
            {
                SetLiveToolIconView(propId, propIconPath, propName, count, lpv);
                break;
            }
            else if (lpv.propId == propId)
            {
                SetLiveToolIconView(propId, propIconPath, propName, count, lpv);
                break;
            }
        }

        // Same search over the inventory slots, run independently, so the two views can place one
        // item at different indices.
        for (int i = 0; i < propArrayPackege.Length; i++)
        {
            LivePropIconView lpv = propArrayPackege[i];
            if (lpv.propId == string.Empty && count == 1)
            {
                SetLiveToolIconView(propId, propIconPath, propName, count, lpv);
                break;
            }
            else if (lpv.propId == propId)
            {
                SetLiveToolIconView(propId, propIconPath, propName, count, lpv);
                break;
            }
        }


    }

    /// <summary>
    /// value is used as the fill fraction of the image, from 0 for empty to 1 for full.
    /// </summary>
    public void ShowUseSlider(float value)
    {
        useImage.fillAmount = value;
    }

    public void ShowLightBuff(float value)
    {
        lightBuffImage.fillAmount = value;
    }

    public void ShowDefSlider(float value)
    {
        defBuffImage.fillAmount = value;
    }

    /// <summary>
    /// 显示当前选择武器
    /// </summary>
    /// <param name="iconPath"></param>
    public void ShowChooseWeaponImage(string iconPath)
    {
        LiveLoadSpriteToIcon.SetImage(chooseWeaponImage, iconPath);
    }

    /// <summary>
    /// 设置是否显示长按进度条
    /// </summary>
    /// <param name="active"></param>
    public void UseSliderActive(bool active)
    {
        // Shows or hides the whole progress object; ShowUseSlider only sets its fill.
        useImageGameObj.SetActive(active);
    }

    // Update is called once per frame
    void Update()
    {
        // The counter is rebuilt every frame as current/maximum, such as 12/30, with both values
        // read from the manager. With no manager assigned, the text is left unchanged.
        if (lpm != null)
        {
            bullteCountText.text = lpm.GetBullteCount() + "/" + lpm.GetBullteCountMax();
        }


    }

    /// <summary>
    /// 设置快速选择的物品图标
    /// </summary>
    /// <param name="propId"></param>
    /// <param name="propIconPath"></param>
    /// <param name="count"></param>
    /// <param name="lpv"></param>
    private void SetLiveToolIconView(string propId, string propIconPath, string propName, int count, LivePropIconView lpv)
    {
        // The id is written before ShowValue because ShowValue blanks propId when count is 0; in
        // that case the slot ends up empty whatever id was passed.
        lpv.propId = propId;
        lpv.ShowValue(propIconPath, propName, count);
    }
}
