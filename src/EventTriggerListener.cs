/*
 * Routes EventSystem pointer and selection callbacks on one GameObject to public delegate fields,
 * each called with that GameObject and skipped when unset. Get returns the existing component or
 * adds one, so each object keeps a single listener, and assigning a delegate with = replaces any
 * earlier handler. A long press spans three calls: OnPointerDown stamps the time and arms the
 * flags, Update fires onLongClick once the hold passes the threshold, and OnPointerUp or
 * OnPointerExit disarm it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

// Custom Event Trigger Listener
// To catch all sort of events 
// easy to use !
// Usage: EventTriggerListener.Get(gameObject).onClick = YourFunctionHere;

public class EventTriggerListener: UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, ISelectHandler, IUpdateSelectedHandler {
    bool isPointerDown = false;
    /// <summary>
    /// Stays true from the long press until the next pointer down, which is what lets
    /// OnPointerClick, arriving after the release, drop the click that ends a long press.
    /// </summary>
    bool longPressTriggered = false;
    [Tooltip("How long must pointer be down on this object to trigger a long press")]
    float durationThreshold = 0.5f;
    float timePressStarted;
    public delegate void VoidDelegate(GameObject go);
 
    public VoidDelegate onClick;
    public VoidDelegate onLongClick;
    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onUp;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;
    public VoidDelegate onValueChanged;
    public static EventTriggerListener Get(GameObject go) {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
            listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    void Update() {
        if (isPointerDown && !longPressTriggered) {
            // Strictly greater: pressed at 2.0 s, the callback fires on the first frame after 2.5
            // s, and the flag set next keeps it to once per press.
            if (Time.time - timePressStarted > durationThreshold) {
                longPressTriggered = true;
                if (onLongClick != null)
                    onLongClick(gameObject);
            }

        }
    }
   




    public void OnValueChanged(PointerEventData eventData) {
        if (onValueChanged != null)
            onValueChanged(gameObject);
    }


    public void OnPointerClick(PointerEventData eventData) {
        if ((onClick != null) && (!longPressTriggered))
            onClick(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData) {
        timePressStarted = Time.time;
        isPointerDown = true;
        longPressTriggered = false;

        if (onDown != null)
            onDown(gameObject);
    }

    public void OnPointerEnter(PointerEventData eventData) {
        if (onEnter != null)
            onEnter(gameObject);
    }

    public void OnPointerExit(PointerEventData eventData) {
        isPointerDown = false;
        if (onExit != null)
            onExit(gameObject);
    }

    public void OnPointerUp(PointerEventData eventData) {
        isPointerDown = false;

        if (onUp != null)
            onUp(gameObject);
    }

    public void OnSelect(BaseEventData eventData) {
        if (onSelect != null)
            onSelect(gameObject);
    }

    public void OnUpdateSelected(BaseEventData eventData) {
        if (onUpdateSelect != null)
            onUpdateSelect(gameObject);
    }
}
