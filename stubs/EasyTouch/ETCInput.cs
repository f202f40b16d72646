// Stand-in for Easy Touch controls (ETCInput, ETCJoystick, ETCAxis): joysticks and buttons by name, set by the example;
// a stick moves its axes' directTransforms, or with a turn speed (tmSpeed) turns its X axis's one toward the stick.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ETCAxis
{
    public string axisName;
    public float axisValue;
    public Transform directTransform;
    public float speed;
    public float gravity;
    public float deadValue;
}

// A joystick lives on its own object in the scene, like the real control: it goes with its scene.
public class ETCJoystick : MonoBehaviour
{
    public ETCAxis axisX = new ETCAxis { axisName = "Horizontal" };
    public ETCAxis axisY = new ETCAxis { axisName = "Vertical" };
    public Transform cameraLookAt;
    public Vector3 followOffset;
    public float tmSpeed;
    public UnityEvent onTouchStart = new UnityEvent();
    public UnityEvent onTouchUp = new UnityEvent();

    // Each frame an axis outside its dead zone moves its directTransform: axisX along world x, axisY along world z.
    // A stick with a turn speed instead turns axisX's directTransform about y toward the stick (x right, y forward).
    void Update()
    {
        if (tmSpeed > 0)
        {
            Turn(axisX.directTransform);
            return;
        }
        Move(axisX, Vector3.right);
        Move(axisY, Vector3.forward);
    }

    void Turn(Transform t)
    {
        if (t != null && (Mathf.Abs(axisX.axisValue) > axisX.deadValue || Mathf.Abs(axisY.axisValue) > axisY.deadValue))
        {
            float yaw = t.eulerAngles.y;
            float target = (float)System.Math.Atan2(axisX.axisValue, axisY.axisValue) * Mathf.Rad2Deg;
            t.eulerAngles = new Vector3(0, yaw + Mathf.DeltaAngle(yaw, target) * Mathf.Clamp01(tmSpeed * Time.deltaTime), 0);
        }
    }

    void Move(ETCAxis axis, Vector3 direction)
    {
        if (axis.directTransform != null && Mathf.Abs(axis.axisValue) > axis.deadValue)
        {
            axis.directTransform.position += direction * (axis.axisValue * axis.speed * Time.deltaTime);
        }
    }
}

public static class ETCInput
{
    static readonly Dictionary<string, ETCJoystick> joysticks = new Dictionary<string, ETCJoystick>();
    static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();   // pressed button -> down (true) or up (false) this frame
    static ETCButtonUpdater updater;

    // Example hook: makes a joystick object named name (active, at the scene root) with these axis names.
    public static ETCJoystick AddJoystick(string name, string axisXName, string axisYName)
    {
        ETCJoystick joystick = new GameObject(name).AddComponent<ETCJoystick>();
        joystick.axisX.axisName = axisXName;
        joystick.axisY.axisName = axisYName;
        joysticks[name] = joystick;
        return joystick;
    }

    // Null when no live joystick has that name.
    public static ETCJoystick GetControlJoystick(string name)
    {
        ETCJoystick joystick;
        return joysticks.TryGetValue(name, out joystick) && joystick != null ? joystick : null;
    }

    public static float GetAxis(string axisName)
    {
        foreach (ETCJoystick joystick in joysticks.Values)
        {
            if (joystick == null)
            {
                continue;
            }
            if (joystick.axisX.axisName == axisName)
            {
                return joystick.axisX.axisValue;
            }
            if (joystick.axisY.axisName == axisName)
            {
                return joystick.axisY.axisValue;
            }
        }
        return 0;
    }

    // Example hook: the stick's position, each axis in -1..1.
    public static void SetJoystick(string name, float x, float y)
    {
        ETCJoystick joystick = GetControlJoystick(name);
        joystick.axisX.axisValue = x;
        joystick.axisY.axisValue = y;
    }

    // Example hook: a finger goes down on (true) or lifts from (false) the joystick; the axes go back to 0 on lift.
    public static void Touch(string name, bool down)
    {
        ETCJoystick joystick = GetControlJoystick(name);
        if (down)
        {
            joystick.onTouchStart.Invoke();
        }
        else
        {
            joystick.axisX.axisValue = 0;
            joystick.axisY.axisValue = 0;
            joystick.onTouchUp.Invoke();
        }
    }

    // Example hook: GetButtonDown(name) is true during the next frame, GetButtonUp(name) during the frame after.
    public static void PressButton(string name)
    {
        if (updater == null)
        {
            GameObject go = new GameObject("[ETCInput]");
            Object.DontDestroyOnLoad(go);
            updater = go.AddComponent<ETCButtonUpdater>();
            buttons.Clear();
        }
        buttons[name] = true;
    }

    public static bool GetButtonDown(string name)
    {
        bool down;
        return buttons.TryGetValue(name, out down) && down;
    }

    public static bool GetButtonUp(string name)
    {
        bool down;
        return buttons.TryGetValue(name, out down) && !down;
    }

    // After every Update of the frame: a button that was down is now up, one that was up is released.
    internal static void EndFrame()
    {
        foreach (string name in new List<string>(buttons.Keys))
        {
            if (buttons[name])
            {
                buttons[name] = false;
            }
            else
            {
                buttons.Remove(name);
            }
        }
    }
}

// The hidden object that moves button states on at the end of each frame.
internal class ETCButtonUpdater : MonoBehaviour
{
    void LateUpdate()
    {
        ETCInput.EndFrame();
    }
}
