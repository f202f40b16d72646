using Xunit;

public class MenuTests
{
    [Fact]
    public void NewDeviceSeesTheMenuAfterTheFirstLoads()
    {
        string screen = Play.Run("wait 1; show");
        Assert.Contains("Canvas/LauncherView/Btns/Version: 版本号：2.2", screen);
        Assert.Contains("Canvas/LauncherView/SystemMessageBackground/SystemMessage: 公告\\n", screen);
        Assert.Contains("Canvas/LauncherView/Btns/Gold/GoldText: ：0", screen);
        Assert.Contains("Canvas/LauncherView/Btns/InputName/InputField: []", screen);
    }
}
