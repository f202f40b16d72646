/*
 * Shows one friend row: a name label tinted by online state, and a join button that works only
 * when the friend is in an open room and the local client is in the lobby. SetItemValue calls Init
 * itself, so rows can be filled right after they are instantiated, before Start runs. The room
 * name chosen there is kept for the click handler, which joins that room through Photon.
 */
using UnityEngine;
using UnityEngine.UI;
using com.fennerel.Messages;

public class FriendItemView : MonoBehaviour {

   
    public MessageManager messageManager;


    Text friendText;

    Button joinBtn;

    /// <summary>
    /// Makes Init run its lookups once, so repeated SetItemValue calls add OnClick to the button
    /// only once.
    /// </summary>
    bool isInit = false;  

    string roomName;

   
    void Start () {

    }

   

    void Init()
    {

        if (!isInit)
        {
            isInit = true;
            friendText = transform.Find("FriendText").GetComponent<Text>();
            joinBtn = transform.Find("JoinBtn").GetComponent<Button>();

            EventTriggerListener.Get(joinBtn.gameObject).onClick += OnClick;
        }
    }

    void OnClick(GameObject go)
    {
        // Holds an empty string whenever the last SetItemValue disabled the button, and a click
        // then does nothing.
        if (roomName!=string.Empty)
        {
           
            LiveStaticValue.SetClientReconnectAndRejoin(false);
            PhotonNetwork.JoinRoom(roomName);
            
        } 
    }

    public void SetItemValue(string friendName,bool isOnline,bool isInRoom,string roomName)
    {
        Init();
        friendText.text =friendName;

        if (!isOnline)
        {
            friendText.color = Color.gray;
        }
        else
        {
            friendText.color = Color.white;
        }

        if (isInRoom&&PhotonNetwork.insideLobby&&CheckOpen(roomName))
        {
            joinBtn.interactable = true;
            joinBtn.GetComponentInChildren<Text>().color = Color.white;
            this.roomName = roomName;
        }
        else
        {
            joinBtn.interactable = false;
            joinBtn.GetComponentInChildren<Text>().color = joinBtn.colors.pressedColor;
            this.roomName = string.Empty;
        }
    }

    /// <summary>
    /// Scans the cached lobby room list for this name. It is true only if a matching room reports
    /// IsOpen, and false when the name is absent or the list is empty.
    /// </summary>
    bool CheckOpen(string roomName)
    {
        bool isOpen = false;

        RoomInfo[] rooms =PhotonNetwork.GetRoomList();
        for (int i = 0; i < rooms.Length; i++)
        {
            if (rooms[i].Name==roomName)
            {
                if (rooms[i].IsOpen)
                {
                    isOpen = true;
                }
            }
        }

        return isOpen;

    }


}
