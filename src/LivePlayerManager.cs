/*
 * Drives one networked player on every client. Only the owning client (photonView.isMine) reads
 * joystick input, updates the aim line and damage-reduction timers, and drains stamina and then
 * health while outside the outer poison circle. The owner also feeds movement into
 * PhotonTransformView. Health, Strength, IsFiring, weapon state, death and grounded flags reach
 * the other clients through OnPhotonSerializeView. Hits arrive as RPCs and pass into BeHit, which
 * can call Death; Death drops props and asks the master client to spawn a wood case. Weapon
 * changes go through SetCurrWeapon, which sets move speed from ground type and weapon, then
 * refreshes the field of view and camera offset.
 */
using UnityEngine;
using DG.Tweening;

public class LivePlayerManager : Photon.PunBehaviour, IPunObservable
{
    #region Public Properties

    [Tooltip("头顶UI")]
    public GameObject PlayerUiPrefab;

    [Tooltip("血量")]
    public float Health;

    [Tooltip("体力")]
    public float Strength;

    [Tooltip("The local player instance. Use this to know if the local player is represented in the Scene")]
    public static GameObject LocalPlayerInstance;

    [HideInInspector]
    public LiveAnimation _liveAnimation;
    [HideInInspector]
    public LiveAudio _liveAudio;
    [HideInInspector]
    public LivePropsManager _livePropsManager;

    /// <summary>
    /// Serialized to other clients and cleared whenever BeHit runs.
    /// </summary>
    internal bool IsFiring;

    [Tooltip("死亡状态")]
    public bool isDeath = false;

    /// <summary>
    /// Incremented only when Death actually runs, which is the first call while alive.
    /// </summary>
    internal int deathCount = 0;

    [Tooltip("武器列表")]
    public GameObject[] WeaponsList;
    #endregion

    #region Private Constants

    /// <summary>
    /// Recomputed from LIVE_DEFAULT_MOVESPEED by ChangeDefaultSpeed and by the parachute and
    /// landing branches of Update; it scales both joystick speed and synchronized movement.
    /// </summary>
    private float defaultSpeed = 5f;
    /// <summary>
    /// Surface multiplier chosen in OnControllerColliderHit: 1 on "Ground", 0.25 on "RiverGround";
    /// any other tag leaves the previous value.
    /// </summary>
    float moveGroundSpeedValue = 1f;
    float groundSpeedValue = 1f;
    float riverGroundSpeedValue = 0.25f;
    #endregion

    #region Private Fields

    //负责人物移动的和旋转的组件
    private PhotonTransformView m_TransformView;

    /// <summary>
    /// Only x and z are ever written, so y stays 0 when it is handed to PhotonTransformView.
    /// </summary>
    private Vector3 m_CurrentMovement;
    private float moveSpeed;

    private Transform modelRoot;
    private Transform viewMesh;
    public WeaponType currWeaponsState = WeaponType.Sword;


    /// <summary>
    /// 是否自动攻击
    /// </summary>
    bool autoAttack;

    LiveWeaponBase currWeapon;
    /// <summary>
    /// Fist weapon found under ModelRoot/WeaponFist, assigned only on the owning client;
    /// SetCurrWeapon and DropCurrWeapon fall back to it.
    /// </summary>
    LiveWeaponBase baseWeapon;

    MeshRenderer shadowsMR;
    bool shadowsIsTween = false;

    LineRenderer line;
    /// <summary>
    /// Remaining server time for which the aim line stays visible; SetLine counts it down and hides
    /// the line once it goes negative.
    /// </summary>
    float lineTime;
    /// <summary>
    /// While defTime is 0 or more, defValue is defValueMin; afterwards it is defValueMax (1).
    /// Example: SetDefTime(3, 0.5) halves damage taken in BeHit for about 3 seconds of server time.
    /// </summary>
    float defTime;
    float defValueMin = 1f;
    float defValueMax = 1f;
    float defValue = 1f;

