/*
 * Draws a flat circle of the given radius, colour and width with a LineRenderer. Start adds a
 * renderer if there is none and creates the material. Every frame, DoRenderer rebuilds the points,
 * so changes to radius or numSegments from other scripts show on the next frame.
 */
using UnityEngine;

public class HeGizmosCircle : MonoBehaviour
{
    [Range(0.1f, 200)]
    public float radius = 1;

    [Range(3, 256)]
    public int numSegments = 128;

    public Color color;

    private LineRenderer lineRenderer;
    private Material lineMat;

    public float Width = 0.5f;



    // Use this for initialization
    void Start()
    {
        // The renderer and the material are set here, and DoRenderer relies on both, so it needs
        // Start to have run first.
        lineRenderer = gameObject.GetComponent<LineRenderer>();

        if (!lineRenderer)
        {
            lineRenderer = gameObject.AddComponent<LineRenderer>();
        }

        //创建材质
        lineMat = new Material(Shader.Find("Mobile/Particles/Additive"));

    }


    // Update is called once per frame
    void Update()
    {
        DoRenderer();

    }


    /// <summary>
    /// 创建圆型的points  计算公式
    /// </summary>
    public void DoRenderer()
    {
        //设置材质
        lineRenderer.material = lineMat;
        //设置颜色
        lineRenderer.startColor = color;
        lineRenderer.endColor = color;
        //设置宽度
        lineRenderer.startWidth = Width;
        lineRenderer.endWidth = Width;
        //根据顶点数量画圆
        lineRenderer.numPositions = numSegments + 1;
        //设置是否是世界坐标，否则局部坐标
        lineRenderer.useWorldSpace = false;


        float MaxAngle = 2 * Mathf.PI;//一个圆最大的角度
        // With 128 segments each step is 2π/128 ≈ 0.049 rad, giving 129 points.
        float deltaTheta = MaxAngle / numSegments;//切割的角度
        float theta = 0f;

        for (int i = 0; i < numSegments + 1; i++)
        {
            float x = radius * Mathf.Cos(theta);
            float z = radius * Mathf.Sin(theta);
            Vector3 pos = new Vector3(x, 0, z);
            lineRenderer.SetPosition(i, pos);
            theta += deltaTheta;
        }


    }
}
