/*
 * Decides whether a weapon contact counts as a hit, using the game mode and game-over flag from
 * LiveGameManager.
 */
using UnityEngine;

public class LiveWeaponCheck : Photon.PunBehaviour
{
    public float hitValue;
    public int ownerId;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <returns>是否命中</returns>
    public bool CheckHit(GameObject hitGo)
    {
        bool returnBool = false;

        PhotonView targetView;

        // Every mode requires, while the game is running, a Player-tagged object with a PhotonView
        // that the local client does not own. Team mode also requires a different team, and
        // Offline never reports a hit.
        switch (LiveGameManager.Instance.currGameMode)
        {
            case GameMode.Live:
                targetView = hitGo.GetComponent<PhotonView>();
                if (hitGo.tag == "Player" && targetView != null && !targetView.isMine
                && !LiveGameManager.Instance.isGameOver)
                {
                    returnBool = true;
                }
                break;
            case GameMode.Team:
                targetView = hitGo.GetComponent<PhotonView>();
                // Teams come from the PUN team extension for both owners, so teammates are never
                // hit.
                if (hitGo.tag == "Player" && targetView != null && !targetView.isMine && TeamExtensions.GetTeam(photonView.owner) != TeamExtensions.GetTeam(targetView.owner) && !LiveGameManager.Instance.isGameOver)
                {//判断是否是玩家和自己是否是同一个队伍
                    returnBool = true;
                }
                break;
            case GameMode.Time:
                targetView = hitGo.GetComponent<PhotonView>();
                if (hitGo.tag == "Player" && targetView != null && !targetView.isMine
                && !LiveGameManager.Instance.isGameOver)
                {
                    returnBool = true;
                }
                break;
            case GameMode.Offline:
                break;
            default:
                break;
        }
        return returnBool;
    }
}
