/*
 * Loads textures and skinned meshes from Resources under PlayerModel and applies them to a
 * SkinnedMeshRenderer.
 */
using UnityEngine;

public class PlayerSkinManager {

    public static void SetPlayerSkin(SkinnedMeshRenderer renderer,Texture2D texture,Mesh mesh){
        // Reading material gives this renderer its own copy, so the texture change stays off other
        // renderers.
        renderer.material.SetTexture("_MainTex", texture);
        renderer.sharedMesh = mesh;
    }
    public static Texture2D LoadTexutre(string textureName){
        return Resources.Load("PlayerModel/Texture/"+textureName) as Texture2D;
    }
    public static Mesh LoadMesh(string meshName){
        GameObject go =  Resources.Load("PlayerModel/Mesh/"+meshName) as GameObject; 
        return go.GetComponentInChildren<SkinnedMeshRenderer> ().sharedMesh;

    }
}
