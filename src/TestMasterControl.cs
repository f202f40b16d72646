/*
 * Heartbeat check that lets a non-master client take over as master when the current master stops
 * answering. Every two seconds a non-master sends its player to the master by RPC. The master then
 * RPCs AddValue back to that player. After 0.8 seconds, CheckValue compares the reply counter with
 * the last value seen.
 */
using UnityEngine;
using System.Collections;

public class TestMasterControl : Photon.PunBehaviour
{

    private float timeInterval;

    private float valueMasterChange;//主机修改值

    private float valueLocal;

    private float timeIntervalMax = 2;

    private int pingMax = 80;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (PhotonNetwork.inRoom && !PhotonNetwork.isMasterClient)
        {
            timeInterval -= Time.deltaTime;

            if (timeInterval < 0)
            {
                timeInterval = timeIntervalMax;
                photonView.RPC("MasterMessage",PhotonTargets.MasterClient,PhotonNetwork.player);
                StartCoroutine(CheckValue());
                // 发送心跳
            }
        }

    }

    IEnumerator CheckValue()
    {
		yield return new WaitForSeconds(.8f);
		// No increase since the last check means no reply arrived within 0.8 s; the client then
		// claims master only if its own ping is under 80.
		if (valueMasterChange - valueLocal == 0)
		{
			if (PhotonNetwork.GetPing() < pingMax)//如果ping小于某值，那么自动成为主机
			{
				PhotonNetwork.SetMasterClient(PhotonNetwork.player);//设置自己为主机
			}
		}
		else
		{
			valueLocal = valueMasterChange;//赋予相同的值
		}
    }

    [PunRPC]
    public void MasterMessage(PhotonPlayer player)
    {
        photonView.RPC("AddValue", player);
    }

    [PunRPC]
    public void AddValue()
    {
        valueMasterChange++;
    }

    public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        base.OnMasterClientSwitched(newMasterClient);
        Debug.Log("切换主机" + newMasterClient.NickName);
    }
}
