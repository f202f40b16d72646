/*
 * Rebuilds a flat fan mesh each LateUpdate from rays spread over viewAngle degrees, centred on the
 * object's yaw. Each ray ends at its first hit within viewRadius, or at full length if nothing is
 * hit. Vertex 0 stays at the local origin, and each pair of neighbouring ray ends forms one
 * triangle with it. viewMeshFilter must be assigned before the first frame.
 */
using UnityEngine;

/// <summary>
/// 玩家视野：在视角内发射射线，被遮挡处截短，组成扇形网格，随玩家移动每帧重建
/// </summary>
public class FieldOfViewLive : MonoBehaviour
{
    public MeshFilter viewMeshFilter;
    public float viewRadius;
    public float viewAngle;
    //每度的射线数
    public float meshResolution = 0.5f;

    private Mesh viewMesh;

    public void InitProp(float radius, float angle)
    {
        viewRadius = radius;
        viewAngle = angle;
    }

    void LateUpdate()
    {
        if (viewMesh == null)
        {
            viewMesh = new Mesh();
            viewMesh.name = "View Mesh";
            viewMeshFilter.mesh = viewMesh;
        }
        // With viewAngle 90 and meshResolution 0.5, stepCount is 45, which gives 46 rays, 47
        // vertices and 45 triangles.
        int stepCount = Mathf.RoundToInt(viewAngle * meshResolution);
        Vector3[] vertices = new Vector3[stepCount + 2];
        int[] triangles = new int[stepCount * 3];
        //自己的层不遮挡视线
        int mask = ~(1 << gameObject.layer);
        for (int i = 0; i <= stepCount; i++)
        {
            float angle = (transform.eulerAngles.y - viewAngle / 2 + viewAngle * i / Mathf.Max(stepCount, 1)) * Mathf.Deg2Rad;
            Vector3 dir = new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle));
            RaycastHit hit;
            Vector3 point = Physics.Raycast(transform.position, dir, out hit, viewRadius, mask) ? hit.point : transform.position + dir * viewRadius;
            vertices[i + 1] = transform.InverseTransformPoint(point);
            if (i < stepCount)
            {
                // Index i*3 keeps its default of 0, the centre vertex.
                triangles[i * 3 + 1] = i + 1;
                triangles[i * 3 + 2] = i + 2;
            }
        }
        viewMesh.Clear();
        viewMesh.vertices = vertices;
        viewMesh.triangles = triangles;
        viewMesh.RecalculateNormals();
    }
}
