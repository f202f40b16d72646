/*
 * Fades a building's ceiling to 40% alpha over 0.4 seconds while the local player is inside its
 * trigger, and fades it back on exit.
 */
using UnityEngine;
using DG.Tweening;

public class LiveHouse : MonoBehaviour
{
    public GameObject ceiling;
    Color defaultColor;
    Color tColor;
    public Transform[] createPropPoints;

    // Use this for initialization
    void Start()
    {
        // Caches the original colour; ChangeMat tweens between it and the translucent copy.
        defaultColor = ceiling.GetComponent<Renderer>().material.color;
        tColor = defaultColor;
        tColor.a = 0.4f;
    }

    private void OnTriggerEnter(Collider other)
    {
        // isMine limits this to the local client's own player, so other avatars never change the
        // ceiling.
        if (other.tag == "Player" && other.GetComponent<PhotonView>().isMine)
        {
            ChangeMat(false);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && other.GetComponent<PhotonView>().isMine)
        {
            ChangeMat(true);
        }
    }

    void ChangeMat(bool show)
    {
        if (show)
        {
            ceiling.GetComponent<Renderer>().material.DOColor(defaultColor, 0.4f);
        }
        else
        {
            ceiling.GetComponent<Renderer>().material.DOColor(tColor, 0.4f);
        }
    }
}
