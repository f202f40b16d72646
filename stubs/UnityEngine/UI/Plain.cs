// Stand-in for Unity (UnityEngine, UnityEngine.AI, UnityEngine.Analytics): plain audio (a played sound is
// logged), Animator (parameters kept; layer 0 is "Run" while Speed_f > 0.1, else "Idle"), NavMeshAgent
// (does nothing) and Analytics (an event is logged).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, the audio and analytics calls only write to the log. PlayOneShot plays no
    /// sound, and Analytics.CustomEvent returns no AnalyticsResult.
    /// </summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            Debug.Log("Sound: " + clip.name + " (" + gameObject.name + ")");
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string layer;
        private readonly string state;

        public AnimatorStateInfo(string layer, string state)
        {
            this.layer = layer;
            this.state = state;
        }

        // True for the state's name or its "Layer.State" path.
        public bool IsName(string name)
        {
            return state != null && (name == state || name == layer + "." + state);
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        // A trigger stays set: no state machine consumes it.
        public void SetTrigger(string name) { parameters[name] = true; }

        public float GetFloat(string name) { return Get<float>(name); }
        public bool GetBool(string name) { return Get<bool>(name); }
        public int GetInteger(string name) { return Get<int>(name); }

        private T Get<T>(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (layerIndex != 0)
            {
                return new AnimatorStateInfo(null, null);
            }
            return new AnimatorStateInfo("Base Layer", GetFloat("Speed_f") > 0.1f ? "Run" : "Idle");
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        /// <summary>
        /// This returns true for any target and nothing moves, whereas Unity's agent plans a path
        /// and returns false when the request fails.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            return true;
        }

        public void Stop() { }
        public void Resume() { }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName)
        {
            CustomEvent(customEventName, null);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string line = "Analytics: " + customEventName;
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> p in eventData)
                {
                    line += " " + p.Key + "=" + p.Value;
                }
            }
            Debug.Log(line);
        }
    }
}
