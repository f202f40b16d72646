/*
 * Controls the friend panel: it toggles the panel, keeps the friend list fetched from the backend
 * service, and asks Photon for those friends' status. Opening the panel queries the service, and
 * the GETPLAYERFRIENDSBYID reply stores the list, fills the view and sends a FindFriends request.
 * An add arrives from the view as ADDFRIEND. It is refused while another add is pending or when
 * the name is already listed. The service's ADDFRIENDS reply clears the pending flag and queries
 * the list again.
 */
using UnityEngine;
using com.fennerel.Messages;
using System.Collections.Generic;
using LitJson;

public class FriendLogic : BaseLogic {

    public const string ADDFRIEND = "ADDFRIEND";
    public const string REFRESHFRIEND = "REFRESHFRIEND";

    FriendView view;

    bool viewIsOpen = false;


    List<FriendsData> friendsData;

    /// <summary>
    /// Set when an insert request is sent and cleared only in AddCallback, so further adds are
    /// refused until that reply arrives.
    /// </summary>
    bool isAdding=false;

    protected override void OnStart()
    {
        base.OnStart();
        view = (FriendView)baseView;

        this.messageManager.AddListener(LauncherContent.OPEN_FRIENDVIEW, OnOpenFriendView);
        view.messageManager.AddListener(ADDFRIEND, OnAddFriend);
        view.messageManager.AddListener(REFRESHFRIEND, OnRefreshFriend);
        ServiceManager.GetInsctance().GetService().MessageManager.AddListener("ADDFRIENDS", this.AddCallback);
        ServiceManager.GetInsctance().GetService().MessageManager.AddListener("GETPLAYERFRIENDSBYID", this.GetFriendsCallback);

    }

    void OnRefreshFriend(Message msg)
    {
        PhotonNetworkFindFriend();
    }


    void AddCallback(Message msg)
    {
        LiveErrorMessageUI.GetInstance().ShowErrorMessage("添加成功");

        // Querying again brings a GETPLAYERFRIENDSBYID reply, which redraws the list with the new
        // friend.
        ServiceManager.GetInsctance().GetService().QueryFriendsByIdData();

        isAdding = false;
    }


    void OnAddFriend(Message msg)
    {
        if (isAdding)
        {
            LiveErrorMessageUI.GetInstance().ShowErrorMessage(" 正在添加好友。");
            return;
        }
        string name = msg.data.ToString();

        if (CheckFriendIsExist(name))
        {
            LiveErrorMessageUI.GetInstance().ShowErrorMessage(name + "已经是你的好友了，不要重复添加。");
            return;
        }

        isAdding = true;

        ServiceManager.GetInsctance().GetService().InsertFriendsByIdData(name);
    }
    bool CheckFriendIsExist(string name)
    {
        if (friendsData == null)
        {
            return false;
        }
        // Matches on friendName only, by exact string equality.
        FriendsData data = friendsData.Find(f => f.friendName == name);

        if (data==null)
        {
            return false;
        }

        return true;
    }

    void GetFriendsCallback(Message msg)
    {
        ServiceData serviceData = (ServiceData)msg.data;
        friendsData = (List<FriendsData>)serviceData.data;

        view.AddRankPrefab(friendsData);

        PhotonNetworkFindFriend();
    }

    void PhotonNetworkFindFriend()
    {
        // FindFriends is sent only from the lobby and outside a room. An empty or not-yet-loaded
        // list sends nothing.
        if (PhotonNetwork.insideLobby&&!PhotonNetwork.inRoom)
        {
            if (friendsData != null && friendsData.Count > 0)
            {
                string[] friendNames = new string[friendsData.Count];
                for (int i = 0; i < friendNames.Length; i++)
                {
                    friendNames[i] = friendsData[i].friendName;
                }
                PhotonNetwork.FindFriends(friendNames);
            }
        }
      
    }

    void OnOpenFriendView(Message msg)
    {
        if (viewIsOpen)
        {
            viewIsOpen = false;
            view.CloseView();
        }
        else
        {
            ServiceManager.GetInsctance().GetService().QueryFriendsByIdData();
            viewIsOpen = true;
            view.OpenView();
        }
    }
}
