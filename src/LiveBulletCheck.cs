/*
 * Drives a network-owned bullet toward a point with DOTween. The owning client reports its
 * velocity to PhotonTransformView every frame so other clients can move their copies. On arrival
 * it stops reporting motion and network-destroys the object 0.8 seconds later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class LiveBulletCheck : LiveWeaponCheck
{
    private PhotonTransformView transformView;
    private Vector3 m_CurrentMovement;
    // Use this for initialization
    void Start()
    {
        transformView = GetComponent<PhotonTransformView>();
    }

    public void bulletMove(Transform t, Vector3 point, float moveTime)
    {

        transform.position = t.position;
        transform.rotation = t.rotation;

        transform.DOMove(point, moveTime).OnComplete(end);

        // Velocity is displacement over time, measured from t's position set above; for example,
        // 10 units in 0.5 s gives 20 units per second.
        m_CurrentMovement = (point - transform.position) / moveTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (photonView.isMine)
        {
            transformView.SetSynchronizedValues(m_CurrentMovement, 0);
        }
    }

    void end()
    {
        if (photonView.isMine)
        {
            m_CurrentMovement = Vector3.zero;
            StartCoroutine(DeleyDestroy());
        }
    }

    IEnumerator DeleyDestroy()
    {
        yield return new WaitForSeconds(0.8f);
        PhotonNetwork.Destroy(gameObject);
    }
}
