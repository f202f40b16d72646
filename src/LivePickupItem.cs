/*
 * Handles ground pickups and holds the fixed catalogue of item properties. Each client runs the
 * trigger, but only the client that owns the touching player acts. That client checks the player's
 * capacity through LivePropsManager, grants the item to that player's owner by RPC, plays the
 * pickup sound everywhere, hides the pickup on all clients and asks the master client to
 * network-destroy it. LivePropValue is a lazily created singleton whose constructor fills the
 * catalogue, and PropProperties is the value type stored in it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// consumption items are checked with CheckPickUp and remoteWeapon items with CheckPickUpWeapon.
/// </summary>
public enum PropType { consumption, remoteWeapon }

public class LivePickupItem : Photon.MonoBehaviour
{
    public PropType type;
    public string propId;
    /// <summary>
    /// Amount sent with the AddPropsControl RPC.
    /// </summary>
    public int count = 1;

    // Use this for initialization
    void Start()
    {

    }

    public void OnTriggerEnter(Collider other)
    {
        // A pickup that touches a building is removed; only the pickup's owner sends this, so it
        // happens once.
        if (other.tag == "Building" && photonView.isMine)
        {
            // AllBuffered means clients that join later also receive the hide call.
            photonView.RPC("PunSetActive", PhotonTargets.AllBuffered, false);
            photonView.RPC("MasterDestory", PhotonTargets.MasterClient);
        }
        if (other.tag == "Player")
        {
            PhotonView pv = other.GetComponent<PhotonView>();

            // Only the client controlling the touching player continues, and dead players cannot
            // pick up.
            if (pv != null && pv.isMine && !pv.GetComponent<LivePlayerManager>().isDeath)
            {
                // A refused check returns early and leaves the item on the ground.
                if (type == PropType.consumption && !pv.GetComponent<LivePropsManager>().CheckPickUp(propId))
                {
                    return;
                }
                if (type == PropType.remoteWeapon && !pv.GetComponent<LivePropsManager>().CheckPickUpWeapon(propId))
                {
                    return;
                }
                // Sent to the player's owner, which here is the local client.
                pv.RPC("AddPropsControl", pv.owner, propId, count);
                pv.RPC("PlayPickupAudio", PhotonTargets.All, transform.position);
                // Hiding it everywhere takes it out of play until the master client's destroy
                // arrives.
                photonView.RPC("PunSetActive", PhotonTargets.AllBuffered, false);
                photonView.RPC("MasterDestory", PhotonTargets.MasterClient);
            }
        }
    }
    /// <summary>
    /// Sent only to the master client, which calls PhotonNetwork.Destroy for all clients.
    /// </summary>
    [PunRPC]
    void MasterDestory()
    {
        PhotonNetwork.Destroy(gameObject);
    }
    [PunRPC]
    void PunSetActive(bool value)
    {
        gameObject.SetActive(value);
    }
}

/// <summary>
/// 道具属性类
/// </summary>
public class LivePropValue
{
    /// <summary>
    /// Single shared instance, created on the first GetInstance call.
    /// </summary>
    private static LivePropValue _LivePropValue;
    private List<PropProperties> PropProppertiesList;

    /// <summary>
    /// Private so that only GetInstance builds the catalogue. Arguments follow the PropProperties
    /// constructor order: id, name, remark, weight, type, use time, can-move-use, keep time, icon
    /// path, pickup prefab path and in-use display path. Weapons and ids 0006 to 0008 give a
    /// display path, while the other consumables pass an empty string.
    /// </summary>
    private LivePropValue()
    {
        PropProppertiesList = new List<PropProperties>();
        //枪1
        PropProperties Prop1001 = new PropProperties("1001", "枪", "枪", 10, PropType.remoteWeapon, 2, false, 0, "Sprite/gun1", "Net_Pickup/WeasAssaultRifle01", "Net_Weapon/SA_Wep_AssaultRifle01");
        //枪2
        PropProperties Prop1004 = new PropProperties("1004", "枪", "枪", 10, PropType.remoteWeapon, 2, false, 0, "Sprite/gun4", "Net_Pickup/WeasAssaultRifle02", "Net_Weapon/SA_Wep_AssaultRifle02");
        //霰弹枪
        PropProperties Prop1002 = new PropProperties("1002", "枪", "枪", 10, PropType.remoteWeapon, 2, false, 0, "Sprite/gun2", "Net_Pickup/WeasDoublebarrelShotgun", "Net_Weapon/SA_Wep_DoublebarrelShotgun");
        //武士刀
        PropProperties Prop1011 = new PropProperties("1011", "枪", "枪", 10, PropType.remoteWeapon, 2, false, 0, "Sprite/dao1", "Net_Pickup/WeasSA_Wep_Katana", "Net_Weapon/SA_Wep_Katana");
        //枪3
        PropProperties Prop1003 = new PropProperties("1003", "枪", "枪", 10, PropType.remoteWeapon, 2, false, 0, "Sprite/gun3", "Net_Pickup/WeasSA_Wep_Rifle02", "Net_Weapon/SA_Wep_Rifle02");
        //战锤
        PropProperties Prop1012 = new PropProperties("1012", "枪", "枪", 10, PropType.remoteWeapon, 2, false, 0, "Sprite/chui", "Net_Pickup/WeasSA_Wep_SledgeHammer", "Net_Weapon/SA_Wep_SledgeHammer");
        //SMG
        PropProperties Prop1005 = new PropProperties("1005", "枪", "枪", 10, PropType.remoteWeapon, 2, false, 0, "Sprite/gun5", "Net_Pickup/WeasSA_Wep_SMG", "Net_Weapon/SA_Wep_SMG");
        //急救箱
        PropProperties Prop0001 = new PropProperties("0001", "急救箱", "可以将血量补满", 10, PropType.consumption, 2, false, 0, "Sprite/yao", "Net_Pickup/PropsMedicine", string.Empty);
        //食物
        PropProperties Prop0002 = new PropProperties("0002", "食物", "可以将体力补满，在毒圈区域优先扣体力", 10, PropType.consumption, 2, false, 0, "Sprite/shiwu", "Net_Pickup/PropsFood", string.Empty);
        //弹药包
        PropProperties Prop0003 = new PropProperties("0003", "弹药箱", "可以将子弹补满", 10, PropType.consumption, 1, true, 0, "Sprite/danyao", "Net_Pickup/PropsWeapons", string.Empty);
        //瞄准线
        PropProperties Prop0004 = new PropProperties("0004", "瞄准线", "给武器增加瞄准线，持续15秒", 10, PropType.consumption, 1, true, 0, "Sprite/miaozhun", "Net_Pickup/PropsLight", string.Empty);
        //防御道具
        PropProperties Prop0005 = new PropProperties("0005", "防御道具", "给人物增加50%防御属性，持续15秒", 10, PropType.consumption, 1, true, 0, "Sprite/fang", "Net_Pickup/PropsDef1", string.Empty);
        //假人
        PropProperties Prop0006 = new PropProperties("0006", "假人", "在原地放置一个假人，来吸引火力。", 10, PropType.consumption, 3, false, 0, "Sprite/fang", "Net_Pickup/PropsBody", "Net_Other/Body");
        //手榴弹
        PropProperties Prop0007 = new PropProperties("0007", "手榴弹", "手榴弹,对范围内造成大量伤害。", 10, PropType.consumption, 0.1f, true, 0, "Sprite/shoulei", "Net_Pickup/PropsGrenade", "Net_Weapon/SA_Wep_Grenade");
        //烟雾弹
        PropProperties Prop0008 = new PropProperties("0008", "烟雾弹", "烟雾弹，在范围内产生烟雾效果。", 10, PropType.consumption, 0.1f, true, 0, "Sprite/yanwu", "Net_Pickup/PropsSmokeGrenade", "Net_Weapon/SA_Wep_SmokeGrenade");

        // List order does not affect lookup; the ids are unique, and Find returns the first match.
        PropProppertiesList.Add(Prop1001);
        PropProppertiesList.Add(Prop1004);
        PropProppertiesList.Add(Prop1002);
        PropProppertiesList.Add(Prop1011);
        PropProppertiesList.Add(Prop1003);
        PropProppertiesList.Add(Prop1012);
        PropProppertiesList.Add(Prop1005);
        PropProppertiesList.Add(Prop0001);
        PropProppertiesList.Add(Prop0002);
        PropProppertiesList.Add(Prop0003);
        PropProppertiesList.Add(Prop0004);
        PropProppertiesList.Add(Prop0005);
        PropProppertiesList.Add(Prop0006);
        PropProppertiesList.Add(Prop0007);
        PropProppertiesList.Add(Prop0008);
    }
    public static LivePropValue GetInstance()
    {
        if (_LivePropValue == null)
        {
            _LivePropValue = new LivePropValue();
        }
        return _LivePropValue;
    }

    /// <summary>
    /// Linear search by id. For "0003" it returns the entry with use time 1 and PropCanMoveUse
    /// true. An unknown id returns default(PropProperties), whose string fields are null, so
    /// callers can test PropId for null.
    /// </summary>
    public PropProperties GetPropperties(string propid)
    {
        return PropProppertiesList.Find(pp => pp.PropId == propid);
    }

}
/// <summary>
/// 道具属性结构
/// </summary>
public struct PropProperties
{
    /// <summary>
    /// 道具ID
    /// </summary>
    public string PropId;
    /// <summary>
    /// 道具名称
    /// </summary>
    public string PropName;
    /// <summary>
    /// 道具备注描述
    /// </summary>
    public string PropRemark;
    /// <summary>
    /// 道具负重
    /// </summary>
    public int PropHeavy;
    /// <summary>
    /// 道具类型
    /// </summary>
    public PropType PropType;
    /// <summary>
    /// 道具使用时间
    /// </summary>
    public float PropUseTime;
    /// <summary>
    /// 是否边移动边使用
    /// </summary>
    public bool PropCanMoveUse;
    /// <summary>
    /// 道具生效的持续时间
    /// </summary>
    public float PropKeepTime;
    /// <summary>
    /// 图标路径
    /// </summary>
    public string PropIconPath;
    /// <summary>
    /// 拾取物路径
    /// </summary>
    public string PickUpPath;
    /// <summary>
    /// 使用中展示物路径
    /// </summary>
    public string ShowItemPath;

    /// <summary>
    /// Copies every argument into the field of the same name; because this is a struct, each lookup
    /// hands back its own copy.
    /// </summary>
    public PropProperties(string PropId,
        string PropName,
        string PropRemark,
        int PropHeavy,
        PropType PropType,
        float PropUseTime,
        bool PropCanMoveUse,
        float PropKeepTime,
        string PropIconPath,
        string PickUpPath,
        string ShowItemPath)
    {
        this.PropId = PropId;
        this.PropName = PropName;
        this.PropRemark = PropRemark;
        this.PropHeavy = PropHeavy;
        this.PropType = PropType;
        this.PropUseTime = PropUseTime;
        this.PropCanMoveUse = PropCanMoveUse;
        this.PropKeepTime = PropKeepTime;
        this.PropIconPath = PropIconPath;
        this.PickUpPath = PickUpPath;
        this.ShowItemPath = ShowItemPath;
    }
}
