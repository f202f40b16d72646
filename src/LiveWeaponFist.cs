/*
 * Punch weapon that, after Shoot, casts two delayed rays, one from each hand point, and damages
 * the first non-local player each ray hits.
 */
using UnityEngine;

public class LiveWeaponFist : LiveWeaponBase
{
    public Transform hit1T;
    public Transform hit2T;

    bool isShoot;
    float checkDeley = 0;
    int checkIndex;
    // Use this for initialization
    void Start()
    {
        checkDeley = 0.2f;
    }

    public override bool Shoot()
    {
        // Ammo is ignored; a punch always succeeds and restarts the sequence.
        base.Shoot();

        checkIndex = 0;
        checkDeley = 0.2f;
        isShoot = true;
        return true;
    }

    void Check()
    {
        Vector3 dir = Vector3.zero;
        Vector3 pos = Vector3.zero;

        // checkIndex 0 uses hit1T and 1 uses hit2T.
        if (checkIndex == 0)
        {
            pos = hit1T.position;
            dir = hit1T.forward;
        }
        else if (checkIndex == 1)
        {
            pos = hit2T.position;
            dir = hit2T.forward;
        }

        Debug.DrawRay(pos, dir * shootDistance, Color.red, 2);
        RaycastHit hit;

        // Layer 12 is excluded from the ray.
        if (Physics.Raycast(pos, dir, out hit, shootDistance, ~(1 << 12)))
        {
            PhotonView pv = hit.collider.GetComponent<PhotonView>();
            if (hit.collider.tag == "Player" && pv != null && !pv.isMine)
            {
                HitPlayer(pv);
            }
        }
    }

    void FixedUpdate()
    {
        if (isShoot)
        {
            if (checkIndex <= 1)
            {
                checkDeley -= Time.fixedDeltaTime;
                if (checkDeley <= 0)
                {
                    Check();
                    checkIndex++;
                    // The first check runs 0.2 s after Shoot and the second 0.56 s later;
                    // checkIndex 2 then stops checks until the next Shoot.
                    checkDeley = 0.56f;
                }
            }
        }
    }
}
