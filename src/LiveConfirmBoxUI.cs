/*
 * Shows a modal confirmation panel with a message and Yes/No buttons, then runs the caller's
 * callback for the button that was pressed. Awake publishes the component through the static
 * Instance. Start looks up the child objects and wires both buttons. ShowConfirm fills the text,
 * activates the mask and panel, and stores the callbacks until the next click. Each button handler
 * hides the mask and panel before invoking its stored callback.
 */
using UnityEngine;
using UnityEngine.UI;

public delegate void ConfirmYes();

/// <summary>
/// 脚本说明：显示确认框和回调
/// </summary>
public class LiveConfirmBoxUI : MonoBehaviour
{
    private Text remarkText;

    private GameObject yesBtn;

    private GameObject noBtn;

    private GameObject mask;

    private Transform view;

    private ConfirmYes confirmYes;

    private ConfirmYes confirmNo;

    /// <summary>
    /// Set in Awake, so a caller that runs before this object wakes sees null, and if several
    /// instances exist the last one to wake is kept.
    /// </summary>
    public static LiveConfirmBoxUI Instance;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Child references are resolved in Start, so ShowConfirm must not run before Start, or
        // remarkText and mask are still null.
        remarkText = transform.Find("Background/Remark").GetComponent<Text>();
        yesBtn = transform.Find("Background/Yes").gameObject;
        noBtn = transform.Find("Background/No").gameObject;
        mask = transform.Find("Mask").gameObject;
        view = transform.Find("Background");

        EventTriggerListener.Get(yesBtn).onClick += YesBtn;
        EventTriggerListener.Get(noBtn).onClick += NoBtn;
    }

    private void NoBtn(GameObject go)
    {
        mask.SetActive(false);
        view.gameObject.SetActive(false);
        if (confirmNo != null)
            confirmNo();
    }

    private void YesBtn(GameObject go)
    {
        mask.SetActive(false);
        view.gameObject.SetActive(false);
        if (confirmYes != null)
            confirmYes();
    }



    public void ShowConfirm(string remark, ConfirmYes confirmYes, ConfirmYes confirmNo)
    {
        remarkText.text = remark;
        mask.SetActive(true);
        view.gameObject.SetActive(true);
        this.confirmYes = confirmYes;
        this.confirmNo = confirmNo;
    }

    public void ShowConfirm(string remark, ConfirmYes confirmYes)
    {
        remarkText.text = remark;
        mask.SetActive(true);
        view.gameObject.SetActive(true);
        this.confirmYes = confirmYes;
        // Cleared so that this box's No button cannot run a No callback left over from an earlier
        // three-argument call.
        this.confirmNo = null;
    }

}
