/*
 * At Awake, turns on the LiveGameManager at the array index given by the selected mode value.
 */
using UnityEngine;

public class LiveModeManager : MonoBehaviour
{ 
    public LiveGameManager[] _LiveGameManagerArray;
    
    void Awake()
    {
        _LiveGameManagerArray[LiveLauncherUI.selectModeValue].enabled = true;
    }
}
