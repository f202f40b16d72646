/*
 * Tests of the LiveLauncher scene, opened directly with "scene LiveLauncher" instead of going
 * through the matching menu, and of the debug scripts in the Test scene. Each run connects to a
 * typed address, then checks the match mode's respawn or spawn point, or the debug scripts' log
 * output.
 */
using Xunit;

public class LiveLauncherTests
{
    const string ToLiveLauncher = "device device-alice; wait 1; scene LiveLauncher; wait 1; ";
    const string Die = "rpc Bob 1001 RPCBeHit 2.5 1 Bob; ";

    [Fact]
    public void LiveLauncherConnectsToTheTypedAddressAndStartsTheMatch()
    {
        string screen = Play.Run(ToLiveLauncher + "show; set Canvas/LiveLauncherUI/ServerDropdown 3; wait 1; set Canvas/LiveLauncherUI/ServerDropdown 4; type Canvas/IpInput game.example; click Canvas/ConnectBtn; wait 1; "
            + "type Canvas/IpInput 127.0.0.1; click Canvas/ConnectBtn; wait 2; show");
        string[] shows = screen.Split("\nscene: ");
        // Before anything is typed, the address field already holds 192.168.1.104.
        Assert.Contains("Canvas/IpInput: [192.168.1.104]", shows[1]);
        Assert.Matches("ServerDropdown 3\nLoader: stopped", screen);
        Assert.Matches("game.example\n> click Canvas/ConnectBtn\nLoader: spinning\nLoader: stopped", screen);
        Assert.StartsWith("GameScene\n", shows[2]);
        Assert.Contains("Canvas/HUD/Tip: 小心毒圈  (glyphs at x 0 3 6 9)", shows[2]);
        Assert.Contains("Canvas/LivePlayerUI(Clone)/Name: Alice", shows[2]);
    }

    [Fact]
    public void TimeModeBringsTheDeadBackAfterFiveSeconds()
    {
        string screen = Play.Run(ToLiveLauncher + "set Canvas/LiveLauncherUI/ModeDropdown 1; type Canvas/IpInput 127.0.0.1; click Canvas/ConnectBtn; wait 2; join Bob; wait 1; " + Die + "wait 4; show; wait 2; show");
        string[] shows = screen.Split("\nscene: ");
        Assert.Contains("Canvas/LivePlayerUI(Clone)/Health: 0.00", shows[1]);
        Assert.Contains("Canvas/LivePlayerUI(Clone)/Health: 1.00", shows[2]);
    }

    [Fact]
    public void TeamModeSpawnsAndRevivesTheRedSideAtItsPoint()
    {
        string screen = Play.Run(ToLiveLauncher + "set Canvas/LiveLauncherUI/ModeDropdown 2; type Canvas/IpInput 127.0.0.1; click Canvas/ConnectBtn; wait 2; show; stick MoveJoystick 1 0; wait 1; stick MoveJoystick 0 0; join Bob; " + Die + "wait 1; show; wait 6; show");
        string[] shows = screen.Split("\nscene: ");
        // The suffix [1-3] accepts any of three numbered player objects at the red point x -54.
        // After the move it must not be there (shows[2]), and six seconds after death it must be
        // back (shows[3]).
        Assert.Matches("Player/LivePlayer[1-3] at \\(-54.0, 0.0, 0.0\\)", shows[1]);
        Assert.DoesNotMatch("Player/LivePlayer[1-3] at \\(-54.0, 0.0, 0.0\\)", shows[2]);
        Assert.Matches("Player/LivePlayer[1-3] at \\(-54.0, 0.0, 0.0\\)", shows[3]);
    }

    [Fact]
    public void TheDebugScriptsAnswerInTheTestScene()
    {
        string screen = Play.Run("device device-alice; wait 1; click Canvas/LauncherView/Btns/MatchingBtn; wait 1; join Bob; wait 11; drop; wait 2; scene Test; wait 1; gui 云逻辑; click Canvas/LongPress; press Canvas/LongPress 1; mouse; meet TestPhysical TestAI; "
            + "set Canvas/Lag/LagSlider 120; set Canvas/Lag/JitterSlider 30; set Canvas/Lag/LossSlider 5; click Canvas/Lag/Toggle; wait 1; show; gui 断线重连; wait 3; show");
        string[] shows = screen.Split("\nscene: ");
        Assert.Matches("click Canvas/LongPress\n点击", screen);
        Assert.Matches("press Canvas/LongPress 1\n长安", screen);
        Assert.Contains("Sound: TestClip (TestAudio)", screen);
        Assert.Contains("TestAI (Collider)", screen);
        // 240 and 60 are twice the 120 lag and 30 jitter set on the sliders.
        Assert.Contains("Rtt: 240 +/- 60", shows[1]);
        // The reconnect GUI button in the Test scene leads back into GameSceneBig.
        Assert.StartsWith("GameSceneBig", shows[2]);
    }
}
