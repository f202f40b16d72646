/*
 * Hooks a click handler and a long-press handler onto this GameObject through
 * EventTriggerListener, each logging a message. The public click and click2 methods log the same
 * messages for wiring from the inspector.
 */
using UnityEngine.UI;
using UnityEngine;

public class TestLongPress : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(this.gameObject).onClick = OnButtonClick;
        EventTriggerListener.Get(this.gameObject).onLongClick = OnButtonClick2;
    }


    void OnButtonClick(GameObject go)
    {
        Debug.Log("点击");
    }
    void OnButtonClick2(GameObject go)
    {
        Debug.Log("长安");
    }

	// Update is called once per frame
	void Update () {
		
	}


    public void click()
    {
        Debug.Log("点击");
    }

    public void click2()
    {
        Debug.Log("长安");
    }

   
}
