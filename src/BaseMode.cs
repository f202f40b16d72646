/*
 * Base game mode that LiveGameManager drives: InitMode caches the spawn transforms under a parent,
 * CreatePlayer spawns the local networked player only when none exists yet, and UpdateMode runs
 * each frame and ends the game once the local player is dead.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BaseMode
{
    protected Transform createPlayerParent;
    /// <summary>
    /// 玩家出生点
    /// </summary>
    protected Transform[] createPlayerPoint;

    public virtual void InitMode(Transform createPlayerParent)
    {
        this.createPlayerParent = createPlayerParent;
        createPlayerPoint = createPlayerParent.GetComponentsInChildren<Transform>();
    }

    public virtual GameObject CreatePlayer()
    {
        GameObject playerLocal = null;
        if (LivePlayerManager.LocalPlayerInstance == null)
        {
            Debug.Log("创建一个新玩家，场景名" + SceneManagerHelper.ActiveSceneName);
            // The list also holds the parent's own Transform at index 0, so picks start at 1; the
            // int Random.Range excludes its upper bound, so with 5 transforms it picks index 1 to
            // 4, then x and z shift by up to 20 units.
            Vector3 createSpace = createPlayerPoint[UnityEngine.Random.Range(1, createPlayerPoint.Length)].position;
            float offsetx = UnityEngine.Random.Range(-20f, 20f);
            float offsetz = UnityEngine.Random.Range(-20f, 20f);
            createSpace.x += offsetx;
            createSpace.z += offsetz;
            playerLocal = PhotonNetwork.Instantiate("Player/LivePlayer", createSpace, Quaternion.identity, 0);

        }
        else
        {
            Debug.Log("已经存在玩家，场景名" + SceneManagerHelper.ActiveSceneName);
        }
        return playerLocal;
    }

    public virtual void UpdateMode()
    {
        if (PhotonNetwork.player.IsLocal && LivePlayerManager.LocalPlayerInstance && LivePlayerManager.LocalPlayerInstance.GetComponent<LivePlayerManager>().isDeath)
        {
            LiveGameManager.Instance.isGameOver = true;
        }
    }
}
