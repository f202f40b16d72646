using UnityEngine;

public class LiveWeaponHand : MonoBehaviour
{
    public LeftOrRight hand;
}
