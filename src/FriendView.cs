/*
 * Builds the friend panel: a scrolling list of FriendItemView rows, a search box for adding
 * friends, and a slide in and out animation. AddRankPrefab sizes the content and reuses or creates
 * one row per friend, each shown offline at first. Every 1.2 seconds Update asks the logic to
 * refresh Photon friend status and copies PhotonNetwork.Friends into the matching rows by index. A
 * search sends a one-name FindFriends request and pushes the next refresh back a full period. Half
 * a second later it dispatches ADDFRIEND if Photon reports that name online.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using com.fennerel.Messages;

public class FriendView : BaseView {

    GameObject _FriendView;

    RectTransform _Content;

    GameObject itemTemp;

    InputField findInput;


    GameObject addBtn;

    GameObject addView;

    GameObject openAddBtn;


    List<FriendItemView> _FriendsItemViewList;


    float refreshTime;
    /// <summary>
    /// This is the number of seconds between refreshes. refreshTime starts at zero, so the first
    /// Update refreshes at once.
    /// </summary>
    float refreshTimeMax = 1.2f;

    public override void Init()
    {
        base.Init();
        _FriendView = transform.Find("FriendView").gameObject;
        addBtn = transform.Find("FriendView/FindFriends/Add").gameObject;
        addView = transform.Find("FriendView/FindFriends").gameObject;
        openAddBtn= transform.Find("FriendView/openAddBtn").gameObject;
        findInput= transform.Find("FriendView/FindFriends/InputField").GetComponent<InputField>();
        _Content = transform.Find("FriendView/Scroll View/Viewport/Content").GetComponent<RectTransform>();
        itemTemp = Resources.Load("UIPrefabs/FriendItem") as GameObject;

        EventTriggerListener.Get(addBtn).onClick += AddBtnEvent;
        EventTriggerListener.Get(openAddBtn).onClick += OpenAddBtnEvent;


        _FriendsItemViewList = new List<FriendItemView>();
        CloseView();
    }

    void AddBtnEvent(GameObject go)
    {
        if (findInput.text!=string.Empty)
        {
            string[] friendNames = new string[1];
            friendNames[0] = findInput.text;
            PhotonNetwork.FindFriends(friendNames);
            //搜索结果要在下次刷新好友前读到
            refreshTime = refreshTimeMax;
            StartCoroutine(CheckFriend());
        }
        else
        {
            LiveErrorMessageUI.GetInstance().ShowErrorMessage("请先输入名称！");
        }
       
    }

    void OpenAddBtnEvent(GameObject go)
    {
        if (addView.activeInHierarchy)
        {
            addView.SetActive(false);
        }
        else
        {
            addView.SetActive(true);
        }
    }

    IEnumerator CheckFriend()
    {
        // PhotonNetwork.Friends is read once, half a second after the request, which is well
        // inside the 1.2 second delay set in AddBtnEvent.
        yield return new WaitForSeconds(0.5f);
        if (PhotonNetwork.Friends!=null)
        {
            for (int i = 0; i < PhotonNetwork.Friends.Count; i++)
            {
                if (findInput.text == PhotonNetwork.Friends[i].Name)
                {
                    if (PhotonNetwork.Friends[i].IsOnline)
                    {
                        Message msg = Message_Pool.GetMessage();
                        msg.data = findInput.text;
                        msg.senter = gameObject;
                        msg.type = FriendLogic.ADDFRIEND;
                        // This is handled by FriendLogic.OnAddFriend, which checks for duplicates
                        // and inserts through the service.
                        messageManager.Dispatcher(msg);
                    }
                    else
                    {
                        LiveErrorMessageUI.GetInstance().ShowErrorMessage("玩家不存在或当前不在大厅中。");
                    }
                }
            }
        }
        
    }

    public void AddRankPrefab(List<FriendsData> friendsDataList)
    {
        // Each row is 55 units tall, so 10 friends give a content area of 260 by 550.
        _Content.sizeDelta = new Vector2(260, friendsDataList.Count * 55);

        for (int i = 0; i < friendsDataList.Count; i++)
        {
            // Rows are reused by index, and a new one is created only when the existing rows have
            // run out.
            if (_FriendsItemViewList.Count==i)
            {
                GameObject go = GameObject.Instantiate(itemTemp);
                go.transform.SetParent(_Content);
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = new Vector3(0, 0, 0);
                FriendItemView rankItem = go.GetComponent<FriendItemView>();
                // Each row starts offline with no room, which also disables its join button until
                // Update fills in the Photon status.
                rankItem.SetItemValue(friendsDataList[i].friendName, false,false,string.Empty);
                _FriendsItemViewList.Add(rankItem);
            }
            else
            {
                _FriendsItemViewList[i].SetItemValue(friendsDataList[i].friendName, false, false, string.Empty);
            }        
           
        }
      
    }

    public override void Update()
    {
        base.Update();

        refreshTime -= Time.deltaTime;
      
        if (refreshTime<0)
        {
            refreshTime = refreshTimeMax;
            messageManager.Dispatcher(FriendLogic.REFRESHFRIEND);

            // Rows and Photon entries are paired by position, and the loop stops at the shorter of
            // the two lists.
            for (int i = 0; PhotonNetwork.Friends!=null&&i < _FriendsItemViewList.Count&&i < PhotonNetwork.Friends.Count; i++)
            {
                //搜索的玩家也放在PhotonNetwork.Friends里，名字对得上才是这一行的好友
                if (_FriendsItemViewList[i].transform.Find("FriendText").GetComponent<Text>().text == PhotonNetwork.Friends[i].Name)
                {
                    _FriendsItemViewList[i].SetItemValue(PhotonNetwork.Friends[i].Name,PhotonNetwork.Friends[i].IsOnline, PhotonNetwork.Friends[i].IsInRoom, PhotonNetwork.Friends[i].Room);
                }
            }

        }
    }

    internal void OpenView()
    {
        // Sliding to y 0 while activating shows the panel. CloseView moves it to y 800 and
        // deactivates it in the same frame.
        _FriendView.transform.DOLocalMoveY(0, 0.5f);
        _FriendView.SetActive(true);
    }

    internal void CloseView()
    {
        _FriendView.transform.DOLocalMoveY(800, 0.5f);
        _FriendView.SetActive(false);
    }
}