    CharacterController cc;
    GameObject parachute;
    /// <summary>
    /// On the owner this is copied from the CharacterController each frame; on remote copies it
    /// comes from the network stream, and the landing logic in Update reads it either way.
    /// </summary>
    bool playerIsGround = false;


    /// <summary>
    /// healthIsUp is set by BeHit and cleared by EatHealth; together with checkPluginTime it drives
    /// the one-time check in LateUpdate, which isCheckPlugin latches.
    /// </summary>
    bool healthIsUp = false;
    float checkPluginTime = 0.5f;
    bool isCheckPlugin = false;

    #endregion

    /// <summary>
    /// Last collider tag touched; ground speed is only recomputed when this tag changes.
    /// </summary>
    private string currGroundTag;

    #region MonoBehaviour CallBacks


    /// <summary>
    /// MonoBehaviour method called on GameObject by Unity during early initialization phase.
    /// </summary>
    public void Awake()
    {
        Health = ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"];
        Strength = ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"];
        // The aim line and the audio listener belong to the owner only, which is why SetLine is
        // called only from the owner branch of Update.
        if (photonView.isMine)
        {
            LocalPlayerInstance = this.gameObject;
            line = transform.Find("FX_Line").GetComponent<LineRenderer>();//射线组件
            GetComponent<AudioListener>().enabled = true;
        }
        // On the owner this adds FieldOfViewLive and caches viewMesh and modelRoot. Remote copies
        // only get a shader change, so the ViewMove methods depend on owner-only references.
        SetFieldView();
        _liveAnimation = GetComponent<LiveAnimation>();
        _liveAudio = GetComponent<LiveAudio>();
        _livePropsManager = GetComponent<LivePropsManager>();
    }
    /// <summary>
    /// 初始化各种参数
    /// </summary>
    void SetFieldView()
    {
        if (photonView.isMine)
        {
            //添加视觉组件
            FieldOfViewLive fovLive = this.gameObject.AddComponent<FieldOfViewLive>();
            viewMesh = transform.FindChild("View");
            modelRoot = transform.Find("ModelRoot");
            fovLive.viewMeshFilter = viewMesh.GetComponent<MeshFilter>();  //获取网格  绘制视角使用
        }
        else
        {
            GetComponent<LivePlayerFieldControl>().SetMatShader();
        }
    }

    public void Start()
    {
        m_TransformView = GetComponent<PhotonTransformView>();
        shadowsMR = transform.Find("ModelRoot/Shadows").GetComponent<MeshRenderer>();
        cc = GetComponent<CharacterController>();
        // Parachute object; while it is active and the player is airborne, Update triples move
        // speed.
        parachute = transform.Find("jiangluosan").gameObject;

        // Shadows stay hidden until the first landing frame in Update turns them on.
        shadowsMR.gameObject.SetActive(false);

        // All owner setup is nested in this check: UI, fist weapon and joystick binding. A missing
        // prefab therefore also skips the weapon and input setup.
        if (PlayerUiPrefab != null)
        {
            if (photonView.isMine)
            {
                GameObject _uiGo = Instantiate(PlayerUiPrefab);
                _uiGo.GetComponent<RectTransform>().SetSiblingIndex(0);
                // RequireReceiver makes Unity log an error if the spawned UI has no SetTarget
                // handler; LivePlayerUI.SetTarget caches this player.
                _uiGo.SendMessage("SetTarget", this, SendMessageOptions.RequireReceiver);

                ServiceManager.GetInsctance().GetService().UpdatePlayCountNameData(photonView.owner.NickName);

                baseWeapon = transform.Find("ModelRoot/WeaponFist").GetComponent<LiveWeaponBase>();

                // On the first call currWeapon is null, so no deactivation RPC is sent; only the
                // speed, view and animation are set.
                SetCurrWeapon(baseWeapon);

                ETCInput.GetControlJoystick("MoveJoystick").axisX.directTransform = this.transform;
                ETCInput.GetControlJoystick("MoveJoystick").axisY.directTransform = this.transform;
                ETCInput.GetControlJoystick("MoveJoystick").cameraLookAt = this.transform;


                ETCInput.GetControlJoystick("AttackJoystick").axisX.directTransform = this.transform;
                ETCInput.GetControlJoystick("AttackJoystick2").axisX.directTransform = this.transform;

                ETCInput.GetControlJoystick("MoveJoystick").axisX.gravity = 5f;
            }

        }
        else
        {
            Debug.LogWarning("<Color=Red><b>Missing</b></Color> PlayerUiPrefab reference on player Prefab.", this);
        }
        currWeaponsState = WeaponType.Sword;
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Speed changes only on a tag change. Example: stepping from "Ground" onto "RiverGround"
        // with the fist sets defaultSpeed to base × 0.25.
        if (this.currGroundTag != hit.gameObject.tag)
        {
            if (hit.gameObject.tag == "Ground")
            {
                this.moveGroundSpeedValue = this.groundSpeedValue;
            }
            else if (hit.gameObject.tag == "RiverGround")
            {
                this.moveGroundSpeedValue = this.riverGroundSpeedValue;
            }
            ChangeDefaultSpeed(this.currWeapon);
        }
        this.currGroundTag = hit.gameObject.tag;
    }

