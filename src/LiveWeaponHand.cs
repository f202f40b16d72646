using UnityEngine;

/// <summary>
/// Marks an object as belonging to the left or right hand.
/// </summary>
public class LiveWeaponHand : MonoBehaviour
{
    public enum WeaponHand { left, right }

    public WeaponHand hand;
}
