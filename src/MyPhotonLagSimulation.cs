/*
 * Exposes PUN's network simulation through UI: each frame a toggle switches simulation on or off
 * and three sliders set lag, jitter and loss percentage, each applied equally to incoming and
 * outgoing traffic, while a label shows round-trip time and its variance.
 */
using UnityEngine;

using ExitGames.Client.Photon;
using System;
using UnityEngine.UI;

public class MyPhotonLagSimulation : MonoBehaviour {
    public Toggle toggle;
    public Text stateText;
    public Text t1;
    public Text t2;
    public Text t3;
    public Slider s1;
    public Slider s2;
    public Slider s3;


    public PhotonPeer Peer { get; set;}

    // Use this for initialization
    void Start () {
        Peer = PhotonNetwork.networkingPeer;	
    }
	
    // Update is called once per frame
    void Update () {
        stateText.text = String.Format("Rtt:{0,4} +/-{1,3}", Peer.RoundTripTime, Peer.RoundTripTimeVariance);
        bool lag = Peer.IsSimulationEnabled;
        bool usersetting = toggle.isOn;
        // Writes only when the toggle differs from the peer's current state.
        if (usersetting != lag) {
            Peer.IsSimulationEnabled = usersetting;
        }

        //发送相同延迟或抖动
        //入站消息
        //IncomingLag 进站延迟
        //IncomingJitter  进站抖动
        //IncomingLossPercentage 进站传输数据包丢包
        //出站消息
        //OutgoingLag 出站延迟
        //OutgoingJitter 出站抖动
        //OutgoingLossPercentage 出站传输数据包丢包

        float lagValue = Peer.NetworkSimulationSettings.IncomingLag;
        // The label shows the value before this frame's slider write, so it trails the slider by
        // one frame; the (int) cast truncates, so 37.8 becomes 37.
        t1.text = "延迟： " + lagValue;
        lagValue = s1.value;
        Peer.NetworkSimulationSettings.IncomingLag = (int)lagValue;
        Peer.NetworkSimulationSettings.OutgoingLag = (int)lagValue;

        float jitterValue = Peer.NetworkSimulationSettings.IncomingJitter;
        t2.text = "抖动： " + jitterValue;
        jitterValue = s2.value;
        Peer.NetworkSimulationSettings.IncomingJitter = (int)jitterValue;
        Peer.NetworkSimulationSettings.OutgoingJitter = (int)jitterValue;

        float lossValue = Peer.NetworkSimulationSettings.IncomingLossPercentage;
        t3.text = "丢包： " + lossValue;
        lossValue = s3.value;
        Peer.NetworkSimulationSettings.IncomingLossPercentage = (int)lossValue;
        Peer.NetworkSimulationSettings.OutgoingLossPercentage = (int)lossValue;
    }
}
