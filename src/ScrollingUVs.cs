/*
 * Scrolls the main texture offset of this object's material over time at SpeedX and SpeedY per
 * second, with Direction scaling both: 1 forward, -1 reversed, 0 still.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour {
    public float SpeedX;
    public float SpeedY;
    public float  Direction;
    Material material;
    float deltX=0;
    float deltY=0;
    // Use this for initialization
    void Start () {
        material=GetComponent<Renderer>().material;
    }
    
    // Update is called once per frame
    void Update () {
        if (material) {
            deltX+=SpeedX*Time.deltaTime*Direction;
            deltY+=SpeedY*Time.deltaTime*Direction;
            material.SetTextureOffset("_MainTex", new Vector2(deltX, deltY));
        }


    }
}
