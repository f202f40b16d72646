// The start: a console program that plays Unity's part. It registers the scenes and prefabs, loads the
// first scene (Launcher unless an argument names another), runs frames of 1/30 s and reads typed
// commands from standard input, one a line, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// This holds the scene still to be loaded, and is set to null once it has loaded.
    /// </summary>
    static string firstScene;

    public static void Main(string[] args)
    {
        // UTF-8 output lets the Chinese texts of the scenes print as they are.
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        LauncherScene.Register();
        GameScenes.Register();
        firstScene = args.Length > 0 ? args[0] : "Launcher";
        string line;
        // The loop ends when the game sets Host.quit or standard input runs out.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without an echo or a frame.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            // Words split at spaces; "a quoted path or text" is one word.
            string[] words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
            // device commands run before the first scene loads, so the device identifier is
            // already set when the scene's scripts start.
            if (words[0] != "device")
            {
                LoadFirstScene();
            }
            // A failing command prints its message after "? " and the loop goes on.
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + e.Message);
            }
            // Every command, failed or not, is followed by one frame.
            Host.Frame();
        }
        // Input holding only device commands, or nothing at all, still loads the first scene once
        // at the end.
        LoadFirstScene();
    }

    // The first scene loads with the first command that is not `device`.
    static void LoadFirstScene()
    {
        if (firstScene != null)
        {
            // The scene loads once, and one frame runs straight after it, before the command that
            // triggered it.
            UnityEngine.SceneManagement.SceneManager.LoadScene(firstScene);
            firstScene = null;
            Host.Frame();
        }
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                // Seconds are turned into frames at 30 per second and rounded up. "wait 0.5" runs
                // 15 frames, and "wait 0.01" runs 1. A quit stops the count early.
                for (int i = (int)Math.Ceiling(Float(w[1]) * 30); i > 0 && !Host.quit; i--)
                {
                    Host.Frame();
                }
                break;
            case "show":
                Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                foreach (GameObject go in Host.Objects())
                {
                    // Only objects active in the hierarchy print their text. Newlines are escaped
                    // so each object stays on one output line.
                    Text text = go.activeInHierarchy ? Comp<Text>(go) : null;
                    InputField field = go.activeInHierarchy ? Comp<InputField>(go) : null;
                    if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                    {
                        Console.WriteLine(Host.Path(go) + ": " + text.text.Replace("\n", "\\n") + Glyphs(text));
                    }
                    if (field != null)
                    {
                        Console.WriteLine(Host.Path(go) + ": [" + field.text + "]");
                    }
                    // Bars with their value and place; network objects (players, pickups, effects) with their place.
                    Slider bar = go.activeInHierarchy ? Comp<Slider>(go) : null;
                    if (bar != null)
                    {
                        Console.WriteLine(Host.Path(go) + ": " + bar.value.ToString("0.00", CultureInfo.InvariantCulture) + " at " + go.transform.position);
                    }
                    Dropdown list = go.activeInHierarchy ? Comp<Dropdown>(go) : null;
                    if (list != null)
                    {
                        Console.WriteLine(Host.Path(go) + ": " + list.value);
                    }
                    // Only root objects that carry a PhotonView, such as players and pickups,
                    // print their place.
                    if (go.activeInHierarchy && go.transform.parent == null && Comp<PhotonView>(go) != null)
                    {
                        Console.WriteLine(Host.Path(go) + " at " + go.transform.position);
                    }
                }
                break;
            case "look":
                Console.WriteLine(Look(Get(w[1])));
                break;
            case "scene":
                UnityEngine.SceneManagement.SceneManager.LoadScene(w[1]);
                break;
            case "click":
                Click(Get(w[1]));
                break;
            case "press":
                // press fails on a hidden object. It sends pointer down, waits the given seconds
                // through the wait command, then sends up and click. Unlike Click, it does not
                // invoke a Button's onClick.
                GameObject pressed = Shown(Get(w[1]));
                Pointer<IPointerDownHandler>(pressed, h => h.OnPointerDown(new PointerEventData(null)));
                Run(new[] { "wait", w[2] });
                Pointer<IPointerUpHandler>(pressed, h => h.OnPointerUp(new PointerEventData(null)));
                Pointer<IPointerClickHandler>(pressed, h => h.OnPointerClick(new PointerEventData(null)));
                break;
            case "type":
                // Every word after the path is joined with single spaces. Quoted text keeps its
                // own spaces.
                Comp<InputField>(Get(w[1])).text = string.Join(" ", w.Skip(2));
                break;
            case "set":
                GameObject target = Get(w[1]);
                // A Dropdown is checked first and gets an int index. Otherwise a Slider is
                // assumed. A target with neither throws, and Main prints the message.
                if (Comp<Dropdown>(target) != null)
                {
                    Comp<Dropdown>(target).value = int.Parse(w[2]);
                }
                else
                {
                    Comp<Slider>(target).value = Float(w[2]);
                }
                break;
            case "stick":
                ETCInput.SetJoystick(w[1], Float(w[2]), Float(w[3]));
                break;
            case "touch":
                // Any word other than "down" counts as lifting the touch.
                ETCInput.Touch(w[1], w[2] == "down");
                break;
            case "button":
                ETCInput.PressButton(w[1]);
                break;
            case "key":
                // Key names are matched to KeyCode ignoring case.
                Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                break;
            case "mouse":
                Host.MouseClick();
                break;
            case "gui":
                Host.Gui(string.Join(" ", w.Skip(1)));
                break;
            case "meet":
                // "meet a b" sends Enter. A fourth word "stay" sends Stay, and any other fourth
                // word sends Exit.
                string message = w.Length > 3 ? (w[3] == "stay" ? "Stay" : "Exit") : "Enter";
                // Both objects receive the contact, each with the other as its partner.
                Meet(Get(w[1]), Get(w[2]), message);
                Meet(Get(w[2]), Get(w[1]), message);
                break;
            case "device":
                SystemInfo.deviceUniqueIdentifier = w[1];
                break;
            case "drop":
                PhotonLoopback.Drop();
                break;
            case "join":
                PhotonLoopback.AddPlayer(w[1]);
                break;
            case "leave":
                PhotonLoopback.RemovePlayer(w[1]);
                break;
            case "online":
                // The second argument is optional and passed as null when absent.
                PhotonLoopback.SetOnline(w[1], w.Length > 2 ? w[2] : null);
                break;
            case "spawn":
                // The spawn place takes x and z from the command, with y fixed at 0.
                PhotonLoopback.InstantiateFor(w[1], w[2], new Vector3(Float(w[3]), 0, Float(w[4])), Quaternion.identity);
                break;
            case "rpc":
                // The view ID is an int, and every word after the method name is converted by Arg.
                PhotonLoopback.RpcFrom(w[1], int.Parse(w[2]), w[3], w.Skip(4).Select(Arg).ToArray());
                break;
            case "sync":
                PhotonLoopback.SyncFrom(w[1], int.Parse(w[2]), w.Skip(3).Select(Arg).ToArray());
                break;
            default:
                Console.WriteLine("? unknown command " + w[0]);
                break;
        }
    }

    // A text with a mesh effect also shows where its characters' quads begin (x of each top-left corner).
    static string Glyphs(Text text)
    {
        // Only a Text with a BaseMeshEffect prints glyph positions. Any other Text adds nothing.
        if (text.GetComponents<BaseMeshEffect>().Length == 0)
        {
            return "";
        }
        UIVertex v = new UIVertex();
        VertexHelper mesh = text.mesh;
        string xs = "";
        // The step of 4 reads one vertex per character quad, the first of its four.
        for (int i = 0; i < mesh.currentVertCount; i += 4)
        {
            mesh.PopulateUIVertex(ref v, i);
            xs += " " + v.position.x.ToString(CultureInfo.InvariantCulture);
        }
        return "  (glyphs at x" + xs + ")";
    }

    // A part "NAME#N" picks the N-th (from 1) of the same-named children of the path before it.
    static GameObject Get(string path)
    {
        string[] parts = path.Split('/');
        // k is the index of the first part holding '#'. The parts before it go to Host.Find as one
        // path, and the rest are walked child by child. "Canvas/Tool#2/X" finds Canvas, then its
        // second child named Tool, then that child's first X.
        int k = Array.FindIndex(parts, p => p.Contains('#'));
        GameObject go = Host.Find(k < 0 ? path : string.Join("/", parts.Take(k)));
        for (int i = k; k > 0 && go != null && i < parts.Length; i++)
        {
            // Adding "#1" gives a part without '#' the index 1. "Tool#2" becomes "Tool#2#1", which
            // splits into Tool, 2 and 1, and only the first two are read.
            string[] pick = (parts[i] + "#1").Split('#');
            Transform parent = go.transform;
            go = Enumerable.Range(0, parent.childCount).Select(c => parent.GetChild(c).gameObject).Where(c => c.name == pick[0]).Skip(int.Parse(pick[1]) - 1).FirstOrDefault();
        }
        // A missing object anywhere along the path throws with the full path.
        if (go == null)
        {
            throw new ArgumentException("no object " + path);
        }
        return go;
    }

    // A tap: pointer down, up and click, then the Button's onClick and the Toggle's flip; none reach a hidden object.
    static void Click(GameObject go)
    {
        Shown(go);
        Pointer<IPointerDownHandler>(go, h => h.OnPointerDown(new PointerEventData(null)));
        Pointer<IPointerUpHandler>(go, h => h.OnPointerUp(new PointerEventData(null)));
        Pointer<IPointerClickHandler>(go, h => h.OnPointerClick(new PointerEventData(null)));
        Button button = Comp<Button>(go);
        // onClick fires only for an enabled, interactable Button. A Toggle flips regardless.
        if (button != null && button.enabled && button.interactable)
        {
            button.onClick.Invoke();
        }
        Toggle toggle = Comp<Toggle>(go);
        if (toggle != null)
        {
            toggle.isOn = !toggle.isOn;
        }
    }

    /// <summary>
    /// This throws unless the object is active in the hierarchy, and returns it so callers can
    /// chain.
    /// </summary>
    static GameObject Shown(GameObject go)
    {
        if (!go.activeInHierarchy)
        {
            throw new ArgumentException(Host.Path(go) + " is not active");
        }
        return go;
    }

    // One object: active or not, place, y rotation, and what it draws (renderers, a line's points, a mesh, an image).
    static string Look(GameObject go)
    {
        string line = Host.Path(go) + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at " + go.transform.position + " y " + go.transform.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture);
        foreach (Renderer r in go.GetComponents<Renderer>())
        {
            Material m = r.material;
            // A SpriteRenderer's alpha comes from its own colour. Other renderers take it from
            // their material's colour.
            float alpha = r is SpriteRenderer ? ((SpriteRenderer)r).color.a : m.color.a;
            line += "; " + r.GetType().Name + (r.enabled && go.activeInHierarchy ? " shown" : " hidden") + " alpha " + Two(alpha)
                + " shader " + (m.shader == null ? "none" : m.shader.name) + " offset " + m.GetTextureOffset("_MainTex");
            LineRenderer l = r as LineRenderer;
            if (l != null && l.numPositions > 0)
            {
                line += ", " + l.numPositions + " points from " + l.GetPosition(0);
            }
        }
        foreach (MeshFilter f in go.GetComponents<MeshFilter>())
        {
            line += "; mesh of " + f.mesh.vertices.Length + " vertices";
        }
        foreach (Image i in go.GetComponents<Image>())
        {
            line += "; Image " + (i.enabled && go.activeInHierarchy ? "shown" : "hidden") + " alpha " + Two(i.color.a) + " sprite " + (i.sprite == null ? "none" : i.sprite.name);
        }
        return line;
    }

    static string Two(float value)
    {
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The handlers are copied to a list before any is called.
    /// </summary>
    static void Pointer<T>(GameObject go, Action<T> send)
    {
        foreach (T handler in go.GetComponents<MonoBehaviour>().OfType<T>().ToList())
        {
            send(handler);
        }
    }

    // A physics contact: trigger messages when either collider is a trigger, else a collision.
    static void Meet(GameObject a, GameObject b, string phase)
    {
        Collider other = Comp<Collider>(b);
        Collider self = Comp<Collider>(a);
        // If either side is a trigger, the trigger message goes to a with b's collider, which may
        // be null.
        if ((other != null && other.isTrigger) || (self != null && self.isTrigger))
        {
            a.SendMessage("OnTrigger" + phase, other, SendMessageOptions.DontRequireReceiver);
        }
        else if (phase == "Enter")
        {
            // Solid contacts send only OnCollisionEnter. Stay and Exit without a trigger send
            // nothing.
            a.SendMessage("OnCollisionEnter", new Collision(b), SendMessageOptions.DontRequireReceiver);
        }
    }

    // The component if the object has one: the plural form never adds one to a blank placeholder.
    static T Comp<T>(GameObject go) where T : Component
    {
        return go.GetComponents<T>().FirstOrDefault();
    }

    static float Float(string s)
    {
        // The invariant culture reads "0.5" with a dot on any system locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // An RPC argument or synced value: an int, a float, true/false, x,y,z for a Vector3, else a string.
    static object Arg(string s)
    {
        int i;
        float f;
        string[] xyz = s.Split(',');
        // Order matters. "3" stays an int. "3.5" becomes a float. "true" becomes a bool. "1,2,3"
        // fails both number parses and becomes a Vector3. Anything else stays a string.
        if (int.TryParse(s, out i)) return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
        if (s == "true" || s == "false") return s == "true";
        if (xyz.Length == 3) return new Vector3(Float(xyz[0]), Float(xyz[1]), Float(xyz[2]));
        return s;
    }
}
