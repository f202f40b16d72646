/*
 * End-to-end tests of the poison circle, the settings panel, reconnecting after a dropped
 * connection and fast join after death. Each test runs one game process through Play.Run with the
 * shared Play.ToMatch prefix and splits the captured output at each "\nscene: " into one piece per
 * "show" dump. Output from "look" commands and logs printed before a show lands at the end of the
 * previous piece. So look results that come before the first show are checked in shows[0].
 */
using Xunit;

public class CircleTests
{
    /// <summary>
    /// Path prefix of the spawned player bar, whose Health and Strength values are compared as
    /// two-decimal text.
    /// </summary>
    const string Bar = "Canvas/LivePlayerUI(Clone)/";

    [Fact]
    public void OutsideTheShrunkCircleStrengthGoesThenHealth()
    {
        // The looks and shows come in this order: MaxCircle look, then six shows. Between them are
        // a 61-second walk to the right, a stop, a 6-second wait, an 8-second walk back and short
        // waits. The second Blood look sits just before the fifth show, so its output falls in
        // shows[4].
        string screen = Play.Run(Play.ToMatch + "spawn Bob Player/LivePlayer 0 0; rpc Bob 1 ChangePlayerCountRPC 1; wait 35; look PoisonCircle/MaxCircle; show; stick MoveJoystick 1 0; wait 61; show; wait 23; stick MoveJoystick 0 0; "
            + "wait 25; look MainCamera/Blood; look PoisonCircle/MaxCircle; show; wait 6; show; stick MoveJoystick -1 0; wait 8; stick MoveJoystick 0 0; wait 1; look MainCamera/Blood; show; wait 2; show");
        string[] shows = screen.Split("\nscene: ");
        Assert.Contains("ErrorMessage: 安全区已刷新，毒圈还有60秒开始扩散。", shows[1]);
        Assert.Contains("ErrorMessage: 毒圈开始扩散，请尽快进入白圈内。", shows[2]);
        Assert.Contains("缩圈完毕", shows[2]);
        Assert.Contains("MaxCircle: active at (0.0, 0.0, 0.0) y 0; LineRenderer shown alpha 1.00 shader Mobile/Particles/Additive offset (0.0, 0.0), 129 points from (450.0, 0.0, 0.0)", shows[0]);
        Assert.Contains("points from (300.0, 0.0, 0.0)", shows[2]);
        Assert.Contains("MainCamera/Blood: active at (0.0, 0.0, 0.0) y 0; SpriteRenderer shown", shows[2]);
        Assert.Contains("MainCamera/Blood: inactive at (0.0, 0.0, 0.0) y 0; SpriteRenderer hidden", shows[4]);
        // Outside the circle Strength drains first: 0.55 and then 0.00, while Health is still 1.00
        // in shows[3] and only falls to 0.58 in shows[4].
        Assert.Contains(Bar + "Health: 1.00", shows[3]);
        Assert.Contains(Bar + "Strength: 0.55", shows[3]);
        Assert.Contains(Bar + "Health: 0.58", shows[4]);
        Assert.Contains(Bar + "Strength: 0.00", shows[4]);
        // Health is 0.15 both in shows[5] and in shows[6], two seconds later, so it no longer
        // drops once the player has walked back.
        Assert.Contains(Bar + "Health: 0.15", shows[5]);
        Assert.Contains(Bar + "Health: 0.15", shows[6]);
    }

    [Fact]
    public void LeavingReturnsToTheMenuAndTheSettingsAreKept()
    {
        string screen = Play.Run(Play.ToMatch + "click Canvas/Setting/SettingBtn; wait 0.1; show; set Canvas/Setting/SettingUI/AreaSlider 0.7; set Canvas/Setting/SettingUI/RotationSlider 8; click Canvas/Tool/mic; click Canvas/Tool/mic/Child/Btn2; "
            + "click Canvas/HUD/LeaveBtn; show; click Canvas/ConfirmBox/Background/Yes; wait 2; show; click Canvas/LauncherView/Btns/MatchingBtn; wait 1; join Carol; wait 11; click Canvas/Setting/SettingBtn; wait 0.1; show");
        string[] shows = screen.Split("\nscene: ");
        Assert.Contains("Canvas/Setting/SettingUI/AreaSlider: 0.45", shows[1]);
        Assert.Contains("Canvas/Setting/SettingUI/RotationSlider: 6.00", shows[1]);
        // Checked on the whole output, because the sound log line is printed between dumps, not
        // inside one.
        Assert.Contains("Sound: Speak2 (Player/LivePlayer)", screen);
        Assert.Contains("是否退出当前房间？", shows[2]);
        Assert.StartsWith("Launcher", shows[3]);
        Assert.StartsWith("GameSceneBig", shows[4]);
        Assert.Contains("Canvas/Setting/SettingUI/AreaSlider: 0.70", shows[4]);
        Assert.Contains("Canvas/Setting/SettingUI/RotationSlider: 8.00", shows[4]);
    }

