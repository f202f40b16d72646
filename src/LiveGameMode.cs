/*
 * Game-mode variants for LiveGameManager. The survival mode keeps the base spawn, and its
 * UpdateMode is empty, so a death does not end the game here. The team and timed modes end the
 * game 300 seconds after their first UpdateMode and revive a dead local player 5 seconds after
 * death: at the team's base, or at a random spawn point.
 */
using System;
using UnityEngine;
/// <summary>
/// 生存模式
/// </summary>
public class LiveLiveMode : BaseMode
{

    public override void InitMode(Transform createPlayerParent)
    {
        this.createPlayerParent = createPlayerParent;
        createPlayerPoint = createPlayerParent.GetComponentsInChildren<Transform>();
    }


    public override void UpdateMode()
    {
    }
}

/// <summary>
/// 团队模式
/// </summary>
public class LiveTeamMode : BaseMode
{
    /// <summary>
    /// 游戏运行时间
    /// </summary>
    float startTime;
    /// <summary>
    /// 复活时间
    /// </summary>
    float reliveTime;


    public override void InitMode(Transform createPlayerParent)
    {
        this.createPlayerParent = createPlayerParent;
        createPlayerPoint = createPlayerParent.GetComponentsInChildren<Transform>();
    }


    public override GameObject CreatePlayer()
    {
        GameObject playerLocal = null;
        if (LivePlayerManager.LocalPlayerInstance == null)
        {
            Debug.Log("创建一个新玩家，场景名" + SceneManagerHelper.ActiveSceneName);
            // The team comes from player-list parity at spawn time: with 3 players this one is red
            // at spawn index 1, with 4 it is blue at index 28; Random.Range(1, 4) picks prefab
            // suffix 1, 2 or 3.
            if (PhotonNetwork.playerList.Length % 2 == 1)
            {
                playerLocal = PhotonNetwork.Instantiate("Player/LivePlayer"+UnityEngine.Random.Range(1,4),
                                                    createPlayerPoint[1].position, Quaternion.identity, 0);
                playerLocal.GetComponent<PhotonView>().owner.SetTeam(PunTeams.Team.red);
            }
            else
            {
                playerLocal = PhotonNetwork.Instantiate("Player/LivePlayer" + UnityEngine.Random.Range(1, 4),
                                                    createPlayerPoint[28].position, Quaternion.identity, 0);
                playerLocal.GetComponent<PhotonView>().owner.SetTeam(PunTeams.Team.blue);
            }
        }
        else
        {
            Debug.Log("已经存在玩家，场景名" + SceneManagerHelper.ActiveSceneName);
        }
        return playerLocal;
    }

    public override void UpdateMode()
    {
        if (startTime == 0)
        {
            startTime = (float)PhotonNetwork.time;
        }
        // Example: a first call at time 1000 ends the game once the time passes 1300.
        if ((float)PhotonNetwork.time - startTime > 5 * 60)
        {
            LiveGameManager.Instance.isGameOver = true;
        }

        if (PhotonNetwork.player.IsLocal && LivePlayerManager.LocalPlayerInstance && LivePlayerManager.LocalPlayerInstance.GetComponent<LivePlayerManager>().isDeath)
        {
            // reliveTime 0 means no countdown. A death seen at time 100 sets 105; the first frame
            // after 105 resets it to 0 and revives, so the next death starts a fresh countdown.
            if (reliveTime == 0)
            {
                reliveTime = (float)PhotonNetwork.time + 5;
            }
            else if (reliveTime < (float)PhotonNetwork.time)
            {
                reliveTime = 0;
                RelivePlayer(LivePlayerManager.LocalPlayerInstance.GetComponent<LivePlayerManager>());
            }
        }
    }

    void RelivePlayer(LivePlayerManager lpm)
    {
        lpm.ReLive();
        // Revives at the same base index CreatePlayer used for this team.
        if (PhotonNetwork.player.GetTeam() == PunTeams.Team.red)
        {
            lpm.transform.position = createPlayerPoint[1].position;
        }
        else
        {
            lpm.transform.position = createPlayerPoint[28].position;
        }

    }

}

/// <summary>
/// 计时模式
/// </summary>
public class LiveTimeMode : BaseMode
{
    /// <summary>
    /// 游戏运行时间
    /// </summary>
    float startTime;
    /// <summary>
    /// 复活时间
    /// </summary>
    float reliveTime;

    public override void UpdateMode()
    {
        if (startTime == 0)
        {
            startTime = (float)PhotonNetwork.time;
        }
        if ((float)PhotonNetwork.time - startTime > 5 * 60)
        {
            LiveGameManager.Instance.isGameOver = true;
        }

        if (PhotonNetwork.player.IsLocal && LivePlayerManager.LocalPlayerInstance && LivePlayerManager.LocalPlayerInstance.GetComponent<LivePlayerManager>().isDeath)
        {
            if (reliveTime == 0)
            {
                reliveTime = (float)PhotonNetwork.time + 5;
            }
            else if (reliveTime < (float)PhotonNetwork.time)
            {
                reliveTime = 0;
                RelivePlayer(LivePlayerManager.LocalPlayerInstance.GetComponent<LivePlayerManager>());
            }
        }
    }

    void RelivePlayer(LivePlayerManager lpm)
    {
        lpm.ReLive();
        // As in BaseMode, index 0, the parent, is skipped; unlike spawning, no random offset is
        // added here.
        lpm.transform.position = createPlayerPoint[UnityEngine.Random.Range(1, createPlayerPoint.Length)].position;
    }
}
