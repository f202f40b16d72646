using Xunit;

public class LootTests
{
    const string ToMatch = "device device-alice; wait 1; click Canvas/LauncherView/Btns/MatchingBtn; wait 1; join Bob; wait 11; ";
    const string Health = "Canvas/LivePlayerUI(Clone)/Health: ";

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
        Assert.Contains("Canvas/Tool/ListTool/Food/Count: 2", shows[1]);
        Assert.Contains("Canvas/Tool/ListTool/Medicine/Name: 急救箱", shows[1]);
        Assert.Contains(Health + "0.70", shows[1]);
        Assert.Contains(Health + "1.00", shows[2]);
        Assert.Contains("Canvas/Tool/ListTool/Medicine/Count: 0", shows[2]);
        Assert.Contains("再接再厉！争取吃鸡！", shows[3]);
        Assert.Contains("Bob 击杀了Alice", shows[3]);
        Assert.Contains("Net_Other/WoodCase at", shows[3]);
        Assert.Contains("Net_Pickup/PropsFood at", shows[3]);
        Assert.Contains("奖励     ：60", shows[3]);
        Assert.Contains("Btns/Gold/GoldText: ：1060", shows[4]);
    }

    [Fact]
    public void TheBagTakesSixKindsAndTwoWeaponsAndALevelledGunShoots()
    {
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
        Assert.Contains("RPC RPCBeHit(0.06, 3, Alice) to Bob", screen);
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
        string screen = Play.Run(ToMatch + Meet("PropsWeapons", "PropsMedicine", "WeasDoublebarrelShotgun") + "click Canvas/PackgeBtn; click Canvas/Packge/Use; wait 0.1; show; "
            + "click \"Canvas/Packge/PropItem (0)\"; click Canvas/Packge/Use; wait 0.1; show; stick MoveJoystick 1 0; wait 0.3; click \"Canvas/Packge/PropItem (1)\"; click Canvas/Packge/Use; wait 0.1; show; "
            + "stick MoveJoystick 0 0; click Canvas/Weapons/ListTool/Weapon1; wait 0.1; touch AttackJoystick2 down; wait 3; show; wait 3; show");
        string[] shows = screen.Split("\nscene: ");
        Assert.Contains("ErrorMessage: 请先选中物品！", shows[1]);
        Assert.Contains("ErrorMessage: 近战武器可不能上子弹哦！", shows[2]);
        Assert.Contains("ErrorMessage: 本道具需要保持站立状态使用。", shows[3]);
        Assert.Contains("BullteCountText: 6/6", shows[4]);
        Assert.Contains("Canvas/Tool/ListTool/Food/Count: 0", shows[4]);
        Assert.Contains("ErrorMessage: 弹药箱 数量不足！", shows[5]);
        Assert.Contains("BullteCountText: 0/6", shows[5]);
    }

    [Fact]
    public void TheLastPlayerAliveWins()
    {
        string screen = Play.Run(ToMatch + "spawn Bob Player/LivePlayer1 -60 11; wait 20; leave Bob; wait 1.5; show; click Canvas/HUD/LeaveBtn; click Canvas/ConfirmBox/Background/Yes; wait 2; click Canvas/LauncherView/Btns/RankBtn; wait 1; show");
        string[] shows = screen.Split("\nscene: ");
        Assert.Contains("恭喜你，请吃鸡！", shows[1]);
        Assert.Contains("奖励     ：60", shows[1]);
        Assert.Contains("Btns/Gold/GoldText: ：1060", shows[2]);
        Assert.Contains("PlayerRankItem/BestCountText: 8", shows[2]);
    }
}
