/*
 * Creates a LauncherContent on Start and calls its UpdateMessage every frame.
 */
using UnityEngine;


public class LauncherStart : MonoBehaviour
{

    private LauncherContent launcherContent;

    private void Start()
    {
        launcherContent = new LauncherContent();
    }

    private void Update()
    {
        launcherContent.UpdateMessage();
    }

}
