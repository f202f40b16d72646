/*
 * Holds the launcher scene's message names and wires its logic and view pairs. BindEvent pairs the
 * launcher, skin, rank and friend logic classes with their views. It then gives this object's
 * message manager to the scene's PhotonLauncher, so that Photon callbacks reach the same
 * listeners.
 */
using UnityEngine;

public class LauncherContent : BaseContent {

    //打开皮肤界面的消息
    public const string OPEN_SKINVIEW = "SET_SHINVIEW";
    //打开排行榜界面的消息
    public const string OPEN_RANKVIEW = "SET_RANKVIEW";

    public const string OPEN_FRIENDVIEW = "OPEN_FRIENDVIEW";


    public const string OnConnectedToMaster = "OnConnectedToMaster";

    /// <summary>
    /// The new modifier hides the BaseContent constants of the same name, so code that reads them
    /// through the base type gets the base values.
    /// </summary>
    public new const string OnConnectedToPhoton = "OnConnectedToPhoton";

    public new const string OnJoinedLobby = "OnJoinedLobby";

    public new const string OnJoinedRoom = "OnJoinedRoom";

    public new const string OnPhotonPlayerConnected = "OnPhotonPlayerConnected";

    public new const string OnPhotonRandomJoinFailed = "OnPhotonRandomJoinFailed";

    public new const string OnDisconnectedFromPhoton = "OnDisconnectedFromPhoton";

    public new const string OnLeftRoom = "OnLeftRoom";

    public new const string OnFailedToConnectToPhoton = "OnFailedToConnectToPhoton";


    public new const string OnDataLoadFinish = "OnDataLoadFinish";


    protected override void BindEvent()
    {
        base.BindEvent();
        this.Bind<LauncherLogic, LauncherView>();
        this.Bind<SkinLogic, SkinView>();
        this.Bind<RankLogic, RankView>();
        this.Bind<FriendLogic, FriendView>();

        //将面板MessageManage绑定到该逻辑脚本的MessageManage
        PhotonLauncher photonLauncher =(PhotonLauncher) GameObject.FindObjectOfType(typeof(PhotonLauncher));
        photonLauncher.messageManager = this.messageManager;
    }
	
}
