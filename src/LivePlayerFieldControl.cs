/*
 * Switches each assigned renderer's material to the shader named Custom/Stencil Object;
 * Renderer.material gives each renderer its own material instance.
 */
using UnityEngine;

public class LivePlayerFieldControl : MonoBehaviour {

    public Renderer[] renders;

    // Use this for initialization
    void Start () {
		
	}

    public void SetMatShader()
    {
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].material.shader = Shader.Find("Custom/Stencil Object");
        }
    }
	
}