    [Fact]
    public void ALostConnectionRejoinsTheMatchWithItsState()
    {
        string screen = Play.Run(Play.ToMatch + "meet Player/LivePlayer Net_Pickup/PropsFood; meet Player/LivePlayer Net_Pickup/WeasSA_Wep_SledgeHammer; meet Player/LivePlayer Net_Pickup/WeasDoublebarrelShotgun; wait 0.1; "
            + "click Canvas/PackgeBtn; click \"Canvas/Packge/PropItem (7)\"; click Canvas/Packge/Drop; click Canvas/PackgeBtn; click Canvas/Weapons/ListTool/Weapon1; "
            + "stick MoveJoystick 1 0; wait 1; stick MoveJoystick 0 0; rpc Bob 1001 RPCBeHit 0.3 1 Bob; wait 1; show; drop; wait 1; show; click Canvas/ConfirmBox/Background/Yes; wait 3; show; "
            + "sync Bob 2 200.0 100.0 10,1,10 20,1,20 1 false 30.0 0.0 0.0 false true 300.0 0,0,0; wait 0.1; look PoisonCircle/MaxCircle");
        string[] shows = screen.Split("\nscene: ");
        string place = shows[1].Substring(shows[1].IndexOf(Bar + "Health: "));
        place = place.Substring(0, place.IndexOf('\n'));
        // A 0.3 hit from full health leaves 0.70.
        Assert.Contains(Bar + "Health: 0.70", place);
        Assert.StartsWith("Launcher", shows[2]);
        Assert.Contains("是否重新加入游戏？", shows[2]);
        Assert.StartsWith("GameSceneBig", shows[3]);
        Assert.Contains(place, shows[3]);
        Assert.Contains("Canvas/Tool/ListTool/Food/Name: 食物", shows[3]);
        Assert.DoesNotContain("Net_Weapon/SA_Wep_SledgeHammer at (0.0, 0.0, 0.0)", shows[3]);
        // No text containing "Error" may appear anywhere in the run, not only in the dumps.
        Assert.DoesNotContain("Error", screen);
        // The sync command carries 200.0 and 10,1,10. They come back as the first circle point's x
        // and as the circle's position, so the rejoined client takes the circle state from the
        // sync.
        Assert.Contains("PoisonCircle/MaxCircle: active at (10.0, 1.0, 10.0) y 0; LineRenderer shown alpha 1.00 shader Mobile/Particles/Additive offset (0.0, 0.0), 129 points from (200.0, 0.0, 0.0)", shows[3]);
    }

    [Fact]
    public void NoToRejoiningStaysInTheMenu()
    {
        string screen = Play.Run(Play.ToMatch + "drop; wait 1; click Canvas/ConfirmBox/Background/No; drop; wait 2; show");
        // Only the last dump is searched, so the rejoin prompt raised by the first drop, which was
        // answered No, does not count.
        Assert.DoesNotContain("Background/Remark: 是否重新加入游戏？", screen.Substring(screen.LastIndexOf("scene: ")));
        Assert.Contains("scene: Launcher", screen);
    }

    [Fact]
    public void FastJoinAfterDeathStartsANewMatch()
    {
        string screen = Play.Run(Play.ToMatch + "rpc Bob 1001 RPCBeHit 0.99 1 Bob; wait 1; click Canvas/GameOverUI/FastJoinBtn; wait 2; show");
        // The trailing "\n" stops "GameSceneBig" from matching: fast join must open GameScene
        // itself.
        Assert.Contains("scene: GameScene\n", screen);
        Assert.Contains("创建一个新玩家，场景名GameScene\n", screen);
    }
}
