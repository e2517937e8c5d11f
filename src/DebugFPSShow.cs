/*
 * Holds three UI Text references for an on-screen readout.
 */
using UnityEngine;

public class DebugFPSShow : MonoBehaviour 
{
    public UnityEngine.UI.Text fpsText;

    public UnityEngine.UI.Text petSpeedText;

    public UnityEngine.UI.Text fbConnectInfoText;
}
