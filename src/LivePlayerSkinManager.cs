/*
 * Shows the owner's chosen skin on every client. The owner looks up its current skin number and
 * sends the texture and mesh names as a buffered RPC, so clients that join later also apply it.
 * Each receiver then loads both and sets them on the SkinnedMeshRenderer at ModelRoot/Model.
 */
using UnityEngine;

public class LivePlayerSkinManager : Photon.PunBehaviour{

	// Use this for initialization
	private void Start () {
        if (photonView.isMine)
        {
            string currSkinNo = ServiceDataManager.playerData.currSkinNo;
            SkinData sd = ServiceDataManager.FindSkinDataByNO(currSkinNo);


            photonView.RPC("SetPlayerSkinShow", PhotonTargets.AllBuffered, sd.SkinTexture, sd.SkinBone);
        }
	}



    [PunRPC]
    void SetPlayerSkinShow(string textureName, string meshName)
    {
        Texture2D tex = PlayerSkinManager.LoadTexutre(textureName);

        Mesh mesh = PlayerSkinManager.LoadMesh(meshName);
        PlayerSkinManager.SetPlayerSkin(transform.Find("ModelRoot/Model").GetComponent<SkinnedMeshRenderer>(), tex, mesh);
    }
}
