/*
 * Slot view for one item icon, used on both the quick-select bar and the inventory panel. isPackge
 * and isWeapon are set per slot. Package slots listen to their Toggle and ask LivePropsUI for
 * details when switched on, and weapon slots have no Count label. ShowValue draws the icon, name
 * and count. A count of zero turns the slot back into an empty one by loading the empty sprite and
 * clearing propId.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivePropIconView : MonoBehaviour
{

    /// <summary>
    /// An empty string marks an empty slot; LivePropsUI searches slots by this value to add and
    /// remove items.
    /// </summary>
    public string propId;

    private Image icon;
    private Text countText;
    private Text nameText;

    /// <summary>
    /// 物品包界面的道具图标
    /// </summary>
    public bool isPackge;

    private Toggle toggle;

    /// <summary>
    /// 武器图标
    /// </summary>
    public bool isWeapon;

    private bool isInit;

    /// <summary>
    /// Guarded so ShowValue can run before Start; both of them call it.
    /// </summary>
    private void Init()
    {
        if (!isInit)
        {
            isInit = true;
            icon = transform.Find("Icon").GetComponent<Image>();
            nameText = transform.Find("Name").GetComponent<Text>();

            if (isPackge)
            {
                toggle = GetComponent<Toggle>();
                toggle.onValueChanged.AddListener(OnChange);
            }
            if (!isWeapon)
            {
                countText = transform.FindChild("Count").GetComponent<Text>();
            }
        }
    }

    private void OnChange(bool isOn)
    {
        if (isOn)
        {
            if (isWeapon)
            {
                LivePropsUI.Instance.GetWeaponDetail(propId);
            }
            else
            {
                LivePropsUI.Instance.GetPropDetail(propId);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    /// <summary>
    /// 显示道具图标
    /// </summary>
    /// <param name="iconPath">图标的目录</param>
    /// <param name="countValue">道具的数量</param>
    public void ShowValue(string iconPath, int countValue)
    {
        Init();
        LiveLoadSpriteToIcon.SetImage(icon, iconPath);

        // The countText check lets weapon slots, which have no count label, pass safely. A
        // negative count matches neither branch, so only the icon changes.
        if (countValue > 0 && countText)
        {
            countText.text = countValue.ToString();
        }
        else if (countValue == 0)
        {
            LiveLoadSpriteToIcon.SetImage(icon, "Sprite/kong");
            propId = string.Empty;
            nameText.text = string.Empty;
            if (countText)
                countText.text = countValue.ToString();
        }
    }

    /// <summary>
    /// 显示道具图标
    /// </summary>
    /// <param name="iconPath">图标的目录</param>
    /// <param name="propName">道具名称</param>
    /// <param name="countValue">道具数量</param>
    public void ShowValue(string iconPath, string propName, int countValue)
    {
        Init();
        LiveLoadSpriteToIcon.SetImage(icon, iconPath);

        if (countValue > 0)
        {
            nameText.text = propName;
            if (!isWeapon)
                countText.text = countValue.ToString();
        }
        else if (countValue == 0)
        {
            LiveLoadSpriteToIcon.SetImage(icon, "Sprite/kong");
            propId = string.Empty;
            nameText.text = string.Empty;
            if (!isWeapon)
                countText.text = countValue.ToString();

            // Switching the toggle off stops a cleared package slot from staying selected.
            // OnChange ignores the off state, so no detail request is sent.
            if (isPackge)
            {
                toggle.isOn = false;
            }
        }
    }
}
