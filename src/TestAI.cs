/*
 * Runs a networked test bot that lands by parachute and then wanders. Every 6 seconds the master
 * client picks a random target and sends it to all clients by RPC, and each client stores it and
 * plays an attack animation. Once the bot drops below 0.4 on y, the parachute is hidden, a landing
 * animation plays, and after 3 seconds the NavMeshAgent starts walking to the target, stopping
 * within 2 units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class TestAI : Photon.MonoBehaviour
{
    GameObject parachute;

    public UnityEngine.AI.NavMeshAgent _nav;
    float aiThankLastTime;
    public Vector3 targetPosi;

    public float height;
    public bool isMove = false;

    LiveAnimation _liveAnimation;
    // Use this for initialization
    void Start()
    {
        parachute = transform.Find("jiangluosan").gameObject;
        _liveAnimation = GetComponent<LiveAnimation>();
    }

    // Update is called once per frame
    void Update()
    {
        aiThankLastTime -= Time.deltaTime;
        if (PhotonNetwork.player.IsMasterClient && aiThankLastTime < 0)
        {
            aiThankLastTime = 6;
            // The int overload of Random.Range is used, so x and z are whole numbers from 3 to 9.
            targetPosi.x = Random.Range(3, 10);
            targetPosi.y = height;
            targetPosi.z = Random.Range(3, 10);
            photonView.RPC("PunSetTargetPosi", PhotonTargets.All, targetPosi);
        }

        if (transform.position.y < 0.4f && parachute.activeInHierarchy)
        {
            // Hiding the parachute in the same block makes this branch, and the coroutine, run
            // only once.
            parachute.SetActive(false);
            _liveAnimation.PlayUpGround();
            StartCoroutine(SetCanMove());
        }

        if (canMove)
        {
            // Stops within 2 units. isMove makes the walk animation restart only when leaving the
            // stopped state, not on every frame.
            if (Vector3.Distance(transform.position, targetPosi) < 2)
            {
                _nav.Stop();
                isMove = false;
                _liveAnimation.PlayMove(0);
            }

            else if (!isMove)
            {
                isMove = true;
                _nav.Resume();
                _liveAnimation.PlayMove(5);
            }
            _nav.SetDestination(targetPosi);
        }

 

    }

    public bool canMove;
    IEnumerator SetCanMove()
    {
        yield return new WaitForSeconds(3);
        canMove = true;
    }

   

    [PunRPC]
    void PunSetTargetPosi(Vector3 posi)
    {
        targetPosi = posi;
         _liveAnimation.PlayAttck(0.1f);
    }

    void OnTriggerEnter(Collider other)
    {
    }
}
