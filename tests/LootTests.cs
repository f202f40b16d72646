/*
 * Tests of pickups, the bag, weapons, hits and the end of a match. Each test joins a match as the
 * existing device-alice character and walks pickups into the player with "meet" commands. It then
 * checks the bag and health values in the dumps, and the RPC log lines on the whole output. Meet
 * builds the pickup part of each script.
 */
using Xunit;

public class LootTests
{
    /// <summary>
    /// Unlike Play.ToMatch, this enters with an existing device character instead of creating one.
    /// </summary>
    const string ToMatch = "device device-alice; wait 1; click Canvas/LauncherView/Btns/MatchingBtn; wait 1; join Bob; wait 11; ";
    const string Health = "Canvas/LivePlayerUI(Clone)/Health: ";

    /// <summary>
    /// One "meet" command per pickup, in the order given, then a 0.1-second wait so the pickups are
    /// handled before the next command. For example, Meet("PropsFood") gives "meet
    /// Player/LivePlayer Net_Pickup/PropsFood; wait 0.1; ", and no arguments give only the wait.
    /// </summary>
    static string Meet(params string[] pickups)
    {
        string commands = "";
        foreach (string pickup in pickups)
        {
            commands += "meet Player/LivePlayer Net_Pickup/" + pickup + "; ";
        }
        return commands + "wait 0.1; ";
    }

    [Fact]
    public void PickedItemsHealAndDeathEndsTheMatchWithGold()
    {
        string screen = Play.Run(ToMatch + Meet("PropsFood", "PropsFood", "PropsMedicine") + "rpc Bob 1001 RPCBeHit 0.3 1 Bob; wait 0.1; show; "
            + "click Canvas/Tool/ListTool/Medicine; wait 2.2; show; rpc Bob 1001 RPCBeHit 0.99 1 Bob; wait 4.5; show; click Canvas/HUD/LeaveBtn; click Canvas/ConfirmBox/Background/Yes; wait 2; show");
        string[] shows = screen.Split("\nscene: ");
        // Two foods stack into one entry with count 2.
        Assert.Contains("Canvas/Tool/ListTool/Food/Count: 2", shows[1]);
        Assert.Contains("Canvas/Tool/ListTool/Medicine/Name: 急救箱", shows[1]);
        Assert.Contains(Health + "0.70", shows[1]);
        // The medicine, used 2.2 seconds before this dump, has restored health from 0.70 to 1.00
        // and is used up (count 0).
        Assert.Contains(Health + "1.00", shows[2]);
        Assert.Contains("Canvas/Tool/ListTool/Medicine/Count: 0", shows[2]);
        Assert.Contains("再接再厉！争取吃鸡！", shows[3]);
        Assert.Contains("Bob 击杀了Alice", shows[3]);
        // After death the player's drop crate and the carried food appear as scene objects.
        Assert.Contains("Net_Other/WoodCase at", shows[3]);
        Assert.Contains("Net_Pickup/PropsFood at", shows[3]);
        Assert.Contains("奖励     ：60", shows[3]);
        // The Launcher gold in shows[4] is the 60 reward of shows[3] added to 1000.
        Assert.Contains("Btns/Gold/GoldText: ：1060", shows[4]);
    }

    [Fact]
    public void TheBagTakesSixKindsAndTwoWeaponsAndALevelledGunShoots()
    {
        // Thirteen pickups go in, but the bag dump shows slots (0) to (7). Food takes one slot
        // with count 2, the smoke grenade is absent, and only the shotgun and the katana take the
        // two weapon slots.
        string screen = Play.Run(ToMatch + Meet("PropsFood", "PropsFood", "PropsMedicine", "PropsLight", "PropsDef1", "PropsGrenade", "PropsWeapons", "PropsSmokeGrenade",
            "WeasDoublebarrelShotgun", "WeasSA_Wep_Katana", "WeasAssaultRifle01", "WeasDoublebarrelShotgun", "WeasDoublebarrelShotgun")
            + "click Canvas/PackgeBtn; wait 0.1; show; spawn Bob Player/LivePlayer1 -67.2 21; click \"Canvas/Packge/PropItem (6)\"; click Canvas/Packge/Use; wait 0.1; "
            + "touch AttackJoystick2 down; wait 0.3; touch AttackJoystick2 up; wait 0.3; show");
        string[] shows = screen.Split("\nscene: ");
        Assert.Contains("Canvas/Packge/PropItem (0)/Name: 食物", shows[1]);
        Assert.Contains("Canvas/Packge/PropItem (0)/Count: 2", shows[1]);
        Assert.Contains("Canvas/Packge/PropItem (5)/Name: 弹药箱", shows[1]);
        Assert.DoesNotContain("烟雾弹", shows[1]);
        Assert.Contains("Canvas/Packge/PropItem (6)/Name: 霰弹枪", shows[1]);
        Assert.Contains("Canvas/Packge/PropItem (7)/Name: 武士刀", shows[1]);
        // The second RPCBeHit argument is 3 here, while unlevelled shots elsewhere in this file
        // send 1.
        Assert.Contains("RPC RPCBeHit(0.06, 3, Alice) to Bob", screen);
        // Only checks that a number precedes the slash, whatever the bullet count.
        Assert.Matches("BullteCountText: [0-9]+/", shows[2]);
    }

