/*
 * Represents one skin entry in the shop list. The creator assigns the skin number, price, image
 * path and shared MessageManager before Start runs. Start looks up the child buttons, wires their
 * clicks, loads the icon and puts the entry in the buy state. A click sends a pooled message
 * carrying the skin number, typed BUY_SKIN or CHOOSE_SKIN, to the shared manager. SetCanBuy and
 * SetCanChoose switch which of the two buttons is visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.fennerel.Messages;
public class SkinItemView : MonoBehaviour {
    public string _SkinNo;
    public int _SkinPrice;
    public string _SkinImagePath;
    public MessageManager messageManager;

    private GameObject chooseBtn;
    private GameObject buyBtn;
    private Text buyPriceText;

    private Image showImage;

    // Use this for initialization
    void Start () {
        chooseBtn = transform.Find("Choose").gameObject;
        buyBtn = transform.Find("Buy").gameObject;

        buyPriceText = transform.Find("Buy/Text").GetComponent<Text>();

        showImage = transform.Find("ShowImage").GetComponent<Image>();

        EventTriggerListener.Get(chooseBtn).onClick += ChooseBtnOnClick;
        EventTriggerListener.Get(buyBtn).onClick += BuyBtnOnClick;

        LiveLoadSpriteToIcon.SetImage(showImage, "Sprite/skin/"+_SkinImagePath);
        // Every entry starts out as buyable, and owned skins are switched later through
        // SetCanChoose.
        SetCanBuy(_SkinPrice);

    }

    private void BuyBtnOnClick(GameObject go)
    {
        Message msg = Message_Pool.GetMessage();
        msg.data = _SkinNo;
        msg.type = SkinLogic.BUY_SKIN;
        // The entry's own GameObject is set as the sender, so listeners can tell which entry
        // raised the message.
        msg.senter = gameObject;
        messageManager.Dispatcher(msg);
    }

    private void ChooseBtnOnClick(GameObject go)
    {
        Message msg = Message_Pool.GetMessage();
        msg.data = _SkinNo;
        msg.type = SkinLogic.CHOOSE_SKIN;
        msg.senter = gameObject;
        messageManager.Dispatcher(msg);
        UnityEngine.Analytics.Analytics.CustomEvent("ChooseSkin", new Dictionary<string, object>{{"SkinNo",_SkinNo}});
    }

    public void SetCanBuy(int price)
    {
        // The buy and choose buttons are shown one at a time: buying hides choose, and
        // SetCanChoose does the reverse.
        buyBtn.SetActive(true);
        buyPriceText.text = price.ToString();
        chooseBtn.SetActive(false);
    }
    public void SetCanChoose()
    {
        chooseBtn.SetActive(true);
        buyBtn.SetActive(false);
    }
	// Update is called once per frame
	void Update () {
		
	}
}
