using UnityEngine;

public class HeyZapDebugController : MonoBehaviour
{
    private Canvas _canvas;
    void Awake()
    {
        this._canvas = this.GetSafeComponent<Canvas>();
        var camera = GameObject.FindGameObjectWithTag(TagManagement.UICameraTag).GetSafeComponent<Camera>();
        this._canvas.worldCamera = camera;
    }

    public void OpenMediationTestPanel()
    {
        HZManager.Instance.ShowMediationTest();
    }

}
