/*
 * Keeps the camera moving with the pet while a game runs and is not paused, applying the pet's
 * Movement each frame in LateUpdate. ResetCamera detaches the camera, places it and caches the pet
 * manager.
 */
using UnityEngine;

public class MainCameraController : MonoBehaviour
{
    private PetManager _petManager;
    
    void Start()
    {
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Resets the camera.
    /// </summary>
    /// <param name="position">Position.</param>
    public void ResetCamera(Vector3 position)
    {
        transform.SetParent(null);
        transform.position = position;
        transform.localScale = Vector3.one;
        _petManager = MainGameManager.Instance.petManager;
    }

    void LateUpdate()
    {
        if (MainGameManager.IsGamePlayed && !MainGameManager.GamePause)
        {
            if(_petManager == null)
            {
                // Fetched lazily in case ResetCamera has not run.
                _petManager = MainGameManager.Instance.petManager;
            }

            transform.TranslateX(_petManager.Movement);
        }
    }
}
