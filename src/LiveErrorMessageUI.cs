/*
 * Shows a timed message in the Text on this object and blanks it once a countdown runs out.
 * ShowErrorMessage enables the text and resets showTime, either to the 3-second default or to a
 * custom value. Update counts the timer down by frame time and, once it reaches zero, clears and
 * disables the text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 脚本说明：提示信息UI
/// </summary>
public class LiveErrorMessageUI : MonoBehaviour
{

    private static LiveErrorMessageUI _LiveErrorMessageUI;

    private Text _messageText;

    /// <summary>
    /// 当前提示时间
    /// </summary>
    private float showTime;

    /// <summary>
    /// 最大提示时间
    /// </summary>
    private float showTimeMax = 3;

    private void Awake()
    {
        _LiveErrorMessageUI = this;
    }

    public static LiveErrorMessageUI GetInstance()
    {
        return _LiveErrorMessageUI;
    }

    // Use this for initialization
    void Start()
    {
        _messageText = GetComponent<Text>();
    }

    public void ShowErrorMessage(string msg)
    {
        _messageText.enabled = true;
        showTime = showTimeMax;
        _messageText.text = msg;
    }

    public void ShowErrorMessage(string msg, float customShowTime)
    {
        _messageText.enabled = true;
        showTime = customShowTime;
        _messageText.text = msg;
    }


    // Update is called once per frame
    void Update()
    {
        // Once the text is hidden, the else branch keeps lowering showTime below zero. Each
        // ShowErrorMessage call overwrites it, so the next message still gets its full time.
        if (showTime <= 0 && _messageText.enabled)
        {
            _messageText.text = string.Empty;
            _messageText.enabled = false;
        }
        else
        {
            showTime -= Time.deltaTime;
        }
    }
}
