/*
 * Keeps the launcher's server and mode choices in static fields so they outlast this component,
 * and keeps two Dropdowns in step with them. Start builds the list of name-server hosts with their
 * cloud regions and restores the saved Dropdown indices. The change handlers copy each new index
 * back, and a server change made while connected disconnects first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class LiveLauncherUI : MonoBehaviour
{

    public Dropdown dropServer;
    public Dropdown dropMode;

    /// <summary>
    /// Index into liveServerList; the default of 4 picks the last entry, the one paired with
    /// CloudRegionCode.none.
    /// </summary>
    public static int selectServerValue = 4;

    public static List<LiveServer> liveServerList;

    public static int selectModeValue = 0;

    // Use this for initialization
    void Start()
    {
        liveServerList = new List<LiveServer>();
        liveServerList.Add(new LiveServer("ns-cn.exitgames.com", CloudRegionCode.cn));
        liveServerList.Add(new LiveServer("ns.exitgames.com", CloudRegionCode.asia));
        liveServerList.Add(new LiveServer("ns.exitgames.com", CloudRegionCode.jp));
        liveServerList.Add(new LiveServer("ns.exitgames.com", CloudRegionCode.us));
        liveServerList.Add(new LiveServer("ns.exitgames.com", CloudRegionCode.none));
        dropServer.value = selectServerValue;
        dropMode.value = selectModeValue;
    }


    public void OnServerValueChanged()
    {
        // Disconnects only when the index really changed, so a connected session survives
        // re-selecting the same server.
        if (PhotonNetwork.connected && selectServerValue != dropServer.value)
        {
            PhotonNetwork.Disconnect();
        }
        selectServerValue = dropServer.value;
    }

    public void OnModeValueChanged()
    {
        selectModeValue = dropMode.value;
    }
}

public class LiveServer
{
    public string NameServerHost;
    public CloudRegionCode cr;

    public LiveServer(string NameServerHost, CloudRegionCode cr)
    {
        this.NameServerHost = NameServerHost;
        this.cr = cr;
    }
}
