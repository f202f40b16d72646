using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Debug script: a left click sends the agent to the fixed point p.
/// </summary>
public class TestNav : MonoBehaviour
{
    public NavMeshAgent nma;

    public Vector3 p;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            nma.SetDestination(p);
        }

    }

}
