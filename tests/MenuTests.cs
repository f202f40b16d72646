/*
 * Tests of the Launcher menu: creating a character on a new device, the name rules, skins, the
 * shop, the leaderboard and friends. Scripts without a "device" command start as a device with no
 * character. Outputs are split on "scene: Launcher", so shows[n] is the n-th Launcher dump.
 */
using Xunit;

public class MenuTests
{
    const string Btns = "Canvas/LauncherView/Btns/";

    [Fact]
    public void NewDeviceCreatesACharacterAndTheMenuFindsItAgain()
    {
        // The typed name "  abc " is stored as "abc". The server dropdown starts at 4, and the
        // value 2 survives reloading the Launcher.
        string screen = Play.Run("wait 1; show; scene Launcher; wait 1; type Canvas/LauncherView/Btns/InputName/InputField \"  abc \"; click Canvas/LauncherView/Btns/InputName/EnterName; wait 1; click Canvas/LauncherView/Btns/RankBtn; wait 1; show; set Canvas/LauncherView/Btns/DropdownServer 2; wait 1; scene Launcher; wait 1; show; click Canvas/LauncherView/Btns/ExitBtn; show; click Canvas/ConfirmBox/Background/Yes; show");
        string[] shows = screen.Split("scene: Launcher");
        Assert.Contains(Btns + "Version: 版本号：2.2", shows[1]);
        Assert.Contains("Canvas/LauncherView/SystemMessageBackground/SystemMessage: 公告\\n", shows[1]);
        Assert.Contains(Btns + "Gold/GoldText: ：0", shows[1]);
        Assert.Contains(Btns + "InputName/InputField: []", shows[1]);
        Assert.Contains(Btns + "DropdownServer: 4", shows[1]);
        Assert.Contains(Btns + "PlayerName: abc", shows[2]);
        Assert.Contains("新建角色成功！", shows[2]);
        Assert.DoesNotContain("InputName/InputField", shows[2]);
        Assert.Contains("PlayerRankItem/BestProportion: 0%", shows[2]);
        Assert.Contains(Btns + "PlayerName: abc", shows[3]);
        Assert.Contains(Btns + "DropdownServer: 2", shows[3]);
        // The connect log line follows the wait after the server change.
        Assert.Matches("DropdownServer 2\n> wait 1\n连接ToPhoton", screen);
        Assert.DoesNotContain("InputName/InputField", shows[3]);
        Assert.Contains("是否真的退出游戏？", shows[4]);
        // Four Launcher dumps give five pieces, so the show after confirming exit adds no Launcher
        // dump.
        Assert.Equal(5, shows.Length);
    }

    [Theory]
    [InlineData("", "名字不能为空!")]
    [InlineData("abcdefg", "名字不能超过6个字呢！")]
    [InlineData("Alice", "该名称已存在！")]
    public void NameRulesRefuseABadName(string name, string message)
    {
        // The three refused names: empty, seven characters where six is the limit, and a name an
        // existing character already has. The name field must still be shown afterwards.
        string screen = Play.Run("wait 1; type Canvas/LauncherView/Btns/InputName/InputField \"" + name + "\"; click Canvas/LauncherView/Btns/InputName/EnterName; wait 1; show");
        Assert.Contains("Canvas/ErrorMessage: " + message, screen);
        Assert.Contains(Btns + "InputName/InputField", screen);
    }

    [Fact]
    public void AnOwnedSkinFurtherDownTheListIsChosen()
    {
        string screen = Play.Run("device device-alice; wait 1; click Canvas/LauncherView/Btns/SkinBtn; wait 1; click \"Canvas/SkinView/SelectSkinView/Scroll View/Viewport/Content/SKinItem(Clone)#3/Choose\"");
        // Choosing the item addressed as "#3" logs skin number 02.
        Assert.Contains("Analytics: ChooseSkin SkinNo=02", screen);
    }

    [Fact]
    public void ShopLeaderboardAndFriendsWork()
    {
        // A 100-gold skin bought with enough gold leaves 20, and a second purchase fails. Carol is
        // not found until she comes online, and Dave is never found. Joining Alice's room from the
        // friend list switches the matching button to its cancel label; clicking it again puts it
        // back.
        string screen = Play.Run("device device-bob; wait 1; click Canvas/LauncherView/Btns/SkinBtn; wait 1; show; click \"Canvas/SkinView/SelectSkinView/Scroll View/Viewport/Content/SKinItem(Clone)/Buy\"; wait 1; show; "
            + "click \"Canvas/SkinView/SelectSkinView/Scroll View/Viewport/Content/SKinItem(Clone)/Buy\"; wait 0.2; show; "
            + "click Canvas/LauncherView/Btns/RankBtn; wait 1; show; click Canvas/LauncherView/Btns/FriendBtn; type Canvas/FriendView/FriendView/FindFriends/InputField Carol; wait 0.2; click Canvas/FriendView/FriendView/FindFriends/Add; wait 1; show; "
            + "online Carol; click Canvas/FriendView/FriendView/FindFriends/Add; wait 2; show; type Canvas/FriendView/FriendView/FindFriends/InputField Dave; click Canvas/FriendView/FriendView/FindFriends/Add; wait 1; show; online Alice Room9; wait 2; click \"Canvas/FriendView/FriendView/Scroll View/Viewport/Content/FriendItem(Clone)/JoinBtn\"; wait 1; show; click Canvas/LauncherView/Btns/MatchingBtn; wait 1; show");
        string[] shows = screen.Split("scene: Launcher");
        string item = "Canvas/SkinView/SelectSkinView/Scroll View/Viewport/Content/SKinItem(Clone)/Buy/Text: ";
        Assert.Contains(item + "100", shows[1]);
        // The trailing "\n" keeps this from matching "100".
        Assert.DoesNotContain(item + "0\n", shows[1]);
        Assert.Contains("Gold/GoldText: ：20", shows[2]);
        Assert.DoesNotContain(item + "100", shows[2]);
        Assert.Contains("金币不足！", shows[3]);
        string rank = "Canvas/RankView/RankView/";
        // One regex spans consecutive lines of the same rank item, in the order name, best count,
        // kills, plays, proportion.
        Assert.Matches(rank + "Scroll View/Viewport/Content/RankItem\\(Clone\\)/NameText: Alice\n.*BestCountText: 7\n.*KillCountText: 35\n.*PlayCount: 20\n.*BestProportion: 35%", shows[4]);
        Assert.Contains(rank + "PlayerRankItem/RankText: 2", shows[4]);
        Assert.Contains("玩家不存在或当前不在大厅中。", shows[5]);
        Assert.Contains("添加成功", shows[6]);
        Assert.Contains("FriendItem(Clone)/FriendText: Carol", shows[6]);
        Assert.Contains("玩家不存在或当前不在大厅中。", shows[7]);
        Assert.Contains(Btns + "MatchingBtn: 放弃匹配", shows[8]);
        Assert.Contains(Btns + "MatchingBtn: 匹配", shows[9]);
    }
}
