// Stand-in for Unity (UnityEngine): Transform hierarchy (world/local pose, paths) and RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each Transform stores only its local position, rotation and scale. World position, rotation
    /// and lossy scale are recomputed up the parent chain on every read, and world writes are
    /// converted back through the parent. SetParent reads the world pose before relinking and
    /// writes it back afterwards, which keeps the object in place. Unlike Unity, Space declares
    /// only World, so Rotate always turns in world space and ignores its argument.
    /// </summary>
    public enum Space { World }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { return (object)parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            get { return (object)parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return (object)parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 lossyScale { get { return (object)parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return (object)parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * (((object)parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        // Space.World, the only space the scripts pass.
        public void Rotate(Vector3 euler, Space space)
        {
            rotation = Quaternion.Euler(euler) * rotation;
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == (object)parentT)
            {
                return;
            }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = go.activeInHierarchy;
            if ((object)parentT != null)
            {
                parentT.children.Remove(this);
            }
            parentT = p;
            if ((object)p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Host.ActiveChanged(go, was);
        }
        public void SetSiblingIndex(int index)
        {
            if ((object)parentT != null)
            {
                parentT.children.Remove(this);
                parentT.children.Insert(Mathf.Clamp(index, 0, parentT.children.Count), this);
            }
        }

        // Path lookup "a/b/c"; a missing step is made as a blank placeholder child.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.children.Find(c => !c.destroyed && c.go.name == part);
                if ((object)next == null)
                {
                    int was = Host.templating;
                    Host.templating = t.go.template ? 1 : 0;
                    GameObject g = new GameObject(part);
                    Host.templating = was;
                    g.blank = true;
                    g.layer = t.go.layer;
                    g.transform.SetParent(t, false);
                    next = g.transform;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
