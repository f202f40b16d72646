/*
 * Grenade-style throwable. SetFollow readies it in hand with physics off, ReadyShoot starts the
 * fuse and the hold timer, and Shoot detaches it on every client. The owning client's FixedUpdate
 * then launches it after a short wait, explodes it when the fuse runs out and network-destroys it
 * half a second later. Explosion damage falls off with distance, and a weapon with no hitValue
 * makes smoke instead.
 */
using UnityEngine;

public class LiveWeaponThrows : LiveWeaponBase
{
    PhotonTransformView transformView;
    Rigidbody _rigidbody;

    public float forceUp = 500;
    public float forceForward = 240;

    bool isThrows;
    bool isBeginThrows;
    bool isCheck;
    float countDownTime;
    public float countDownTimeMax = 5;
    float throwsWaitTime;
    /// <summary>
    /// Delay between Shoot and the actual launch.
    /// </summary>
    float throwsWaitTimeMax = 0.25f;

    float readyTime;
    Transform dir;

    public AudioClip audio1;
    AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        transformView = GetComponent<PhotonTransformView>();
        _rigidbody = GetComponent<Rigidbody>();
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Called before each throw; resets every flag and timer and turns off the collider, physics
    /// and trail until launch.
    /// </summary>
    public void SetFollow(Transform f, Transform d)
    {
        follow = f;
        dir = d;
        isThrows = false;
        isBeginThrows = false;
        isCheck = false;
        countDownTime = countDownTimeMax;
        throwsWaitTime = throwsWaitTimeMax;
        readyTime = Time.time;
        GetComponent<Collider>().enabled = false;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<TrailRenderer>().enabled = false;
    }

    public override bool Shoot()
    {
        base.Shoot();
        isThrows = true;

        if (gameObject.activeInHierarchy)
        {
            // Buffered so clients joining later also see it detached.
            photonView.RPC("DropParentNull", PhotonTargets.AllBuffered);
        }

        return true;
    }

    [PunRPC]
    public void DropParentNull()
    {
        transform.parent = null;
        GetComponent<TrailRenderer>().enabled = true;
    }

    public void ReadyShoot()
    {
        readyTime = Time.time;
        isBeginThrows = true;
        isCheck = false;
        // The fuse counts from here, so time held before Shoot is taken from countDownTimeMax.
        countDownTime = countDownTimeMax;
    }

    public virtual void Check()
    {
        isCheck = true;
        if (hitValue > 0)
        {
            // No ownership check is made here; the distance falloff happens in HitPlayer.
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, shootDistance, ~(1 << 12));
            for (int i = 0; i < hitColliders.Length; i++)
            {
                PhotonView pv = hitColliders[i].GetComponent<PhotonView>();
                if (pv != null && pv.tag == "Player")
                {
                    HitPlayer(pv);
                }
            }
            PhotonNetwork.Instantiate("Net_FX/FX_Fire", transform.position, Quaternion.identity, 0);
        }
        else
        {
            PhotonNetwork.Instantiate("Net_FX/FX_Smoke", transform.position, Quaternion.identity, 0);
        }
    }

    public override void HitPlayer(PhotonView otherPV)
    {
        ownerViewId = GetOwnerViewId();

        // ownerViewId is this object's own view, so distance is measured from the grenade. Damage
        // falls linearly: with shootDistance 10, a distance of 4 gives 60% of hitValue, and 10 or
        // more gives none.
        var dis = Vector3.Distance(otherPV.transform.position, PhotonView.Find(ownerViewId).transform.position);
        var value = (shootDistance - dis) / shootDistance;
        if (value > 0)
        {
            otherPV.RPC("RPCBeHitMove", otherPV.owner, hitValue*value, weaponLevel, PhotonView.Find(ownerViewId).owner.NickName, transform.position);
        }
    }

    void FixedUpdate()
    {
        if (photonView.isMine)
        {
            // Sends the rigidbody velocity to PhotonTransformView so other clients can move their
            // copies.
            transformView.SetSynchronizedValues(_rigidbody.velocity, 0);
            if (isBeginThrows)
            {
                countDownTime -= LiveGameManager.Instance.GetServerDeltaTime();
                // isCheck makes the explosion run only once.
                if (countDownTime <= 0 && !isCheck)
                {
                    Check();
                }
                // Half a second after the explosion, the object is removed on all clients.
                if (countDownTime <= -0.5 && gameObject.activeInHierarchy)
                {
                    PhotonNetwork.Destroy(gameObject);
                }

                if (isThrows)
                {
                    throwsWaitTime -= LiveGameManager.Instance.GetServerDeltaTime();
                    if (throwsWaitTime <= 0)
                    {
                        //计算丢出的弧度
                        float downTime = Time.time - readyTime;
                        // Hold time is limited to 0.8–4 s. With the default forces, a 2 s hold
                        // launches at 480 forward and 250 up. A short tap, clamped to 0.8, gives
                        // 192 forward and 625 up, a high lob.
                        downTime = Mathf.Clamp(downTime, 0.8F, 4);

                        follow = null;
                        _rigidbody.isKinematic = false;
                        GetComponent<Collider>().enabled = true;

                        Vector3 tempV3 = dir.forward * forceForward * downTime;
                        tempV3.y = forceUp / downTime;
                        _rigidbody.velocity = tempV3;
                        isThrows = false;
                    }
                }

                if (throwsWaitTime <= 0 && !GetComponent<Collider>().enabled)
                {
                    Debug.Log("没有碰撞了");
                }
            }
        }
    }

    public override int GetOwnerViewId()
    {
        return photonView.viewID;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the owner sends the RPC, so the sound plays once on each client.
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Obstacle"))
        {
            if (photonView.isMine)
            {
                photonView.RPC("PlayCollisionThrowAudio", PhotonTargets.All);
            }
        }
    }

    [PunRPC]
    void PlayCollisionThrowAudio()
    {
        audioSource.PlayOneShot(audio1);
    }

}
