// The start's Launcher scene (the menu): the root objects and what Unity's scene file would hold.
// Everything the scripts only Find stays a blank placeholder of the Unity stand-in.
using UnityEngine;
using UnityEngine.UI;
using cn.bmob.api;

public static class LauncherScene
{
    public static void Register()
    {
        Host.RegisterScene("Launcher", BuildScene);
    }

    static void BuildScene()
    {
        Build.Add<ServiceManager>("ServiceManager").gameObject.AddComponent<BmobUnity>();
        Build.Add<PhotonLauncher>("PhotonLauncher");
        Build.Add<LauncherStart>("LauncherStart");
        Build.Add<LauncherView>("Canvas/LauncherView");
        Build.Add<SkinView>("Canvas/SkinView");
        Build.Add<RankView>("Canvas/RankView");
        Build.Add<FriendView>("Canvas/FriendView");
        Build.Add<Text>("Canvas/ErrorMessage").gameObject.AddComponent<LiveErrorMessageUI>();
        Build.Add<LiveConfirmBoxUI>("Canvas/ConfirmBox");
        // Panels that the scene holds hidden until the scripts show them.
        foreach (string hidden in new[] { "LauncherView/Btns/InputName", "SkinView/SelectSkinView", "RankView/RankView", "ConfirmBox/Mask", "ConfirmBox/Background" })
        {
            Build.Go("Canvas/" + hidden).SetActive(false);
        }
    }
}