    [Fact]
    public void HitsScaleWithTheWeaponLevelAndTheDefenceItemHalvesThem()
    {
        string screen = Play.Run(ToMatch + Meet("PropsDef1") + "rpc Bob 1001 RPCBeHit 0.3 3 Bob; wait 0.1; show; click Canvas/Tool/ListTool/Food; wait 1.1; rpc Bob 1001 RPCBeHit 0.3 1 Bob; wait 0.1; show");
        string[] shows = screen.Split("\nscene: ");
        Assert.Contains(Health + "0.65", shows[1]);
        Assert.Contains(Health + "0.50", shows[2]);
    }

    [Fact]
    public void UsingRefusesWhatCannotBeUsedAndTheGunReloadsFromTheAmmoBox()
    {
        // shows[1] to shows[3] each hold one refusal, in order: Use with nothing selected, Use on
        // slot (0), and Use on slot (1) while the move stick is held. Then the shotgun fires with
        // the attack stick held down.
        string screen = Play.Run(ToMatch + Meet("PropsWeapons", "PropsMedicine", "WeasDoublebarrelShotgun") + "click Canvas/PackgeBtn; click Canvas/Packge/Use; wait 0.1; show; "
            + "click \"Canvas/Packge/PropItem (0)\"; click Canvas/Packge/Use; wait 0.1; show; stick MoveJoystick 1 0; wait 0.3; click \"Canvas/Packge/PropItem (1)\"; click Canvas/Packge/Use; wait 0.1; show; "
            + "stick MoveJoystick 0 0; click Canvas/Weapons/ListTool/Weapon1; wait 0.1; touch AttackJoystick2 down; wait 3; show; wait 3; show");
        string[] shows = screen.Split("\nscene: ");
        Assert.Contains("ErrorMessage: 请先选中物品！", shows[1]);
        Assert.Contains("ErrorMessage: 近战武器可不能上子弹哦！", shows[2]);
        Assert.Contains("ErrorMessage: 本道具需要保持站立状态使用。", shows[3]);
        // After 3 seconds of holding fire the gun is full at 6/6. After 3 more seconds it is empty
        // at 0/6 and the ammo box is reported short.
        Assert.Contains("BullteCountText: 6/6", shows[4]);
        Assert.Contains("Canvas/Tool/ListTool/Food/Count: 0", shows[4]);
        Assert.Contains("ErrorMessage: 弹药箱 数量不足！", shows[5]);
        Assert.Contains("BullteCountText: 0/6", shows[5]);
    }

    [Fact]
    public void EachPunchOfTheFistHitsAfterItsShortDelay()
    {
        string screen = Play.Run(ToMatch + "spawn Bob Player/LivePlayer1 -67.2 15.5; touch AttackJoystick2 down; wait 0.1; touch AttackJoystick2 up; wait 1.5; touch AttackJoystick2 down; wait 0.1; touch AttackJoystick2 up; wait 0.3");
        // During the 1.5-second wait after the first punch exactly two 0.05 hits are logged.
        // Another hit follows in the final 0.3-second wait after the second punch.
        Assert.Matches("wait 1.5\n(RPC RPCBeHit\\(0.05, 1, Alice\\) to Bob\n){2}(.|\n)*wait 0.3\nRPC RPCBeHit", screen);
    }

    [Fact]
    public void TheLastPlayerAliveWins()
    {
        // Once the opponent leaves, only this player is alive. The Rank view afterwards shows a
        // best count of 8.
        string screen = Play.Run(ToMatch + "spawn Bob Player/LivePlayer1 -60 11; wait 20; leave Bob; wait 1.5; show; click Canvas/HUD/LeaveBtn; click Canvas/ConfirmBox/Background/Yes; wait 2; click Canvas/LauncherView/Btns/RankBtn; wait 1; show");
        string[] shows = screen.Split("\nscene: ");
        Assert.Contains("恭喜你，请吃鸡！", shows[1]);
        Assert.Contains("PlayerRankItem/BestCountText: 8", shows[2]);
    }

