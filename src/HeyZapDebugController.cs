/*
 * Points its canvas at the camera tagged as the UI camera and opens the Heyzap mediation test
 * suite through HZManager.
 */
using UnityEngine;

public class HeyZapDebugController : MonoBehaviour
{
    private Canvas _canvas;
    void Awake()
    {
        this._canvas = this.GetSafeComponent<Canvas>();
        this._canvas.worldCamera = GameObject.FindGameObjectWithTag(TagManagement.UICameraTag).GetSafeComponent<Camera>();
    }

    public void OpenMediationTestPanel()
    {
        HZManager.Instance.ShowMediationTest();
    }

}
