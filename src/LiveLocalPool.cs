/*
 * Keeps a scene-wide instance pool keyed by prefab path: Instantiate hands back a deactivated
 * pooled object when one is queued, otherwise loads the prefab through a cache and clones it, and
 * Destroy deactivates an object and queues it under its name. Instance and both dictionaries are
 * set in Awake, so calls made before this object's Awake find them null.
 */
using UnityEngine;
using System.Collections.Generic;

public class LiveLocalPool : MonoBehaviour {
    //对象缓存池
    public Dictionary<string,List<GameObject>> dictionaryPool;
    //加载预制体对象
    public Dictionary<string, GameObject> loadPrefabsDic;
    public static LiveLocalPool Instance;
    void Awake()
    {
        Instance=this;
        dictionaryPool=new Dictionary<string, List<GameObject>>();
        loadPrefabsDic=new Dictionary<string, GameObject>();
   
    }
    // Use this for initialization
    void Start () {
        
    }
    public GameObject GetPrefabs(string prefabName)
    {
        GameObject go;
        // A missing key leaves go null and triggers one Resources.Load; a path that fails to load
        // is stored as null, so later calls return null without loading again.
        if(!loadPrefabsDic.TryGetValue(prefabName,out go)&&go==null){
            go=Resources.Load(prefabName) as GameObject;
            loadPrefabsDic.Add(prefabName, go);
        }
        return  go;
    }
    void AddList(string name)
    {
        dictionaryPool.Add(name, new List<GameObject>());

        
    }
    List<GameObject> GetList(string name)
    {
        List<GameObject> list;
        if( dictionaryPool.TryGetValue(name,out list))
        {
            return list;

        }
        return null;

    }
    public GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation)
    {
        GameObject go=null;
        List<GameObject> list= GetList(prefabId);
        if (list!=null&&list.Count > 0)
        {
            go=list[0];
            list.Remove(go);
            go.transform.position=position;
            go.transform.rotation = rotation;
            go.SetActive(true);

        }else if (list != null && list.Count == 0) {
            GameObject prefab=GetPrefabs(prefabId);
            if (prefab != null) {
                go = GameObject.Instantiate(prefab, position, rotation);
                // Renaming to the key drops Unity's (Clone) suffix, which Destroy relies on to
                // find this object's list.
                go.name = prefabId;

            } else {
                Debug.LogError("没有这个对象" + prefabId);
            }

        } else {
            AddList(prefabId);
            GameObject prefab=GetPrefabs(prefabId);

            if (prefab!=null){
                go= GameObject.Instantiate(prefab,position,rotation);
                go.name = prefabId;

            } else {
                Debug.LogError("没有这个对象");
            }

        }
        return go;
    }
    public void Destroy(GameObject gameObject) {
        List<GameObject> BulletList = GetList(gameObject.name);
        if (BulletList != null) {
            // Objects whose name has no list, such as ones not made through this pool, are only
            // deactivated and never reused.
            BulletList.Add(gameObject);
        }
        gameObject.transform.parent = null;
        gameObject.SetActive(false);
    }


}
