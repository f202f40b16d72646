/*
 * Tests of matchmaking from the Launcher: the button's states while waiting, cancelling,
 * restarting after a dropped connection, and refusals caused by edited table data. Each test runs
 * its own game process through Play.Run.
 */
using Xunit;

public class MatchTests
{
    [Fact]
    public void MatchingStartsTheMatchOnceTheTimeHasPassedWithEnoughPlayers()
    {
        // shows[1] is taken at once, shows[2] one second later and shows[3] after 11 more seconds
        // with only one player, still in the Launcher. A second player joining then starts
        // GameSceneBig within a second (shows[4]).
        string screen = Play.Run(Play.Matching + "show; wait 1; show; wait 11; show; join Bob; wait 1; show");
        string[] shows = screen.Split("\nscene: ");
        Assert.Contains("MatchingBtn: 等待中...", shows[1]);
        Assert.Contains("MatchingBtn: 放弃匹配", shows[2]);
        Assert.StartsWith("Launcher", shows[3]);
        Assert.StartsWith("GameSceneBig", shows[4]);
        Assert.Contains("击杀：0 -- 存活：", shows[4]);
        Assert.Contains("LivePlayerUI(Clone)/Name: abc", shows[4]);
        Assert.Contains("Net_Pickup/", shows[4]);
    }

    [Fact]
    public void MatchingAgainLeavesTheRoom()
    {
        string screen = Play.Run(Play.Matching + "wait 1; click Canvas/LauncherView/Btns/MatchingBtn; wait 1; show");
        Assert.Contains("MatchingBtn: 匹配", screen);
    }

    [Fact]
    public void ADroppedConnectionLetsMatchingStartAgainWithAFreshWait()
    {
        // After the drop, matching starts again with the second player joining at once. Five
        // seconds later it is still the Launcher with the cancel label, so the match-start wait
        // began afresh.
        string screen = Play.Run("device device-alice; wait 1; click Canvas/LauncherView/Btns/MatchingBtn; set Canvas/LauncherView/Btns/DropdownServer 2; wait 2; click Canvas/LauncherView/Btns/MatchingBtn; wait 6; drop; wait 1; "
            + "click Canvas/LauncherView/Btns/MatchingBtn; wait 1; join Bob; wait 5; show");
        Assert.Contains("MatchingBtn: 放弃匹配", screen);
        Assert.Contains("scene: Launcher", screen);
    }

    /// <summary>
    /// Each row edits data/tables.json before start. Play.Run replaces "row" with "changed", and
    /// the refusal "message" must be shown. The first row's text runs into the next record's
    /// deviceId, so only the Remark just before device-bob changes.
    /// </summary>
    [Theory]
    [InlineData("\"Remark\": \"\" },\n    { \"deviceId\": \"device-bob\"", "\"Remark\": \"Plugin\" },\n    { \"deviceId\": \"device-bob\"", "疑似使用非正常版本，请联系官方确认。")]
    [InlineData("\"gold\": 1000", "\"gold\": -1", "疑似使用非正常版本，请联系官方确认。")]
    [InlineData("\"version\": \"2.2\"", "\"version\": \"2.3\"", "客户端版本不一致，请先更新游戏。")]
    public void MatchingRefusesAFlaggedPlayerOrAnotherVersion(string row, string changed, string message)
    {
        string screen = Play.Run("device device-alice; wait 1; click Canvas/LauncherView/Btns/MatchingBtn; wait 1; show", "", row, changed);
        Assert.Contains("Canvas/ErrorMessage: " + message, screen);
        // The waiting label never appears, so matching did not begin.
        Assert.DoesNotContain("等待中", screen);
    }
}
