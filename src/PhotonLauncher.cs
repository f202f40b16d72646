/*
 * Turns PUN network callbacks into named messages on messageManager, which must be assigned before
 * any callback arrives. LauncherLogic listens for these names. The player-connected and
 * random-join-failure callbacks also attach their argument as the message data. OnConnectionFail
 * only runs the base behaviour and dispatches nothing, so LauncherLogic does not hear about it.
 */
using UnityEngine;
using com.fennerel.Messages;
using Photon;

public class PhotonLauncher : PunBehaviour
{
    public MessageManager messageManager;

    public override void OnConnectedToMaster()
    {
        messageManager.Dispatcher("OnConnectedToMaster");
    }

    public override void OnConnectedToPhoton()
    {
        messageManager.Dispatcher("OnConnectedToPhoton");
    }

    public override void OnJoinedLobby()
    {
        messageManager.Dispatcher("OnJoinedLobby");
    }

    public override void OnJoinedRoom()
    {
        messageManager.Dispatcher("OnJoinedRoom");

    }

    public override void OnPhotonPlayerConnected(PhotonPlayer other)
    {
        Message message = Message_Pool.GetMessage();
        message.data = other;
        message.type = "OnPhotonPlayerConnected";
        messageManager.Dispatcher(message);
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        Message message = Message_Pool.GetMessage();
        message.data = codeAndMsg;
        message.type = "OnPhotonRandomJoinFailed";
        messageManager.Dispatcher(message);
    }

    public override void OnDisconnectedFromPhoton()
    {
        messageManager.Dispatcher("OnDisconnectedFromPhoton");
    }

    public override void OnLeftRoom()
    {
        messageManager.Dispatcher("OnLeftRoom");
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        base.OnConnectionFail(cause);
    }


    public override void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        base.OnFailedToConnectToPhoton(cause);
        // Dispatched after the base handler so LauncherLogic can restore the matching button.
        messageManager.Dispatcher("OnFailedToConnectToPhoton");
    }
}
