// The example's shorthand for building scene objects: it plays Unity's part (scenes and prefabs).
using UnityEngine;

public static class Build
{
    /// <summary>Finds or makes each object of the path "A/B/C" under parent (a root when parent is null).</summary>
    public static GameObject Go(string path, GameObject parent = null)
    {
        foreach (string name in path.Split('/'))
        {
            GameObject found = parent == null ? Host.Find(name) : null;
            for (int i = 0; parent != null && i < parent.transform.childCount; i++)
            {
                if (parent.transform.GetChild(i).name == name)
                {
                    found = parent.transform.GetChild(i).gameObject;
                }
            }
            if (found == null)
            {
                found = new GameObject(name);
                if (parent != null)
                {
                    found.transform.SetParent(parent.transform, false);
                }
            }
            parent = found;
        }
        return parent;
    }

    public static T Add<T>(string path, GameObject parent = null) where T : Component
    {
        return Go(path, parent).AddComponent<T>();
    }
}
