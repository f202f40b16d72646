/*
 * Fires one ray per muzzle point while ammo lasts, damages a non-local player that is hit, and
 * shows a tracer on every client.
 */
using UnityEngine;

public class LiveWeaponGun1 : LiveWeaponBase
{
    public Transform[] point;

    public override bool Shoot(float downTime)
    {
        bool returnBool = base.Shoot(downTime);
        // With three points and two bullets left, only two rays fire.
        for (int i = 0; i < point.Length && bullteCountCurr > 0; i++)
        {
            RaycastHit hit;
            var hitDis = shootDistance;
            // Spread grows with held time, and flattening y keeps the shot horizontal.
            var dir = DirFromAngle(GetRandomRecoil() * downTime, point[i]);
            dir.y = 0;
            Vector3 pos = dir * shootDistance + point[i].position;
            Debug.DrawRay(point[i].position, dir * shootDistance, Color.red, 2);
            if (Physics.Raycast(point[i].position, dir, out hit, shootDistance, ~(1 << 12)))
            {
                PhotonView pv = hit.collider.GetComponent<PhotonView>();

                if (hit.collider.tag == "Player" && pv != null && !pv.isMine)
                {
                    HitPlayer(pv);
                }
                hitDis = hit.distance;
                pos = hit.point;
            }

            // The tracer ends at the hit point, or at full range on a miss, with a flight time
            // taken from the distance.
            photonView.RPC("ShowBullte", PhotonTargets.AllViaServer, point[i].position, pos, GetBulletTime(hitDis));

            bullteCountCurr--;
        }

        return returnBool;
    }
}
