/*
 * Turns the attack joystick and the view buttons of the locally owned player into weapon actions
 * on LivePlayerManager and LiveAnimation. Guns and swords keep firing from Update through Attack2
 * while the touch is held, rate limited by the weapon's shoot interval. A throwing weapon is aimed
 * on touch start and released on touch end, after which the weapon slot is cleared. The touch
 * handlers and livePlayerManager are only set up when the photonView is mine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum AttackType { Normal, Joystick }

public class LivePlayerAttack : Photon.PunBehaviour
{
    private LivePlayerManager livePlayerManager;

    /// <summary>
    /// Peak of |horizontal| + |vertical| on the attack stick, raised each frame in Update and reset
    /// to zero by AttackBegin.
    /// </summary>
    private float moveMaxValue;
    private float upTime;
    private float downTime;
    private float autoAttackTime;
    private float attackTime;
    /// <summary>
    /// Longest press, in seconds, that Attack still accepts.
    /// </summary>
    private float maxTime = 1.5f;

    private AttackType lastAttackType;
    private Image attackJoystickImage;
    private bool attackTouchDown;
    private GameObject throwPoint;

    public string BulletName = "Bullet";

    void Start()
    {
        if (photonView.isMine)
        {
            livePlayerManager = GetComponent<LivePlayerManager>();

            ETCInput.GetControlJoystick("AttackJoystick2").onTouchStart.AddListener(OnTouchStart);
            ETCInput.GetControlJoystick("AttackJoystick2").onTouchUp.AddListener(OnTouchEnd);

            throwPoint = transform.Find("Throw").gameObject;
            throwPoint.SetActive(false);
        }
    }

    private void OnTouchStart()
    {
        if(CheckCanAutoType(livePlayerManager.GetCurrWeapon().weaponType))
        {
            attackTouchDown = true;
            downTime = Time.time;
        }
        else if(livePlayerManager.GetCurrWeapon().weaponType == WeaponType.Throwing)
        {
            ((LiveWeaponThrows)livePlayerManager.GetCurrWeapon()).ReadyShoot();

            throwPoint.SetActive(true);
            // The marker starts 1 unit right and 5 ahead in local space, and DOTween slides it to
            // local z 25 over 3.5 s, so the aim point moves farther out the longer the touch is
            // held.
            var pos = Vector3.zero;
            pos.x = 1f;
            pos.z = 5f;
            throwPoint.transform.localPosition = pos;

            throwPoint.transform.DOLocalMoveZ(25f,3.5f);
        }
    }

    private void OnTouchEnd()
    {
        if (CheckCanAutoType(livePlayerManager.GetCurrWeapon().weaponType))
        {
            attackTouchDown = false;
            StartCoroutine(CheckUp());
        }
        else if (livePlayerManager.GetCurrWeapon().weaponType == WeaponType.Throwing)
        {
            // The throw animation plays and the marker hides at once; ChangeWeaponNull empties the
            // weapon slot 0.6 s later.
            livePlayerManager.GetCurrWeapon().Shoot();

            livePlayerManager._liveAnimation.PlayThrows();
            StartCoroutine(ChangeWeaponNull());
            throwPoint.SetActive(false);
        }
    }

    IEnumerator CheckUp()
    {
        // The 0.2 s grace lets a quick re-press set attackTouchDown again, so the attack animation
        // is not cut between touches.
        yield return new WaitForSeconds(0.2f);
        if(!attackTouchDown)
        {
            livePlayerManager._liveAnimation.UnPlayAttck();
        }
    }

    IEnumerator ChangeWeaponNull()
    {
        yield return new WaitForSeconds(0.6f);
        livePlayerManager.SetCurrWeapon(null);
    }

    private bool CheckCanAutoType(WeaponType weaponType)
    {
        bool isResult = false;
        if(weaponType == WeaponType.Gun || weaponType == WeaponType.Sword)
        {
            isResult = true;
        }
        return isResult;
    }


    void Update()
    {
        if (photonView.isMine)
        {
            var vertical = Mathf.Abs(ETCInput.GetAxis("HorizontalAttack")) + Mathf.Abs(ETCInput.GetAxis("VerticalAttack"));

            if (vertical > moveMaxValue)
            {
                moveMaxValue = vertical;
            }

            if (attackTouchDown)
            {
                Attack2();
            }

            // LeftBtn/RightBtn and the Q/E keys shift the view to a side while held and return it
            // on release.
            if (ETCInput.GetButtonDown("LeftBtn"))
            {
                livePlayerManager.ViewMoveLeft();
            }
            else if (ETCInput.GetButtonUp("LeftBtn"))
            {
                livePlayerManager.ViewMoveBack();
            }

            if (ETCInput.GetButtonDown("RightBtn"))
            {
                livePlayerManager.ViewMoveRight();
            }
            else if (ETCInput.GetButtonUp("RightBtn"))
            {
                livePlayerManager.ViewMoveBack();
            }

            if (Input.GetKeyDown(KeyCode.Q))
            {
                livePlayerManager.ViewMoveLeft();

            }
            else if (Input.GetKeyUp(KeyCode.Q))
            {
                livePlayerManager.ViewMoveBack();
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                livePlayerManager.ViewMoveRight();

            }
            else if (Input.GetKeyUp(KeyCode.E))
            {
                livePlayerManager.ViewMoveBack();
            }
        }
    }

    private void AttackBegin()
    {
        if (photonView.isMine)
        {
            moveMaxValue = 0;
            downTime = Time.time;
        }
    }

    private void Attack2()
    {
        // Example: with a 0.3 s interval and the last auto shot at 10.0, calls at 10.1 and 10.2
        // return early, and a call at 10.3 or later fires.
        if (!photonView.isMine || Time.time - autoAttackTime < livePlayerManager.GetCurrWeapon().GetShootInterval() || livePlayerManager.isDeath)
        {
            return;
        }

        // This extra wait applies only when the last recorded type is not Normal, and it is
        // measured from attackTime, which only Attack sets.
        if (lastAttackType != AttackType.Normal && Time.time - attackTime < livePlayerManager.GetCurrWeapon().GetShootInterval())
        {
            return;
        }
        autoAttackTime = Time.time;

        if (livePlayerManager.GetCurrWeapon() != null)
        {
            bool isResult = false;

            if (livePlayerManager.GetCurrWeapon().weaponType == WeaponType.Gun)
            {
                // Guns receive how long the touch has been held since downTime was set in
                // OnTouchStart; a false result starts ReloadBullte instead of the attack
                // animation.
                isResult = livePlayerManager.GetCurrWeapon().Shoot(Time.time - downTime);
            }
            else if (livePlayerManager.GetCurrWeapon().weaponType == WeaponType.Sword)
            {
                // Swords count as a hit for the animation, whatever Shoot returns.
                livePlayerManager.GetCurrWeapon().Shoot();
                isResult = true;
            }

            if (isResult)
            {
                livePlayerManager._liveAnimation.PlayAttck(livePlayerManager.GetCurrWeapon().GetAttackAnimatorSpeed());
            }
            else
            {
                livePlayerManager.ReloadBullte();
            }
        }

    }

    /// <summary>
    /// Measures a press from downTime to this call and requires LiveAnimation.CanAttack as well as
    /// the shoot interval.
    /// </summary>
    private void Attack()
    {
        if (!photonView.isMine || Time.time - upTime < livePlayerManager.GetCurrWeapon().GetShootInterval() || !livePlayerManager._liveAnimation.CanAttack() || livePlayerManager.isDeath)
        {
            return;
        }

        if (lastAttackType != AttackType.Joystick && Time.time - attackTime < livePlayerManager.GetCurrWeapon().GetShootInterval())
        {
            return;
        }

        upTime = Time.time;

        var time = upTime - downTime;

        // Example: down at 10.0 and called at 11.8 gives 1.8 s, above maxTime 1.5, so it returns;
        // upTime is already updated, so the interval still restarts.
        if (time > maxTime)
        {
            return;
        }

        if (livePlayerManager.GetCurrWeapon() != null)
        {
            bool isResult = false;

            if (livePlayerManager.GetCurrWeapon().weaponType == WeaponType.Gun)
            {
                isResult = livePlayerManager.GetCurrWeapon().Shoot();
            }
            else if (livePlayerManager.GetCurrWeapon().weaponType == WeaponType.Sword)
            {
                livePlayerManager.GetCurrWeapon().Shoot();
                isResult = true;
            }

            if (isResult)
            {
                livePlayerManager._liveAnimation.PlayAttck(livePlayerManager.GetCurrWeapon().GetAttackAnimatorSpeed());
            }
            else
            {
                livePlayerManager.ReloadBullte();
            }
        }

        lastAttackType = AttackType.Joystick;
        attackTime = Time.time;
    }
}
