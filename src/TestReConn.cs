using UnityEngine;

/// <summary>
/// Debug button that logs the connection state and then tries to rejoin the current match room.
/// </summary>
public class TestReConn : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnGUI()
    {
        // Fixed 100x100 button at x=400 on the top edge of the screen.
        if (GUI.Button(new Rect(400, 0, 100, 100), "断线重连"))
        {
            Debug.Log(PhotonNetwork.connectionState);
            // 重连
            PhotonNetwork.ReJoinRoom(LiveStaticValue.GetRoomName());
        }
    }
}