    /// <summary>
    /// MonoBehaviour method called on GameObject by Unity on every frame.
    /// </summary>
    public void Update()
    {
        // Update runs for remote copies too; there playerIsGround comes from the stream, so
        // landing visuals play on every client.
        if (playerIsGround)
        {
            UpdateShowShadows();
            // The first grounded frame with the parachute visible hides it, plays the landing
            // animation, resets speed and shows shadows; this happens once, because the parachute
            // stays inactive afterwards.
            if (parachute.activeInHierarchy)
            {
                //然后切换动画
                parachute.SetActive(false);

                _liveAnimation.PlayUpGround();

                defaultSpeed = ServiceDataManager.parameterDic["LIVE_DEFAULT_MOVESPEED"] * this.moveGroundSpeedValue;

                shadowsMR.gameObject.SetActive(true);
            }
        }
        else if (!playerIsGround && parachute.activeInHierarchy)
        {
            // While airborne under the parachute, speed is three times the base.
            defaultSpeed = ServiceDataManager.parameterDic["LIVE_DEFAULT_MOVESPEED"] * 3;
        }

        //update方法是每个客户端使用的   方便控制的同时  不影响其它客户端的
        if (photonView.isMine && isDeath == false)
        {
            // Updated after the landing check above, so landing is handled on the following frame.
            playerIsGround = cc.isGrounded;

            SetLine();
            SetDef();

            SetMoveSpeed();

            // Poison death fires at or below 1% of full health while more than one player is
            // alive; with a full value of 100 that means 1 or less.
            if (this.Health <= 0.01f * ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"] && LiveGameManager.Instance.playerLiveCount > 1)
            {
                Death("毒圈");
            }
            // Outside the outer circle, Strength drains first and Health only once Strength is
            // gone. The rate scales with the circle index plus one, so index 2 drains three times
            // as fast as index 0.
            if (Vector3.Distance(this.transform.position, PoisonCircleControl.Instance.maxCircle.transform.position) > PoisonCircleControl.Instance.maxCircle.radius && LiveGameManager.Instance.playerLiveCount > 1)
            {
                if (this.Strength > 0)
                {
                    this.Strength -= LiveGameManager.Instance.GetServerDeltaTime() * ServiceDataManager.parameterDic["LIVE_STRENGTH_VALUE"] * (PoisonCircleControl.Instance.index + 1) * ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"];
                }
                else
                {
                    this.Health -= LiveGameManager.Instance.GetServerDeltaTime() * ServiceDataManager.parameterDic["LIVE_HEALTH_VALUE"] * (PoisonCircleControl.Instance.index + 1) * ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"];
                }
                Camera.main.GetComponent<LiveCameraControl>().isShowBoold = true;
            }
            else
            {
                Camera.main.GetComponent<LiveCameraControl>().isShowBoold = false;

            }

            // A living owner follows the joystick and eases the camera; at zero health, zero
            // movement is pushed so remote copies stop.
            if (this.Health > 0)
            {
                UpdateCameraOffset();
                ApplySynchronizedValues(ETCInput.GetAxis("Horizontal"), ETCInput.GetAxis("Vertical"));
            }
            else
            {
                ApplySynchronizedValues(0, 0);
            }
        }
    }

    private void LateUpdate()
    {
        // After a hit, BeHit sets a 1.5 s timer. If the timer runs out while Health still equals
        // the full value, the remark "Plugin" is reported once through the service. EatHealth
        // clears healthIsUp, which stops a pending check.
        if (this.healthIsUp && this.isCheckPlugin == false)
        {
            this.checkPluginTime -= Time.deltaTime;
            if (this.checkPluginTime <= 0 && this.Health == ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"])
            {
                this.isCheckPlugin = true;
                ServiceManager.GetInsctance().GetService().UpdatePlayerRemark("Plugin");
            }
        }
    }

    /// <summary>
    /// 控制人物减免伤害
    /// </summary>
    void SetDef()
    {
        if (defTime >= 0)
        {
            defValue = defValueMin;
            defTime -= LiveGameManager.Instance.GetServerDeltaTime();
        }
        else
        {
            defValue = defValueMax;
        }
    }
    /// <summary>
    /// Sets only the reduced multiplier and its duration; the normal multiplier stays at
    /// defValueMax.
    /// </summary>
    public void SetDefTime(float stayTime, float min)
    {
        this.defTime = stayTime;
        this.defValueMin = min;
    }
    public float GetDefTime()
    {
        return this.defTime;
    }
    /// <summary>
    /// 更新方向光的射线
    /// </summary>
    void SetLine()
    {
        if (lineTime >= 0)
        {
            if (!line.gameObject.activeInHierarchy)
            {
                line.gameObject.SetActive(true);
            }
            lineTime -= LiveGameManager.Instance.GetServerDeltaTime();
            //光线射到指定距离
            RaycastHit hit;
            // Raycasts up to the current weapon's shootDistance and puts the line's second point
            // on its local z axis at the hit distance or the full range.
            if (Physics.Raycast(line.transform.position, line.transform.forward, out hit, currWeapon.shootDistance))
            {
                line.SetPosition(1, new Vector3(0, 0, hit.distance));
            }
            else
            {
                line.SetPosition(1, new Vector3(0, 0, currWeapon.shootDistance));
            }
        }
        else
        {
            if (line.gameObject.activeInHierarchy)
            {
                line.gameObject.SetActive(false);
            }
        }
    }
    public void SetLineTime(float showTime)
    {
        this.lineTime = showTime;
    }
    public float GetLineTime()
    {
        return this.lineTime;
    }

    /// <summary>
    /// 传入x、z轴速度   x轴右正 左反 z轴前正 后反
    /// </summary>
    /// <param name="horizontal"></param>
    /// <param name="vertical"></param>
    void ApplySynchronizedValues(float horizontal, float vertical)
    {
        // Apply the values to the vector
        m_CurrentMovement.x = horizontal * defaultSpeed;
        // Input axes in −1..1 scaled by defaultSpeed become the velocity PhotonTransformView uses
        // for remote smoothing; the second argument is a turn speed of 0.
        m_CurrentMovement.z = vertical * defaultSpeed;

        //把速度赋值到 pun组件内
        m_TransformView.SetSynchronizedValues(m_CurrentMovement, 0);
    }

    /// <summary>
    /// 更新人物移动速度
    /// </summary>
    void SetMoveSpeed()
    {
        //虚拟方向 设置移动速度
        ETCInput.GetControlJoystick("MoveJoystick").axisX.speed = defaultSpeed;
        ETCInput.GetControlJoystick("MoveJoystick").axisY.speed = defaultSpeed;

        // Summed absolute axes feed the run blend, for example 0.6 + 0.8 = 1.4; the blend is only
        // applied while grounded.
        float run = Mathf.Abs(ETCInput.GetAxis("Horizontal")) + Mathf.Abs(ETCInput.GetAxis("Vertical"));
        if (cc.isGrounded)
        {
            _liveAnimation.PlayMove(run);
        }
    }


    #endregion
    /// <summary>
    /// 被子弹击中
    /// </summary>
    /// <param name="hitValue"></param>
    /// <param name="weaponLevel"></param>
    [PunRPC]
    public void RPCBeHit(float hitValue, int weaponLevel, string shootPlayerName)
    {
        BeHit(hitValue, weaponLevel, shootPlayerName);
    }
    /// <summary>
    /// 被子弹击中（带方向）
    /// </summary>
    /// <param name="hitValue"></param>
    /// <param name="weaponLevel"></param>
    [PunRPC]
    public void RPCBeHitMove(float hitValue, int weaponLevel, string shootPlayerName, Vector3 hitPosi)
    {
        // Takes the same damage path as RPCBeHit.
        BeHit(hitValue, weaponLevel, shootPlayerName);
    }
    /// <summary>
    /// 被击中的处理
    /// </summary>
    /// <param name="hitValue"></param>
    /// <param name="weaponLevel"></param>
    /// <param name="shootPlayerName"></param>
    public void BeHit(float hitValue, int weaponLevel, string shootPlayerName)
    {
        _liveAnimation.PlayBeHit();
        // Damage is the level-scaled hit × defValue × full health. Example: full 100, scaled hit
        // 0.2, defValue 0.5 gives 10.
        hitValue = LiveWeaponCalc.GetHitValue(weaponLevel, hitValue);
        if (isDeath == false)
        {
            //计算伤害  扣除血量
            Health -= (hitValue * defValue * ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"]);
        }
        // Checked even when already dead; Death's own guard keeps it from running twice.
        if (Health <= 0.01f * ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"])
        {
            Death(shootPlayerName);
        }
        if (IsFiring)
        {
            IsFiring = false;
        }
        // The hit animation, the IsFiring reset and the check timer run even on a dead player.
        healthIsUp = true;
        checkPluginTime = 1.5f;
    }
    /// <summary>
    /// 角色死亡
    /// </summary>
    /// <param name="killName"></param>
    private void Death(string killName)
    {
        if (isDeath == false)
        {
            isDeath = true;

            ETCInput.GetControlJoystick("MoveJoystick").axisX.speed = 0;
            ETCInput.GetControlJoystick("MoveJoystick").axisY.speed = 0;

            _liveAnimation.PlayDeath();
            deathCount++;
            // Props are dropped on each client where Death runs. Only the owner marks the game
            // over, records the killer, and asks the master to spawn a wood case at the death
            // spot.
            GetComponent<LivePropsManager>().DropAllPropControl();
            if (photonView.isMine)
            {
                LiveGameManager.Instance.isGameOver = true;
                LiveGameManager.Instance.SetKillName(killName, photonView.owner.NickName);

                photonView.RPC("CreateWoodCase", PhotonTargets.MasterClient, this.transform.position, this.transform.rotation);
            }

        }
    }
    [PunRPC]
    void CreateWoodCase(Vector3 createPosi, Quaternion qua)
    {
        // Runs only on the master client as a scene object, so the case is not tied to this
        // player's lifetime.
        PhotonNetwork.InstantiateSceneObject("Net_Other/WoodCase", createPosi, qua, 0, null);
    }

    /// <summary>
    /// 重生
    /// </summary>
    public void ReLive()
    {
        // Does nothing unless the player is dead; Health and Strength are restored to full.
        if (isDeath == true)
        {
            isDeath = false;
            Health = ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"];
            Strength = ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"];
            _liveAnimation.PlayRelive();
        }
    }
    /// <summary>
    /// 获取当前使用的武器
    /// </summary>
    /// <returns></returns>
    public LiveWeaponBase GetCurrWeapon()
    {

        return currWeapon;
    }

    /// <summary>
    /// 设置当前武器
    /// </summary>
    /// <param name="liveWeaponBase"></param>
    public void SetCurrWeapon(LiveWeaponBase liveWeaponBase)
    {
        // Passing null, or the weapon already held, switches back to the fist, so selecting the
        // equipped weapon again toggles it off.
        if (liveWeaponBase == null || liveWeaponBase == currWeapon)
        {
            liveWeaponBase = baseWeapon;
        }
        // Speed is taken from the incoming weapon, before currWeapon is replaced.
        ChangeDefaultSpeed(liveWeaponBase);

        // Weapons with id "1000" receive no SetWeaponActiveRPC. Swords and guns are hidden on all
        // clients. A thrown weapon is destroyed by the master only when switching to something
        // other than the fist.
        if (currWeapon != null && currWeapon.weaponId != "1000")
        {
            switch (currWeapon.weaponType)
            {
                case WeaponType.Sword:
                    currWeapon.photonView.RPC("SetWeaponActiveRPC", PhotonTargets.All, false);
                    break;
                case WeaponType.Gun:
                    currWeapon.photonView.RPC("SetWeaponActiveRPC", PhotonTargets.All, false);
                    break;
                case WeaponType.Throwing:
                    if (liveWeaponBase != baseWeapon)
                    {
                        currWeapon.photonView.RPC("MasterDestory", PhotonTargets.MasterClient);
                    }
                    break;
                default:
                    break;
            }
        }

        currWeapon = liveWeaponBase;
        // Must follow the assignment, since SetPlayerView reads the new weapon's level and view
        // stats.
        SetPlayerView();

        _liveAnimation.PlayChangeWeapon(currWeapon.animatorWeaponType);
        if (currWeapon.weaponId != "1000")
        {
            currWeapon.photonView.RPC("SetWeaponActiveRPC", PhotonTargets.All, true);
        }

    }
    /// <summary>
    /// 设置武器时 各种武器人物状态的默认值
    /// </summary>
    /// <param name="liveWeaponBase"></param>
    void ChangeDefaultSpeed(LiveWeaponBase liveWeaponBase)
    {
        // The fist moves at full speed and any other weapon at 70%. Example: base 5, river 0.25,
        // holding a gun gives 5 × 0.7 × 0.25 = 0.875.
        if (liveWeaponBase == baseWeapon)
        {
            defaultSpeed = ServiceDataManager.parameterDic["LIVE_DEFAULT_MOVESPEED"] * this.moveGroundSpeedValue;
        }
        else
        {
            defaultSpeed = ServiceDataManager.parameterDic["LIVE_DEFAULT_MOVESPEED"] * 0.7f * this.moveGroundSpeedValue;
        }
    }

    /// <summary>
    /// 换弹
    /// </summary>
    public void ReloadBullte()
    {

        // If StartUse("0003") succeeds, every client plays the reload; otherwise only a local
        // "needs reload" sound plays.
        if (_livePropsManager.StartUse("0003"))
        {
            photonView.RPC("PlayReloadButtle", PhotonTargets.All);
        }
        else
        {
            _liveAudio.PlayNeedReloadButtle();
        }
    }
    /// <summary>
    /// 扔武器类型道具时
    /// </summary>
    /// <param name="dropWeapon"></param>
    public void DropCurrWeapon(LiveWeaponBase dropWeapon)
    {
        // Only acts when the dropped weapon is the one held; it falls back to the fist without
        // changing speed or sending activation RPCs.
        if (dropWeapon == currWeapon)
        {
            currWeapon = baseWeapon;
            SetPlayerView();
            _liveAnimation.PlayChangeWeapon(currWeapon.animatorWeaponType);
        }
    }
    /// <summary>
    /// While alive, refills Health to full and clears healthIsUp so the pending LateUpdate check
    /// stops.
    /// </summary>
    public void EatHealth(float value)
    {
        if (isDeath == false)
        {
            Health = ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"];
            healthIsUp = false;
        }
    }
    public void EatStrength(float value)
    {
        Strength = ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"];
    }

    /// <summary>
    /// 设置人物的视觉信息
    /// </summary>
    public void SetPlayerView()
    {
        // Relies on FieldOfViewLive, which only the owner adds. The view radius and angle come
        // from the weapon level.
        FieldOfViewLive fovLive = this.gameObject.GetComponent<FieldOfViewLive>();
        fovLive.InitProp(LiveWeaponCalc.GetFieldViewRadius(currWeapon.weaponLevel, currWeapon.fieldViewRadius), LiveWeaponCalc.GetFieldViewAngle(currWeapon.weaponLevel, currWeapon.fieldViewAngle));

        // Target camera offset: height from the weapon's view stats, 7 units behind. Resetting
        // speedMoveCamera restarts the ease in UpdateCameraOffset.
        endOffsetPosi.x = 0;
        endOffsetPosi.y = LiveWeaponCalc.GetFieldViewHeigh(currWeapon.weaponLevel, currWeapon.fieldViewHeigh);//y高度
        endOffsetPosi.z = -7;
        speedMoveCamera = 0;

    }

    Vector3 endOffsetPosi;
    float speedMoveCamera;
    void UpdateCameraOffset()
    {
        if (speedMoveCamera < 1)
        {
            // The lerp factor grows by 0.3 per second and is applied to the current offset each
            // frame, so the camera closes in quickly and stops easing after about 3.3 seconds.
            speedMoveCamera += Time.deltaTime * 0.3f;
            ETCInput.GetControlJoystick("MoveJoystick").followOffset = Vector3.Lerp(ETCInput.GetControlJoystick("MoveJoystick").followOffset, endOffsetPosi, speedMoveCamera);
        }

    }



    /// <summary>
    /// 人物移动时左晃
    /// </summary>
    public void ViewMoveLeft()
    {
        if (cc.isGrounded)
        {
            // Over 0.3 s, DOTween tilts the model 40° and shifts the view mesh 1.2 units; both are
            // cached only on the owner and only while grounded.
            modelRoot.DOLocalRotate(new Vector3(0, 0, 40), 0.3f);
            viewMesh.DOLocalMoveX(-1.2f, 0.3f);
        }
    }
    /// <summary>
    /// 人物移动时右晃
    /// </summary>
    public void ViewMoveRight()
    {
        if (cc.isGrounded)
        {
            modelRoot.DOLocalRotate(new Vector3(0, 0, -40), 0.3f);
            viewMesh.DOLocalMoveX(1.2f, 0.3f);
        }
    }
    /// <summary>
    /// 恢复人物正常状态
    /// </summary>
    public void ViewMoveBack()
    {
        if (cc.isGrounded)
        {
            modelRoot.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
            viewMesh.DOLocalMoveX(0, 0.3f);
        }
    }

    void UpdateShowShadows()
    {

        // Plays running audio at the current move speed while the run animation is active and the
        // player is alive.
        if (_liveAnimation.IsRun() && isDeath == false)
        {
            _liveAudio.PlayRunAudio(this.defaultSpeed);
        }

    }
    public bool GetAnimatorIsIdle()
    {
        return _liveAnimation.IsIdle();
    }
    public bool CanAutoAttack()
    {
        return autoAttack;
    }
    public void SetAutoAttack(bool value)
    {
        autoAttack = value;
    }
    #region IPunObservable implementation


    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The reader must receive values in exactly the order they are written: IsFiring, Health,
        // Strength, weapon state, death, grounded.
        if (stream.isWriting)
        {
            // We own this player: send the others our data

            stream.SendNext(this.IsFiring);
            stream.SendNext(this.Health);
            stream.SendNext(this.Strength);

            stream.SendNext(this.currWeaponsState);
            stream.SendNext(this.isDeath);
            stream.SendNext(this.playerIsGround);
        }
        else
        {
            // Network player, receive data
            this.IsFiring = (bool)stream.ReceiveNext();
            this.Health = (float)stream.ReceiveNext();
            this.Strength = (float)stream.ReceiveNext();
            this.currWeaponsState = (WeaponType)stream.ReceiveNext();

            this.isDeath = (bool)stream.ReceiveNext();
            this.playerIsGround = (bool)stream.ReceiveNext();
        }
    }

    #endregion
}
