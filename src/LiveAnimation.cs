/*
 * Drives the player's Animator through named parameters and reads its state back to gate attacks.
 * Sounds for attacks, hits and deaths are sent as Photon RPCs to all clients, the sender included,
 * where LiveAudio methods of the same names play them. Awake stores the component in a static
 * slot, so GetInstance returns whichever instance woke last. The current weapon comes from
 * LivePlayerManager, and its audioIndex selects the attack clip.
 */
using UnityEngine;

public class LiveAnimation : Photon.MonoBehaviour
{

    private static LiveAnimation _liveAnimaton;
    private Animator _animator;
    private LivePlayerManager _livePlayerManager;
    // Use this for initialization
    void Awake()
    {
        _liveAnimaton = this;
        _animator = GetComponent<Animator>();
        _livePlayerManager = GetComponent<LivePlayerManager>();
    }

    public static LiveAnimation GetInstance()
    {
        return _liveAnimaton;
    }

    public int GetWeaponType()
    {
        return _animator.GetInteger("WeaponType_int");
    }

    public int GetWeaponAudioIndex()
    {
        // The index travels as the RPC's weaponType argument and indexes LiveAudio.Attacks, so it
        // must lie within that array.
        return _livePlayerManager.GetCurrWeapon().audioIndex;
    }

    public void PlayAttck(float attackSpeed)
    {
        _animator.SetBool("TouchAttack", true);
        _animator.SetFloat("AttackSpeed", attackSpeed);

        photonView.RPC("PlayAttackAudio", PhotonTargets.All, GetWeaponAudioIndex(), transform.position);
    }

    public void UnPlayAttck()
    {
        _animator.SetBool("TouchAttack", false);
    }

    void Update()
    {
        if (photonView.isMine && Input.GetKeyDown(KeyCode.I))
        {
            _animator.SetTrigger("Attack");
            Debug.Log(_animator.GetBool("BeHit"));
        }

        if (photonView.isMine && Input.GetKeyDown(KeyCode.B))
        {
            _animator.SetTrigger("BeHit");
            Debug.Log(_animator.GetBool("BeHit"));
        }
    }

    public void PlayThrows()
    {
        _animator.SetTrigger("Attack");
    }

    public void PlayAttckError()
    {
        photonView.RPC("PlayAttackErrorAudio", PhotonTargets.All, GetWeaponAudioIndex(), transform.position);
    }

    public void PlayMove(float moveValue)
    {
        _animator.SetFloat("Speed_f", moveValue);
    }

    public void PlayUpGround()
    {
        // Clearing BeginJump also lets CanAttack return true again.
        _animator.SetBool("BeginJump", false);

    }

    public void PlayBeHit()
    {
        _animator.SetTrigger("BeHit");
        photonView.RPC("PlayBeHitAudio", PhotonTargets.All, transform.position);
    }

    public void PlayDeath()
    {
        _animator.SetBool("Death_b", true);
        photonView.RPC("PlayDeathAudio", PhotonTargets.All, transform.position);
    }

    public void PlayChangeWeapon(int weaponsState)
    {
        _animator.SetInteger("WeaponType_int", weaponsState);
    }

    public bool CanAttack()
    {
        bool isResult = false;
        // Layer 4 holds weapon states and layer 6 the hit state; attacking is refused while an axe
        // swing, a handgun shot or a hit reaction plays, or while BeginJump is set.
        if (!_animator.GetCurrentAnimatorStateInfo(4).IsName("Weapons.2Hand-Axe-Attack2") &&
            !_animator.GetCurrentAnimatorStateInfo(4).IsName("Weapons.Character_Handgun_Shoot") && !_animator.GetCurrentAnimatorStateInfo(6).IsName("BeHit.Armed-GetHit-F1")
            && !_animator.GetBool("BeginJump"))
        {
            isResult = true;
        }
        return isResult;
    }

    public bool IsIdle()
    {
        bool isResult = false;
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            isResult = true;
        }
        return isResult;
    }

    public bool IsRun()
    {
        bool isResult = false;
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
        {
            isResult = true;
        }
        return isResult;
    }

    internal void PlayRelive()
    {
        _animator.SetBool("Death_b", false);
    }
}
