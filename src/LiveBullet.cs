/*
 * Moves a pooled bullet object to a point with a DOTween tween and returns it to LiveLocalPool
 * once the tween completes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class LiveBullet : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Snaps to the muzzle transform first so the tween starts from there.
    /// </summary>
    public void bulletMove(Transform t, Vector3 point, float moveTime)
    {

        transform.position = t.position;
        transform.rotation = t.rotation;

        transform.DOMove(point, moveTime).OnComplete(end);
    }

    public void bulletMove(Vector3 point, float moveTime)
    {
        transform.DOMove(point, moveTime).OnComplete(end);
    }

    void end()
    {
        LiveLocalPool.Instance.Destroy(gameObject);
    }


    IEnumerator DeleyDestroy()
    {
        yield return new WaitForSeconds(0.8f);
        GameObject.Destroy(gameObject);
    }
}
