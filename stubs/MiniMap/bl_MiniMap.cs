// Stand-in for bl_MiniMap (mini map asset): only the target it follows.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}
