// The start's match prefabs: the player and its head-up UI, the weapons, the pickups, the throwables' effects,
// the bullet, the dummy and the wood case; what Unity's prefab files would hold. Paths as src loads them.
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScenes
{
    static void RegisterPrefabs()
    {
        // The UI prefab is registered first. Player loads it through Resources.Load each time a
        // player is built.
        Host.RegisterPrefab("Player/LivePlayerUI", PlayerUi);
        foreach (string player in new[] { "Player/LivePlayer", "Player/LivePlayer1", "Player/LivePlayer2", "Player/LivePlayer3" })
        {
            // All four player paths share the same Player builder, so they build identical
            // objects.
            Host.RegisterPrefab(player, Player);
        }

        // Weapons (stand-in values): id, type, name, animator type (also the attack sound), shot interval s,
        // reach, hit (share of full health), magazine, gun muzzles, view radius, view angle.
        Weapon("1001", WeaponType.Gun, "枪1", 1, 0.15f, 30, 0.08f, 30, 1, 25, 70);
        // Weapon looks up the item's ShowItemPath by id and registers a builder there. The anim
        // value doubles as the index into LiveAudio.Attacks: 1 is the gun sound, 2 the shotgun, 3
        // the blade, 4 the hammer and 5 the throw.
        Weapon("1004", WeaponType.Gun, "枪2", 1, 0.12f, 28, 0.07f, 30, 1, 25, 70);
        // The shotgun's three muzzles are fanned out by Weapon: x -0.2, 0, 0.2 and yaw -8, 0, 8.
        Weapon("1002", WeaponType.Gun, "霰弹枪", 2, 0.8f, 15, 0.06f, 6, 3, 20, 80);
        Weapon("1003", WeaponType.Gun, "枪3", 1, 1.2f, 50, 0.4f, 5, 1, 35, 50);
        Weapon("1005", WeaponType.Gun, "SMG", 1, 0.08f, 20, 0.04f, 40, 1, 22, 80);
        Weapon("1011", WeaponType.Sword, "武士刀", 3, 0.6f, 3, 0.2f, 0, 0, 18, 100);
        Weapon("1012", WeaponType.Sword, "战锤", 4, 1f, 3.5f, 0.3f, 0, 0, 18, 100);
        Weapon("0007", WeaponType.Throwing, null, 5, 1f, 8, 0.6f, 0, 0, 20, 90);   // reach: the blast radius
        // This throwable has a hit of 0.
        Weapon("0008", WeaponType.Throwing, null, 5, 1f, 8, 0f, 0, 0, 20, 90);

        // Pickups: every item of LivePropValue, with its id and type.
        foreach (string id in new[] { "1001", "1004", "1002", "1011", "1003", "1012", "1005", "0001", "0002", "0003", "0004", "0005", "0006", "0007", "0008" })
        {
            // prop is declared inside the loop body, so each lambda below captures its own item.
            // The lookup happens once, at registration.
            PropProperties prop = LivePropValue.GetInstance().GetPropperties(id);
            Host.RegisterPrefab(prop.PickUpPath, () =>
            {
                // A radius of 0.5 with trigger true gives the pickup a trigger collider on layer
                // 12.
                GameObject go = Networked(prop.PickUpPath, 0.5f, true);
                go.tag = "Props";
                LivePickupItem item = go.AddComponent<LivePickupItem>();
                item.propId = prop.PropId;
                item.type = prop.PropType;
                return go;
            });
        }

        foreach (string fx in new[] { "Net_FX/FX_Fire", "Net_FX/FX_Smoke" })
        {
            // fx is the foreach variable, so each lambda keeps its own path. A path ending in
            // "Smoke" gets 8 and any other gets 2.
            Host.RegisterPrefab(fx, () =>
            {
                GameObject go = Networked(fx, 0, false);
                go.AddComponent<ParticleSystem>().Play();
                go.AddComponent<LiveThrowsFx>().destoryTimeMax = fx.EndsWith("Smoke") ? 8 : 2;   // stand-in values
                return go;
            });
        }
        Host.RegisterPrefab("Net_Other/BulletGun2", () =>
        {
            // The bullet is a plain object with no PhotonView, unlike the other Net_Other prefabs.
            GameObject go = new GameObject("BulletGun2");
            go.AddComponent<TrailRenderer>();
            go.AddComponent<LiveBullet>();
            return go;
        });
        Host.RegisterPrefab("Net_Other/Body", () =>
        {
            // The dummy and the wood case get a solid collider of radius 1 and stay on layer 0.
            GameObject go = Networked("Net_Other/Body", 1, false);
            go.AddComponent<LiveDummy>();
            return go;
        });
        Host.RegisterPrefab("Net_Other/WoodCase", () => Networked("Net_Other/WoodCase", 1, false));
    }

    /// <summary>
    /// The player holds its network view, movement, animation, sound, weapons and skin on one
    /// object. Hands, model, effects and the fist are children under ModelRoot and similar paths.
    /// </summary>
    static GameObject Player()
    {
        GameObject go = new GameObject("LivePlayer");
        go.tag = "Player";
        go.layer = 10;   // "Player"
        go.AddComponent<PhotonView>();
        go.AddComponent<PhotonTransformView>();
        go.AddComponent<CharacterController>().radius = 2.5f;   // stand-in size: the swords' rays run at y = 2
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        go.AddComponent<AudioListener>().enabled = false;   // the local player's is switched on
        LivePlayerManager manager = go.AddComponent<LivePlayerManager>();
        manager.PlayerUiPrefab = Resources.Load("Player/LivePlayerUI") as GameObject;
        LivePropsManager props = go.AddComponent<LivePropsManager>();
        go.AddComponent<LivePlayerAttack>();
        go.AddComponent<LiveAnimation>();

        LiveAudio audio = go.AddComponent<LiveAudio>();
        audio.isPlayAudio = true;
        // The index follows the weapons' anim values: 0 fist, 1 gun, 2 shotgun, 3 blade, 4 hammer,
        // 5 throw.
        audio.Attacks = new[] { Clip("AttackFist"), Clip("AttackGun"), Clip("AttackShotgun"), Clip("AttackBlade"), Clip("AttackHammer"), Clip("AttackThrow") };
        audio.AttackError = Clip("AttackError");
        audio.BeHit = Clip("BeHit");
        audio.Death = Clip("Death");
        audio.Pickup = Clip("Pickup");
        audio.Step = Clip("Step");
        audio.ReloadButtle = Clip("ReloadBullet");
        audio.NeedReload = Clip("NeedReload");
        audio.m_FootstepSounds = new[] { Clip("Footstep1"), Clip("Footstep2"), Clip("Footstep3") };
        audio._bloodFx = Build.Add<ParticleSystem>("FX_Blood", go);
        audio._pickFx = Build.Add<ParticleSystem>("FX_Pick", go);

        go.AddComponent<LivePlayerSkinManager>();
        go.AddComponent<LivePlayerSpeark>().speakClip = new[] { Clip("Speak1"), Clip("Speak2"), Clip("Speak3") };
        // The field control's renderer list holds just the model's SkinnedMeshRenderer.
        go.AddComponent<LivePlayerFieldControl>().renders = new Renderer[] { Build.Add<SkinnedMeshRenderer>("ModelRoot/Model", go) };
        Build.Add<LineRenderer>("FX_Line", go);
        // Both hand objects are built under ModelRoot and given to LivePropsManager. Each also
        // carries a LiveWeaponHand saying which side it is.
        props.leftWeapomHand = Build.Go("ModelRoot/HandLeft", go).transform;
        props.rightWeapomHand = Build.Go("ModelRoot/HandRight", go).transform;
        props.leftWeapomHand.gameObject.AddComponent<LiveWeaponHand>().hand = LiveWeaponHand.WeaponHand.left;
        props.rightWeapomHand.gameObject.AddComponent<LiveWeaponHand>().hand = LiveWeaponHand.WeaponHand.right;

        // The fist: always there, weapon "1000"; its own view gives HitPlayer the owner.
        GameObject fistGo = Build.Go("ModelRoot/WeaponFist", go);
        fistGo.AddComponent<PhotonView>();
        LiveWeaponFist fist = fistGo.AddComponent<LiveWeaponFist>();
        // The fist uses anim 0, the first Attacks clip, and has a magazine of 0.
        SetWeapon(fist, "1000", WeaponType.Sword, "拳头", string.Empty, "Sprite/kong", 0, 0.6f, 2, 0.05f, 0, 20, 90);   // stand-in values
        // The two hit points mirror each other at x ±0.3, 1 up and 0.6 forward.
        fist.hit1T = Point("Hit1", fistGo, new Vector3(0.3f, 1, 0.6f), 0);
        fist.hit2T = Point("Hit2", fistGo, new Vector3(-0.3f, 1, 0.6f), 0);
        return go;
    }

    static GameObject PlayerUi()
    {
        GameObject go = new GameObject("LivePlayerUI");
        LivePlayerUI ui = go.AddComponent<LivePlayerUI>();
        ui.PlayerNameText = Build.Add<Text>("Name", go);
        ui.PlayerHealthSlider = Build.Add<Slider>("Health", go);
        ui.PlayerStrengthSlider = Build.Add<Slider>("Strength", go);
        return go;
    }

    static void Weapon(string id, WeaponType type, string name, int anim, float interval, float reach, float hit, int magazine, int muzzles, float viewRadius, float viewAngle)
    {
        PropProperties prop = LivePropValue.GetInstance().GetPropperties(id);
        Host.RegisterPrefab(prop.ShowItemPath, () =>
        {
            GameObject go = Networked(prop.ShowItemPath, 0, false);
            go.layer = 12;   // "Weapon"
            // Gun builds LiveWeaponGun1 and Sword builds LiveWeaponSword1. Any other type builds
            // LiveWeaponThrows.
            LiveWeaponBase weapon = type == WeaponType.Gun ? go.AddComponent<LiveWeaponGun1>()
                : type == WeaponType.Sword ? (LiveWeaponBase)go.AddComponent<LiveWeaponSword1>() : go.AddComponent<LiveWeaponThrows>();
            go.AddComponent<LiveWeaponRPC>();
            // A null name falls back to the item's PropName. The throwables pass null.
            SetWeapon(weapon, id, type, name ?? prop.PropName, prop.PropRemark, prop.PropIconPath, anim, interval, reach, hit, magazine, viewRadius, viewAngle);
            if (type == WeaponType.Gun)
            {
                // Muzzles side by side, a shotgun's fanned out.
                Transform[] points = new Transform[muzzles];
                for (int i = 0; i < muzzles; i++)
                {
                    // side centres the muzzles around 0. For 3 muzzles it gives -1, 0, 1. For 1
                    // muzzle it gives 0, a single straight muzzle in the middle.
                    float side = i - (muzzles - 1) / 2f;
                    points[i] = Point("Muzzle" + i, go, new Vector3(side * 0.2f, 1, 1), side * 8);
                }
                ((LiveWeaponGun1)weapon).point = points;
            }
            else if (type == WeaponType.Throwing)
            {
                // The throwable gets a solid collider of radius 0.2 and a Rigidbody, so it flies
                // and lands as a physics body.
                Col(go, 0.2f, false);
                go.AddComponent<Rigidbody>();
                go.AddComponent<TrailRenderer>();
                go.AddComponent<AudioSource>();
                go.AddComponent<PhotonTransformView>();
                ((LiveWeaponThrows)weapon).audio1 = Clip("ThrowHit");
                ((LiveWeaponThrows)weapon).countDownTimeMax = 3;   // stand-in values; the throw lands about 10 ahead
                ((LiveWeaponThrows)weapon).forceForward = 6;
                ((LiveWeaponThrows)weapon).forceUp = 8;
            }
            return go;
        });
    }

    /// <summary>
    /// anim sets both the animator type and the audio index. attackSpeed and recoil are fixed at 1
    /// and 5. The magazine fills both the maximum and the current count, so a weapon starts loaded.
    /// </summary>
    static void SetWeapon(LiveWeaponBase weapon, string id, WeaponType type, string name, string remark, string icon, int anim, float interval, float reach, float hit, int magazine, float viewRadius, float viewAngle)
    {
        weapon.weaponId = id;
        weapon.weaponType = type;
        weapon.weaponName = name;
        weapon.weaponRemark = remark;
        weapon.iconPath = icon;
        weapon.animatorWeaponType = anim;
        weapon.audioIndex = anim;
        weapon.attackSpeed = 1;
        weapon.attackInterval = interval;
        weapon.shootDistance = reach;
        weapon.hitValue = hit;
        weapon.recoilVlaue = 5;
        weapon.bullteCountMax = magazine;
        weapon.bullteCountCurr = magazine;
        weapon.fieldViewRadius = viewRadius;
        weapon.fieldViewAngle = viewAngle;
        // The view height grows with the radius. A radius of 25 gives 10 + 6.25 = 16.25, and 18
        // gives 14.5.
        weapon.fieldViewHeigh = 10 + viewRadius / 4;
    }

    // A network object: PhotonView and, when radius > 0, a collider; a trigger goes on layer 12 ("Weapon"), which the weapons' rays skip.
    static GameObject Networked(string path, float radius, bool trigger)
    {
        // The name is the part after the first '/': "Net_FX/FX_Fire" becomes "FX_Fire". A path
        // without '/' gives IndexOf -1, so the whole path is kept.
        GameObject go = new GameObject(path.Substring(path.IndexOf('/') + 1));
        go.AddComponent<PhotonView>();
        // A radius of 0 adds no collider and leaves the layer unchanged.
        if (radius > 0)
        {
            Col(go, radius, trigger);
            go.layer = trigger ? 12 : 0;
        }
        return go;
    }

    /// <summary>
    /// Position and yaw are local to the parent. Only the y rotation is set.
    /// </summary>
    static Transform Point(string name, GameObject parent, Vector3 position, float yaw)
    {
        Transform t = Build.Go(name, parent).transform;
        t.localPosition = position;
        t.localEulerAngles = new Vector3(0, yaw, 0);
        return t;
    }

    static Collider Col(GameObject go, float radius, bool trigger)
    {
        Collider collider = go.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return collider;
    }

    static AudioClip Clip(string name)
    {
        // Each call makes a new clip, so the same name used twice gives two separate objects.
        return new AudioClip { name = name, length = 0.4f };   // stand-in length
    }
}
