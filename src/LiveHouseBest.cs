/*
 * Chooses which ceilings of a multi-floor building to show from the height of the local player
 * while it stays inside the trigger. Ceilings below the current floor stay visible with a stencil
 * shader, the current floor's ceiling uses a diffuse shader and higher ones are hidden. Leaving
 * the trigger shows every ceiling again with the diffuse shader.
 */
using UnityEngine;

public class LiveHouseBest : LiveHouse
{
    public int matIndex = 0;
    public GameObject[] ceilingArray;
    public float[] floorHeight;


    int index = -1;
    bool isChange;

    // Use this for initialization
    void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player" && other.GetComponent<PhotonView>().isMine)
        {
            // Heights between 1 and floorHeight[0] leave index unchanged, and only floors 0 and 1
            // are ever chosen.
            if (other.transform.position.y < 1)
            {
                if (index != 0)
                {
                    isChange = true;
                    index = 0;
                }
            }
            else if (floorHeight.Length > 0)
            {
                if (other.transform.position.y > floorHeight[0] && index != 1)
                {
                    isChange = true;
                    index = 1;
                }
            }

            // Runs only when index changed. With three ceilings and index 1, ceiling 0 gets the
            // stencil shader, ceiling 1 gets diffuse, and ceiling 2 is hidden.
            if (isChange)
            {
                isChange = false;
                for (var i = 0; i < ceilingArray.Length; i++)
                {
                    if (i < index)
                    {
                        SetFloor(ceilingArray[i], true, "Custom/Stencil Object");
                    }
                    else if (i > index)
                    {
                        SetFloor(ceilingArray[i], false, "Mobile/Diffuse");
                    }
                    else
                    {
                        SetFloor(ceilingArray[i], true, "Mobile/Diffuse");
                    }
                }
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && other.GetComponent<PhotonView>().isMine)
        {
            SetFloor(true);
            // -1 forces the next stay to reapply a floor.
            index = -1;
        }
    }

    void SetFloor(GameObject f, bool show, string shaderName)
    {
        f.GetComponent<MeshRenderer>().enabled = show;
        // On meshes with several materials, only the material at matIndex changes.
        if (f.GetComponent<MeshRenderer>().materials.Length > 1)
        {
            f.GetComponent<MeshRenderer>().materials[matIndex].shader = Shader.Find(shaderName);
        }
        else
        {
            f.GetComponent<MeshRenderer>().materials[0].shader = Shader.Find(shaderName);
        }
    }

    void SetFloor(bool show)
    {
        for (var i = 0; i < ceilingArray.Length; i++)
        {
            SetFloor(ceilingArray[i], true, "Mobile/Diffuse");
        }
    }
}
