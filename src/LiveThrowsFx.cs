using UnityEngine;

public class LiveThrowsFx : Photon.PunBehaviour
{
    float destoryTime;
    public float destoryTimeMax = 1;
    // Use this for initialization
    void Start()
    {
        destoryTime = destoryTimeMax;
    }

    // Update is called once per frame
    void Update()
    {
        destoryTime -= Time.deltaTime;
        // Only the owner may network-destroy, after destoryTimeMax seconds. Other clients just
        // keep counting down.
        if (destoryTime < 0 && photonView.isMine)
        {
            destoryTime = destoryTimeMax;
            PhotonNetwork.Destroy(gameObject);
        }
    }
}
