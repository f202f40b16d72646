using UnityEngine;

/// <summary>
/// Debug script that logs every collider entering this trigger.
/// </summary>
public class TestPhysical : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTriggerEnter(Collider other)
    {
        Debug.Log(other);
    }
}
