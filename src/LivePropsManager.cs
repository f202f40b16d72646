/*
 * Holds one player's inventory on a networked player: stacks of consumable props in playerPropList
 * and weapons in liveGunList. Only the owning client builds these lists, so the inventory methods
 * are meant for that client. StartUse begins a timed use, UseControl advances it every frame, and
 * UsePropsResults applies the effect and takes one unit off the stack. Weapon parenting, dropping
 * and spawning go through RPCs, so every client sees weapons in the same hand and pickups appear
 * in the shared scene.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LivePropsManager : Photon.PunBehaviour
{
    LivePlayerManager _LivePlayerManager;
    public Transform leftWeapomHand;//左手位置
    public Transform rightWeapomHand;

    /// <summary>
    /// Use state: isUsing guards against starting a second use, useTime counts the seconds spent,
    /// and usingPropId names the prop being used.
    /// </summary>
    bool isUsing;
    float useTime;
    string usingPropId;

    List<PlayerProp> playerPropList;//拥有的消耗性道具
    List<LiveWeaponBase> liveGunList;   //拥有的枪支
    /// <summary>
    /// Counts distinct prop entries, not units. It rises when an entry is created and falls when
    /// one reaches zero, and it caps pickups at six kinds.
    /// </summary>
    int consumptionCount;
    int weaponCount;

    private void Start()
    {
        // Copies on other clients skip this setup, so their lists and player manager stay unset.
        if (photonView.isMine)
        {
            LivePropsUI.Instance.lpm = this;
            playerPropList = new List<PlayerProp>();
            liveGunList = new List<LiveWeaponBase>();
            _LivePlayerManager = GetComponent<LivePlayerManager>();
            InitWeaponHand();
        }
    }

    public void SetAutoAttack(bool value)
    {
        _LivePlayerManager.SetAutoAttack(value);
    }

    /// <summary>
    /// Any LiveWeaponHand not marked left is taken as the right hand. If several match, the last
    /// one found wins.
    /// </summary>
    void InitWeaponHand()
    {
        LiveWeaponHand[] handlist = transform.GetComponentsInChildren<LiveWeaponHand>();
        for (int i = 0; i < handlist.Length; i++)
        {
            if (handlist[i].hand == LiveWeaponHand.WeaponHand.left)
            {
                leftWeapomHand = handlist[i].transform;
            }
            else
            {
                rightWeapomHand = handlist[i].transform;
            }
        }
    }

    void Update()
    {
        UseControl();
        // Buff sliders are local UI, so only the owner updates them.
        if (photonView.isMine)
        {
            BuffControl();
        }
    }

    /// <summary>
    /// For consumables, count is added to the stack and the UI shows the new total. For weapons,
    /// count is ignored: a weapon already held goes up one level, capped at 3 (3 + 1 stays 3), and
    /// a new weapon is spawned, attached to a hand, hidden and listed.
    /// </summary>
    [PunRPC]
    void AddPropsControl(string propid, int count)
    {
        PropProperties pp = LivePropValue.GetInstance().GetPropperties(propid);
        switch (pp.PropType)
        {
            case PropType.consumption:
                PropCountControl(pp, count);
                LivePropsUI.Instance.AddProp(pp.PropId, pp.PropIconPath, pp.PropName, FindPlayerProp(pp.PropId).count);
                break;
            case PropType.remoteWeapon:
                if (CheckLevelUpWeapon(propid))
                {
                    LiveWeaponBase weapon = GetWeapon(propid);
                    weapon.weaponLevel++;
                    weapon.weaponLevel = Mathf.Clamp(weapon.weaponLevel, 1, 3);

                    _LivePlayerManager.SetPlayerView();
                }
                else
                {
                    GameObject go = PhotonNetwork.Instantiate(pp.ShowItemPath, transform.position, Quaternion.identity, 0);
                    LiveWeaponBase weapon = go.GetComponent<LiveWeaponBase>();
                    // AllBuffered replays the parenting for players who join later, so they also
                    // see the weapon in the hand.
                    photonView.RPC("SetWeaponParent", PhotonTargets.AllBuffered, weapon.photonView.viewID, weapon.weaponType);
                    // New weapons start hidden, and one only becomes current through
                    // UseWeaponControl.
                    weapon.photonView.RPC("SetWeaponActiveRPC", PhotonTargets.All, false);
                    AddWeaponControl(weapon);
                }
                break;
        }
    }

    /// <summary>
    /// Rebuilds the inventory from saved values. For weapons, count is the level and otherValue the
    /// current bullet count. A weapon still found under a hand is reused rather than spawned again.
    /// </summary>
    [PunRPC]
    void ReAddPropsControl(string propid, int count,int otherValue)
    {
        PropProperties pp = LivePropValue.GetInstance().GetPropperties(propid);
        switch (pp.PropType)
        {
            case PropType.consumption:
                PropCountControl(pp, count);
                LivePropsUI.Instance.AddProp(pp.PropId, pp.PropIconPath, pp.PropName, FindPlayerProp(pp.PropId).count);
                break;
            case PropType.remoteWeapon:
                LiveWeaponBase weapon = ReconnWeapon(propid);
                if (weapon == null)
                {
                    GameObject go = PhotonNetwork.Instantiate(pp.ShowItemPath, transform.position, Quaternion.identity, 0);
                    weapon = go.GetComponent<LiveWeaponBase>();           
                }

                // The saved level is assigned as is, with no clamp to 1–3 as on the pickup path.
                weapon.weaponLevel = count;
                weapon.bullteCountCurr = otherValue;

                photonView.RPC("SetWeaponParent", PhotonTargets.AllBuffered, weapon.photonView.viewID, weapon.weaponType);
                weapon.photonView.RPC("SetWeaponActiveRPC", PhotonTargets.All, false);
                AddWeaponControl(weapon);
                _LivePlayerManager.SetPlayerView();

                break;
        }
    }

    /// <summary>
    /// Searches the left hand's children first, then the right's, and returns the first weapon
    /// whose id matches, or null.
    /// </summary>
    LiveWeaponBase ReconnWeapon(string weaponId)
    {
        LiveWeaponBase[] list = leftWeapomHand.GetComponentsInChildren<LiveWeaponBase>();
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i].weaponId == weaponId)
            {
                return list[i];   
            }
        }

        LiveWeaponBase[] list2 = rightWeapomHand.GetComponentsInChildren<LiveWeaponBase>();
        for (int i = 0; i < list2.Length; i++)
        {
            if (list2[i].weaponId == weaponId)
            {
                return list2[i];
            }
        }

        return null;
    }

    [PunRPC]
    void AddWeaponControl(LiveWeaponBase liveWeaponBase)
    {
        // Adds one UI slot per weapon. Upgrades do not come here, so a held id appears only once.
        liveGunList.Add(liveWeaponBase);
        LivePropsUI.Instance.AddWeapon(liveWeaponBase.weaponId, liveWeaponBase.iconPath, liveWeaponBase.weaponName);
    }

    /// <summary>
    /// Adds the incoming weapon's level to the held weapon with the same id and caps the result: a
    /// held level 2 plus an incoming 2 gives 3. A weapon with that id must already be held.
    /// </summary>
    [PunRPC]
    void UpLevelWeaponControl(LiveWeaponBase liveWeaponBase)
    {
        LiveWeaponBase weapon = GetWeapon(liveWeaponBase.weaponId);
        weapon.weaponLevel += liveWeaponBase.weaponLevel;
        weapon.weaponLevel = Mathf.Clamp(weapon.weaponLevel, 1, 3);

        _LivePlayerManager.SetPlayerView();
    }


    /// <summary>
    /// Runs on every client: guns go to the left hand, swords and throwing weapons to the right.
    /// Other types keep their parent but are still reset to the local origin. An unknown view id is
    /// ignored.
    /// </summary>
    [PunRPC]
    public void SetWeaponParent(int viewId, WeaponType weaponType)
    {
        PhotonView weaponView = PhotonView.Find(viewId);
        if (weaponView == null)
        {
            return;
        }
        Transform weapon = weaponView.transform;

        if (weaponType == WeaponType.Gun)
        {
            weapon.parent = leftWeapomHand;
        }
        else if (weaponType == WeaponType.Sword || weaponType == WeaponType.Throwing)
        {
            weapon.parent = rightWeapomHand;
        }

        weapon.localPosition = Vector3.zero;
        weapon.transform.localEulerAngles = Vector3.zero;
    }


    /// <summary>
    /// Returns true only when no use is running, the prop is in the inventory, and it is not
    /// bullets while a sword is the current weapon. While a use is running it returns false and
    /// shows no message.
    /// </summary>
    public bool StartUse(string usingPropId)
    {
        bool result = false;

        if (!isUsing)
        {
            //检测是否存在该道具
            bool exists = CheckPorpIsExists(usingPropId);
            if (!exists)
            {
                PropProperties pp = GetPropDetail(usingPropId);
                LiveErrorMessageUI.GetInstance().ShowErrorMessage(pp.PropName + " 数量不足！");
                return result;
            }

            //子弹还需要检测Playermanger的武器类型
            if (usingPropId == "0003" && _LivePlayerManager.GetCurrWeapon().weaponType == WeaponType.Sword)
            {
                LiveErrorMessageUI.GetInstance().ShowErrorMessage("近战武器可不能上子弹哦！");
                return result;
            }

            result = true;

            this.usingPropId = usingPropId;
            isUsing = true;
            useTime = 0;
            LivePropsUI.Instance.UseSliderActive(true);
        }

        return result;
    }

    void BuffControl()
    {
        // Both timers are scaled by 1/10 before reaching the UI, so a returned 5 shows as 0.5.
        LivePropsUI.Instance.ShowLightBuff(_LivePlayerManager.GetLineTime() / 10f);
        LivePropsUI.Instance.ShowDefSlider(_LivePlayerManager.GetDefTime() / 10f);
    }

    /// <summary>
    /// Progress is useTime / PropUseTime: with a 3 second prop, 1.5 seconds gives 0.5. Props that
    /// allow moving just count up. The others need an idle animator on every frame, and losing it
    /// cancels the use with a message and consumes nothing.
    /// </summary>
    private void UseControl()
    {
        if (isUsing)
        {
            PropProperties pp = LivePropValue.GetInstance().GetPropperties(usingPropId);
            if (pp.PropCanMoveUse)
            {
                useTime += Time.deltaTime;
                float value = useTime / pp.PropUseTime;

                if (value >= 1)
                {
                    // isUsing is cleared before the effect runs, so the use ends even when
                    // UsePropsResults returns early without consuming the prop.
                    EndUse();
                    UsePropsResults(usingPropId);
                }

                // This still runs after EndUse on the finishing frame, so the last value sent can
                // be 1 or a little more.
                LivePropsUI.Instance.ShowUseSlider(value);
            }
            else
            {
                if (CanUseProp())
                {
                    useTime += Time.deltaTime;
                    float value = useTime / pp.PropUseTime;

                    if (value >= 1)
                    {
                        EndUse();
                        UsePropsResults(usingPropId);
                    }

                    LivePropsUI.Instance.ShowUseSlider(value);
                }
                else
                {
                    LiveErrorMessageUI.GetInstance().ShowErrorMessage("本道具需要保持站立状态使用。");
                    EndUse();
                }
            }
        }
    }

    private void EndUse()
    {
        isUsing = false;
        LivePropsUI.Instance.UseSliderActive(false);
    }

    /// <summary>
    /// 道具使用成功
    /// </summary>
    public void UsePropsResults(string propId)
    {
        PropProperties pp = LivePropValue.GetInstance().GetPropperties(propId);

        switch (propId)
        {
            case "0001":
                _LivePlayerManager.EatHealth(1f);
                break;

            case "0002":
                _LivePlayerManager.EatStrength(1f);
                break;

            case "0003":
                _LivePlayerManager.GetCurrWeapon().ReloadBullte();
                break;

            case "0004":
                _LivePlayerManager.SetLineTime(25f);
                break;

            case "0005":
                _LivePlayerManager.SetDefTime(15f, 0.5f);
                break;

            case "0006":
                // The dummy is spawned with the player's position and rotation.
                GameObject go = PhotonNetwork.Instantiate(pp.ShowItemPath, transform.position, transform.rotation, 0);
                LiveDummy ld = go.GetComponent<LiveDummy>();
                ld.SetBodySkin();

                break;

            case "0007":
                if (_LivePlayerManager.GetCurrWeapon().weaponType != WeaponType.Throwing)
                {
                    GameObject go2 = PhotonNetwork.Instantiate(pp.ShowItemPath, transform.position, Quaternion.identity, 0);
                    LiveWeaponThrows lwt = go2.GetComponent<LiveWeaponThrows>();
                    LiveWeaponBase lwb = go2.GetComponent<LiveWeaponBase>();
                    // The throwable follows the right hand, is parented on every client, and
                    // becomes the current weapon straight away.
                    lwt.SetFollow(rightWeapomHand, transform);

                    photonView.RPC("SetWeaponParent", PhotonTargets.AllBuffered, lwb.photonView.viewID, lwb.weaponType);
                    _LivePlayerManager.SetCurrWeapon(lwb);
                }
                else
                {
                    LiveErrorMessageUI.GetInstance().ShowErrorMessage("当前手里正拿着投掷武器。");
                    return;
                }   
                break;

            case "0008":
                if (_LivePlayerManager.GetCurrWeapon().weaponType != WeaponType.Throwing)
                {
                    GameObject go3 = PhotonNetwork.Instantiate(pp.ShowItemPath, transform.position, Quaternion.identity, 0);
                    LiveWeaponThrows lwt = go3.GetComponent<LiveWeaponThrows>();
                    LiveWeaponBase lwb = go3.GetComponent<LiveWeaponBase>();
                    lwt.SetFollow(rightWeapomHand, transform);

                    photonView.RPC("SetWeaponParent", PhotonTargets.AllBuffered, lwb.photonView.viewID, lwb.weaponType);
                    _LivePlayerManager.SetCurrWeapon(lwb);
                }
                else
                {
                    LiveErrorMessageUI.GetInstance().ShowErrorMessage("当前手里正拿着投掷武器。");
                    return;
                }
                break;
        }

        PropCountControl(pp, -1);

        int UIValue = 0;
        PlayerProp pp2 = FindPlayerProp(pp.PropId);
        // The entry is gone once its count reaches zero, so the UI is sent 0 in that case.
        if (pp2 != null)
        {
            UIValue = pp2.count;
        }
        LivePropsUI.Instance.SubtractProp(pp.PropId, pp.PropIconPath, pp.PropName, UIValue);
    }


    /// <summary>
    /// Only the master client receives this. InstantiateSceneObject makes a room-owned pickup that
    /// stays after this player leaves, turned 90° about Z.
    /// </summary>
    [PunRPC]
    public void DropProps(string dropName, Vector3 posi)
    {
        PhotonNetwork.InstantiateSceneObject(dropName, new Vector3(posi.x, posi.y, posi.z), Quaternion.Euler(new Vector3(0, 0, 90)), 0, null);
    }

    public void DropPropsControl(string propId)
    {
        PropProperties pp = LivePropValue.GetInstance().GetPropperties(propId);

        // The pickup lands 1.5 to 3 units in front of the player, and one unit is removed from the
        // stack locally.
        photonView.RPC("DropProps", PhotonTargets.MasterClient, pp.PickUpPath, transform.position + transform.forward * UnityEngine.Random.Range(1.5f, 3f));
        PropCountControl(pp, -1);

        int UIValue = 0;
        PlayerProp pp2 = FindPlayerProp(pp.PropId);
        if (pp2 != null)
        {
            UIValue = pp2.count;
        }
        LivePropsUI.Instance.SubtractProp(pp.PropId, pp.PropIconPath, pp.PropName, UIValue);
    }

    /// <summary>
    /// Makes a held weapon current and shows its icon. The id must belong to a held weapon.
    /// </summary>
    public void UseWeaponControl(string weaponId)
    {
        LiveWeaponBase liveWeaponBase = GetWeapon(weaponId);
        _LivePlayerManager.SetCurrWeapon(liveWeaponBase);
        LivePropsUI.Instance.ShowChooseWeaponImage(_LivePlayerManager.GetCurrWeapon().iconPath);
    }

    public void DropWeaponControl(string weaponId)
    {
        PropProperties pp = LivePropValue.GetInstance().GetPropperties(weaponId);

        LiveWeaponBase liveWeaponBase = GetWeapon(weaponId);

        // One pickup is spawned per weapon level, so dropping a level 3 weapon leaves three
        // pickups.
        for (int i = 0; i < liveWeaponBase.weaponLevel; i++)
        {
            photonView.RPC("DropProps", PhotonTargets.MasterClient, pp.PickUpPath, transform.position + transform.forward * UnityEngine.Random.Range(1.5f, 3f));
        }

        // The state is broadcast with AllBuffered before the weapon is removed from the player and
        // destroyed over the network. The UI slot is then set to an empty sprite.
        liveWeaponBase.photonView.RPC("DropWeapon", PhotonTargets.AllBuffered, transform.position, transform.forward, liveWeaponBase.weaponLevel, liveWeaponBase.bullteCountCurr);
        _LivePlayerManager.DropCurrWeapon(liveWeaponBase);
        liveGunList.Remove(liveWeaponBase);
        PhotonNetwork.Destroy(liveWeaponBase.gameObject);

        LivePropsUI.Instance.SubtractWeapon(weaponId, "Sprite/kong", string.Empty);
        LivePropsUI.Instance.ShowChooseWeaponImage(_LivePlayerManager.GetCurrWeapon().iconPath);
    }

    /// <summary>
    /// Each DropPropsControl call removes one unit, and an entry is removed when it reaches zero,
    /// so the list shrinks from the front. With {A:2, B:1}, A is dropped twice and removed, then B
    /// once. Weapons are walked backwards because DropWeaponControl removes each one from
    /// liveGunList.
    /// </summary>
    public void DropAllPropControl()
    {
        while (playerPropList.Count > 0)
        {
            for (int i = playerPropList[0].count; i > 0; i--)
            {
                DropPropsControl(playerPropList[0].propId);
            }
        }


        for (int i = liveGunList.Count - 1; i >= 0; i--)
        {
            DropWeaponControl(liveGunList[i].weaponId);
        }
    }

    /// <summary>
    /// Returns the first held weapon with this id, or null.
    /// </summary>
    LiveWeaponBase GetWeapon(string weaponId)
    {
        return liveGunList.Find(delegate (LiveWeaponBase check)
        {
            return weaponId == check.weaponId;
        });
    }

    /// <summary>
    /// 检测是否能够捡起道具
    /// </summary>
    public bool CheckPickUp(string propId)
    {
        bool value = false;
        //枪械给放在别的地方装这里默认枪械有上限  道具的话数量就是6

        bool publicPropOk = CheckPorpIsExists(propId);

        if (consumptionCount < 6 || publicPropOk)
        {
            value = true;
        }

        return value;
    }


    public bool CheckPorpIsExists(string propId)
    {
        return playerPropList.Exists(delegate (PlayerProp pp)
        {
            return pp.propId == propId;
        });
    }

    /// <summary>
    /// Allows a weapon pickup while fewer than two are held, or when the same id is held, because
    /// that pickup raises its level instead.
    /// </summary>
    public bool CheckPickUpWeapon(string weaponId)
    {
        bool value = false;

        if (liveGunList.Count < 2 || GetWeapon(weaponId) != null)
        {
            value = true;
        }

        return value;
    }

    public bool CheckLevelUpWeapon(string weaponId)
    {
        bool value = false;

        if (GetWeapon(weaponId) != null)
        {
            value = true;
        }

        return value;
    }

    /// <summary>
    /// 查找该道具
    /// </summary>
    PlayerProp FindPlayerProp(string propId)
    {
        return playerPropList.Find(delegate (PlayerProp check)
        {
            return propId == check.propId;
        });
    }

    /// <summary>
    /// 查找该武器
    /// </summary>
    LiveWeaponBase FindLiveWeaponBase(string weaponId)
    {
        return liveGunList.Find(delegate (LiveWeaponBase check)
        {
            return weaponId == check.weaponId;
        });
    }

    /// <summary>
    /// 增减道具数量
    /// </summary>
    void PropCountControl(PropProperties pp, int count)
    {
        PlayerProp playerProp = FindPlayerProp(pp.PropId);
        if (playerProp != null)
        {
            playerProp.count += count;
            if (playerProp.count == 0)
            {
                consumptionCount--;
                playerPropList.Remove(playerProp);
            }
        }
        else
        {
            playerProp = new PlayerProp(pp.PropId, count);
            playerPropList.Add(playerProp);
            consumptionCount++;
        }
    }

    internal PropProperties GetPropDetail(string propId)
    {
        //获取详细信息
        return LivePropValue.GetInstance().GetPropperties(propId);
    }

    internal LiveWeaponBase GetWeaponDetail(string weaponId)
    {
        return FindLiveWeaponBase(weaponId);
    }

    /// <summary>
    /// Returns 0 when no weapon is current, and GetBullteCountMax does the same.
    /// </summary>
    public int GetBullteCount()
    {
        int currBullte = 0;

        if (_LivePlayerManager.GetCurrWeapon() != null)
        {
            currBullte = _LivePlayerManager.GetCurrWeapon().bullteCountCurr;
        }

        return currBullte;
    }

    public int GetBullteCountMax()
    {
        int currBullte = 0;

        if (_LivePlayerManager.GetCurrWeapon() != null)
        {
            currBullte = _LivePlayerManager.GetCurrWeapon().bullteCountMax;
        }

        return currBullte;
    }


    public bool CanUseProp()
    {
        return _LivePlayerManager.GetAnimatorIsIdle();
    }

    /// <summary>
    /// Hands the live prop and weapon lists to LiveStaticValue.
    /// </summary>
    public void OnDisConn()
    {
        LiveStaticValue.SetPlayerProps(playerPropList, liveGunList);
    }
}

/// <summary>
/// One inventory entry: a prop id and how many of it are held.
/// </summary>
public class PlayerProp
{
    public string propId;
    public int count;

    public PlayerProp(string propId, int count)
    {
        this.propId = propId;
        this.count = count;
    }
}
