/*
 * Network calls on a weapon object: toggling and removing it, resetting a dropped weapon, and
 * drawing bullet tracers.
 */
using UnityEngine;

public class LiveWeaponRPC : MonoBehaviour
{
    GameObject bullte;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    [PunRPC]
    void SetWeaponActiveRPC(bool active)
    {
        gameObject.SetActive(active);
    }

    [PunRPC]
    void SetColliderActiveRPC(bool active)
    {
    }
    [PunRPC]
    public void DropWeapon(Vector3 posi,Vector3 dir,int weaponLevel,int bullteCount)
    {
        LiveWeaponBase lwb = GetComponent<LiveWeaponBase>();
        // Resets the weapon on this object to level 1 with an empty magazine.
        lwb.weaponLevel = 1;
        lwb.bullteCountCurr = 0;
    }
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
    [PunRPC]
    void ShowBullte(Vector3 createPosi, Vector3 hitPosi, float time)
    {
        // Takes a tracer from the local pool; LiveBullet tweens it to hitPosi over time and then
        // returns it to the pool.
        GameObject bullte = LiveLocalPool.Instance.Instantiate("Net_Other/BulletGun2", createPosi, Quaternion.identity);

        bullte.GetComponent<LiveBullet>().bulletMove(hitPosi, time);
    }
}
