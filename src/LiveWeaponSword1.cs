/*
 * Sword swing that, after Shoot, casts three rays from the player's position at height 2. The rays
 * go 30 degrees to one side, then straight ahead, then 30 degrees to the other side, and the swing
 * stops at the first enemy hit.
 */
using UnityEngine;

public class LiveWeaponSword1 : LiveWeaponBase
{
    bool isShoot;
    float checkDeley = 0;
    int checkIndex;

    // Use this for initialization
    void Start()
    {
        // The spacing between rays shrinks as attack speed grows; attackSpeed 2 gives 0.125 s.
        checkDeley = 0.25f/attackSpeed;
    }

    public override bool Shoot()
    {
        base.Shoot();

        checkIndex = 0;
        isShoot = true;
        return true;
    }
    void Check()
    {
        Transform t = GetComponentInParent<LivePlayerAttack>().transform;
        var pos = t.position;
        pos.y = 2.0f;
        var dir = t.forward;
        // checkIndex 1 keeps the ray straight ahead.
        if (checkIndex == 0)
        {
            dir = DirFromAngle(30, t);
        }
        else if (checkIndex == 2)
        {
            dir = DirFromAngle(-30, t);
        }
        Debug.DrawRay(pos, dir * shootDistance, Color.red, 2);
        RaycastHit hit;

        if (Physics.Raycast(pos, dir, out hit, shootDistance, ~(1 << 12)))
        {
            PhotonView pv = hit.collider.GetComponent<PhotonView>();
            if (pv != null && hit.collider.tag == "Player" && !pv.isMine)
            {
                HitPlayer(pv);
                // Ends the swing, so one swing damages at most one player.
                isShoot = false;
            }
        }
    }

    void FixedUpdate()
    {
        if (isShoot)
        {
            if (checkIndex <= 2)
            {
                checkDeley -= Time.fixedDeltaTime;
                if (checkDeley <= 0)
                {
                    Check();
                    checkIndex++;
                    checkDeley = 0.25f / attackSpeed;
                }
            }
        }
    }
}
