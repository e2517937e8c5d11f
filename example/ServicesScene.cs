// The outside services' pieces the scenes hold: the HeyZap manager prefab's debug canvas with the
// mediation test button.
using UnityEngine;

public static class ServicesScene
{
    /// <summary>
    /// The HeyZap manager's debug canvas (its heyZapDebugCanvas): a button that opens the ad SDK's
    /// mediation test suite. It takes the UI camera when the manager is made in the menu.
    /// </summary>
    public static void HeyZapDebugCanvas(HZManager manager)
    {
        GameObject canvas = SceneKit.Ui("HeyZapDebugCanvas", manager.transform);
        canvas.AddComponent<Canvas>();
        HeyZapDebugController debug = canvas.AddComponent<HeyZapDebugController>();
        SceneKit.Button("MediationTestButton", canvas.transform, debug.OpenMediationTestPanel);
        manager.heyZapDebugCanvas = canvas;
    }
}
