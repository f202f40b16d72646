/*
 * Serves as PUN's prefab pool, registered in Awake, so network instantiation and destruction pass
 * through this component's Instantiate and Destroy. Each prefab path has its own list of inactive
 * objects; Instantiate reuses the first one and otherwise clones the prefab from a load cache, and
 * Destroy deactivates an object, unparents it and queues it under its name.
 */
using UnityEngine;
using System.Collections.Generic;

public class LivePool : MonoBehaviour, IPunPrefabPool {
    public List<GameObject> prefabsList;
    //对象缓存池
    public Dictionary<string,List<GameObject>> dictionaryPool;
    //加载预制体对象
    public Dictionary<string, GameObject> loadPrefabsDic;
    public static LivePool Instance;
    void Awake()
    {
        Instance=this;
        // Only one pool is registered at a time; the last LivePool to wake replaces both
        // PhotonNetwork.PrefabPool and Instance.
        PhotonNetwork.PrefabPool=Instance;
        dictionaryPool=new Dictionary<string, List<GameObject>>();
        loadPrefabsDic=new Dictionary<string, GameObject>();
    }
    // Use this for initialization
    void Start () {
        
    }
    public GameObject GetPrefabs(string prefabName)
    {
        GameObject go;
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
                go.name = prefabId;
            } else {
                Debug.LogError("没有这个对象" + prefabId);
            }

        } else {
            // The first request for a path creates its list even when the prefab fails to load, so
            // later requests go through the empty-list branch.
            AddList(prefabId);
            GameObject prefab=GetPrefabs(prefabId);

            if (prefab!=null){
                go = GameObject.Instantiate(prefab, position, rotation);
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
            BulletList.Add(gameObject);
        }
        // Clearing the parent keeps a queued object from being destroyed or moved along with its
        // former parent.
        gameObject.transform.parent = null;
        gameObject.SetActive(false);
    }
}
