/*
 * Networked body whose owner broadcasts its chosen skin by buffered RPC, so every client, later
 * joiners included, loads that skin onto the Model renderer; the owner then destroys the object
 * over the network 15 seconds later.
 */
using UnityEngine;
using System.Collections;

public class LiveDummy : Photon.MonoBehaviour
{
    public void SetBodySkin()
    {
        if (photonView.isMine)
        {
            string skinNo = ServiceDataManager.playerData.currSkinNo;
            SkinData sd = ServiceDataManager.FindSkinDataByNO(skinNo);
            // The texture and mesh names come from the SkinData found for the player's current
            // skin number.
            photonView.RPC("SetPlayerSkinShow", PhotonTargets.AllBuffered, sd.SkinTexture, sd.SkinBone);
            StartCoroutine(DeleyDestroy());
        }
    }

    /// <summary>
    /// 设置玩家皮肤
    /// </summary>
    /// <param name="textureName">皮肤贴图</param>
    /// <param name="meshName">皮肤网格</param>
    [PunRPC]
    private void SetPlayerSkinShow(string textureName, string meshName)
    {
        //那么我们更新角色皮肤(加载皮肤显示)
        Texture2D texture = PlayerSkinManager.LoadTexutre(textureName);
        Mesh mesh = PlayerSkinManager.LoadMesh(meshName);
        PlayerSkinManager.SetPlayerSkin(transform.Find("Model").GetComponent<SkinnedMeshRenderer>(), texture, mesh);
    }


    IEnumerator DeleyDestroy()
    {
        yield return new WaitForSeconds(15);
        PhotonNetwork.Destroy(gameObject);
    }
}