    [Fact]
    public void LookShowsWhatTheScenesDrawAndHiddenButtonsTakeNoClick()
    {
        string screen = Play.Run(ToMatch + "meet Player/LivePlayer Scene/House2; wait 1; look Scene/House2/Ceiling; meet Player/LivePlayer Scene/House2 exit; wait 1; look Scene/House2/Ceiling; "
            + "meet Player/LivePlayer Scene/HouseBest stay; wait 0.1; look Scene/HouseBest/Floor1; look Scene/HouseBest/Floor2; look Scene/River; wait 1; look Scene/River; "
            + Meet("PropsFood") + "click Canvas/PackgeBtn; look \"Canvas/Packge/PropItem (0)/Icon\"; click Canvas/Tool/mic/Child/Btn1; "
            + "spawn Bob Player/LivePlayer1 5 5; spawn Bob Net_Weapon/SA_Wep_Katana 0 0; rpc Bob 2001 SetWeaponParent 2003 0; look Player/LivePlayer1/ModelRoot/HandRight/Net_Weapon/SA_Wep_Katana");
        Assert.Contains("Scene/House2/Ceiling: active at (-30.0, 0.0, 15.0) y 0; MeshRenderer shown alpha 0.40", screen);
        Assert.Contains("Scene/House2/Ceiling: active at (-30.0, 0.0, 15.0) y 0; MeshRenderer shown alpha 1.00", screen);
        Assert.Contains("Scene/HouseBest/Floor1: active at (-20.0, 0.0, -25.0) y 0; MeshRenderer shown alpha 1.00 shader Mobile/Diffuse", screen);
        Assert.Contains("Scene/HouseBest/Floor2: active at (-20.0, 0.0, -25.0) y 0; MeshRenderer hidden", screen);
        // The river's texture offset moves from 0.9 to 1.1 across the one-second wait.
        Assert.Matches("River: .* offset \\(0.9, 0.0\\)\n(.|\n)*River: .* offset \\(1.1, 0.0\\)", screen);
        Assert.Contains("Icon: active at (0.0, 0.0, 0.0) y 0; Image shown alpha 1.00 sprite Sprite/shiwu", screen);
        // A click on an inactive button is refused with a "?" line, and its sound never plays.
        Assert.Contains("? Canvas/Tool/mic/Child/Btn1 is not active", screen);
        Assert.DoesNotContain("Sound: Speak1", screen);
        // SetWeaponParent puts the katana under Bob's right hand, so it takes Bob's spawn position
        // (5, 0, 5).
        Assert.Contains("HandRight/Net_Weapon/SA_Wep_Katana: active at (5.0, 0.0, 5.0)", screen);
    }

    [Fact]
    public void OthersSyncedDeathsLowerTheLiveCountAndTheLastAliveWins()
    {
        // Three players are in the match. Each of the two others raises the live count with
        // ChangePlayerCountRPC and then reports death by syncing one of its views.
        string screen = Play.Run("device device-alice; wait 1; click Canvas/LauncherView/Btns/MatchingBtn; wait 1; join Bob; join Carol; wait 11; spawn Bob Player/LivePlayer 5 5; spawn Carol Player/LivePlayer1 -10 8; "
            + "rpc Bob 1 ChangePlayerCountRPC 1; rpc Carol 1 ChangePlayerCountRPC 1; sync Bob 3001 false 0.0 0.5 0 true true; wait 2; show; sync Carol 3001 false 0.0 0.5 0 true true; wait 2; show; sync Bob 2001 false 0.0 0.5 0 true true; wait 2; show; join Dave");
        string[] shows = screen.Split("\nscene: ");
        // Bob's first sync names view 3001, which does not belong to him, so it is rejected and
        // the count stays at 3. Carol's 3001 lowers it to 2, and Bob's 2001 leaves this player as
        // the winner.
        Assert.Contains("SyncFrom Bob: no view 3001 of that player", shows[0]);
        Assert.Contains("存活：3", shows[1]);
        Assert.Contains("存活：2", shows[2]);
        Assert.Contains("恭喜你，请吃鸡！", shows[3]);
        Assert.Contains("Canvas/GameOverUI/Ranking: 排名：1", shows[3]);
        // Once the match is over, a late join is refused.
        Assert.Contains("AddPlayer Dave: the room is closed or full", shows[3]);
    }

    [Fact]
    public void TheAttackStickTurnsThePlayerOutsideItsDeadZoneAndTheShotHits()
    {
        string screen = Play.Run(ToMatch + "spawn Bob Player/LivePlayer1 -55 11; " + Meet("WeasDoublebarrelShotgun") + "click Canvas/Weapons/ListTool/Weapon1; stick AttackJoystick2 0.3 0; wait 1; look Player/LivePlayer; "
            + "click Canvas/Setting/SettingBtn; set Canvas/Setting/SettingUI/RotationSlider 2; stick AttackJoystick2 1 0; wait 1; look Player/LivePlayer; wait 2; touch AttackJoystick2 down; wait 0.3; touch AttackJoystick2 up; wait 0.3");
        // At 0.3 the attack stick lies inside its dead zone and the facing stays y 0. At full
        // deflection, after the rotation setting is lowered to 2, the facing is a two-digit y from
        // 10 to 89.
        Assert.Matches("Player/LivePlayer: active at .* y 0\n(.|\n)*Player/LivePlayer: active at .* y [1-8][0-9]\n", screen);
        Assert.Contains("RPC RPCBeHit(0.06, 1, Alice) to Bob", screen);
    }
}
