/*
 * Shared weapon state and helpers for melee, gun and throwing weapons. Subclasses override Shoot
 * to fire and call HitPlayer to send damage to the target's owner by RPC.
 */
using UnityEngine;
using DG.Tweening;

public enum WeaponType { Sword, Gun, Throwing }

public class LiveWeaponBase : Photon.MonoBehaviour
{
    public string weaponId;
    public string weaponName;
    public string weaponRemark;
    public float fieldViewHeigh;
    public float fieldViewRadius;
    public float fieldViewAngle;
    public WeaponType weaponType;
    public int animatorWeaponType;
    public string iconPath;
    public float attackSpeed;
    public float attackInterval;
    public float recoilVlaue;
    public float shootDistance;
    public float hitValue;
    public int audioIndex;
    public int weaponLevel = 1;

    protected int ownerViewId;
    protected Transform follow;
    public int bullteCountMax;
    public int bullteCountCurr;
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Resolves the owner view id on first use, with 0 meaning not yet resolved. Returns whether
    /// ammo remains but does not spend it; subclasses decrement the count.
    /// </summary>
    public virtual bool Shoot()
    {
        if (ownerViewId == 0)
        {
            ownerViewId = GetOwnerViewId();
        }

        bool returnBool = false;
        if (bullteCountCurr > 0)
        {
            returnBool = true;
        }
        return returnBool;
    }

    public virtual bool Shoot(float downTime)
    {
        // Clamps the held time to 0–10 and scales it, so 5 seconds becomes 1.5.
        downTime = Mathf.Clamp(downTime, 0, 10) * 0.3f;
        return Shoot();
    }

    /// <summary>
    /// Magnitude is 0.2–0.6 with a random sign, times recoilVlaue; with recoilVlaue 10 the result
    /// lies in -6..-2 or 2..6 degrees.
    /// </summary>
    public float GetRandomRecoil()
    {
        var angleZ = 0f;
        var tempF = Random.value;
        angleZ = Random.Range(0.2f, 0.6f);
        angleZ *= tempF > 0.5 ? 1 : -1;
        angleZ = angleZ * recoilVlaue;

        return angleZ;
    }

    public void OnTriggerEnter(Collider other)
    {

    }

    public virtual void HitPlayer(PhotonView otherPV)
    {
        // Needs ownerViewId, set by Shoot, to look up the shooter's nickname.
        otherPV.RPC("RPCBeHit", otherPV.owner, hitValue, weaponLevel, PhotonView.Find(ownerViewId).owner.NickName);
    }

    public virtual int GetOwnerViewId()
    {
        return photonView.viewID;
    }

    public float GetBulletTime(float distance)
    {
        // Fixed speed of 80 units per second, so a 40-unit shot takes 0.5 s.
        return distance / 80;
    }

    public void ReloadBullte()
    {
        bullteCountCurr = bullteCountMax;
    }
    public float GetShootInterval()
    {
        return attackInterval;
    }

    public float GetAttackAnimatorSpeed()
    {
        return attackSpeed;
    }

    public Vector3 DirFromAngle(float angleInDegrees, Transform t)
    {
        // The angle is relative to t's yaw; 0 degrees with a yaw of 90 gives (1, 0, 0).
        angleInDegrees += t.eulerAngles.y;
        return new Vector3(Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0, Mathf.Cos(angleInDegrees * Mathf.Deg2Rad));
    }
}
