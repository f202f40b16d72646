/*
 * Detail popup for one inventory entry, either a consumable with a count or a weapon without one.
 * Awake publishes Instance and hides the panel. Each OpenView overload resolves the children on
 * first use, stores the id, fills icon, name and remark, and shows the panel. Drop asks the
 * LivePropsManager to discard the stored id and then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivePropDetailView : MonoBehaviour
{
    public LivePropsManager lpm;

    private string valueId;

    private Image _icon;
    private Text _name;
    private Text _count;
    private Text _remark;
    private GameObject _dropBtn;
    private GameObject _closeBtn;

    public static LivePropDetailView Instance;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }


    // Use this for initialization
    void Start()
    {
    }

    private bool isInit;

    /// <summary>
    /// Callers check isInit before calling this; Init has no guard of its own.
    /// </summary>
    private void Init()
    {
        isInit = true;
        _icon = transform.Find("Icon").GetComponent<Image>();
        _name = transform.Find("Name").GetComponent<Text>();
        _count = transform.Find("Count").GetComponent<Text>();
        _remark = transform.Find("Remark").GetComponent<Text>();
        _dropBtn = transform.Find("Drop").gameObject;
        _closeBtn = transform.Find("Close").gameObject;
        // onClick is assigned with = rather than +=, so these handlers replace any handler already
        // set on the same listener.
        EventTriggerListener.Get(_dropBtn.gameObject).onClick = Drop;
        EventTriggerListener.Get(_closeBtn.gameObject).onClick = CloseView;
    }

    private void Drop(GameObject go)
    {
        Debug.Log("丢弃消耗品："+valueId);
        // The count label's visibility tells a consumable from a weapon: the consumable overload
        // shows it and the weapon overload hides it.
        if (_count.gameObject.activeInHierarchy)
            lpm.DropPropsControl(valueId);
        else
            lpm.DropWeaponControl(valueId);

        CloseView(null );
    }

    public void OpenView(string propId, string iconPath, string propCount, string propRemark, string propName)
    {
        if (!isInit)
        {
            Init();
        }
       
        valueId = propId;

        gameObject.SetActive(true);

        LiveLoadSpriteToIcon.SetImage(_icon, iconPath);
        _count.gameObject.SetActive(true);
        _count.text = "数量：" + propCount;
        _remark.text = propRemark;
        _name.text = propName;
    }

    public void OpenView(string weaponId, string iconPath, string propRemark, string propName)
    {
        if (!isInit)
        {
            Init();
        }

      
        valueId = weaponId;

        gameObject.SetActive(true);
        LiveLoadSpriteToIcon.SetImage(_icon, iconPath);
        _count.gameObject.SetActive(false);
        _count.text = "数量：" + 1;
        _remark.text = propRemark;
        _name.text = propName;
    }

    public void CloseView(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
