/*
 * Spawns firework particle prefabs as children of this object. Each accepted screen tap gives 2 to
 * 4 random bursts, and the lucky wheel sequence fires mirrored pairs along a diagonal. Start
 * computes the sequence positions once. PlayLuckyWheelFirework runs them in a coroutine started by
 * name so StopAllFirework can stop it by name, and both enabling and disabling the component call
 * StopAllFirework.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireworkEffectController : MonoBehaviour
{
    #region Public attributes
    public Canvas backgroundCanvas;
    public GameObject[] fireworkPSPrefabs;
    #endregion

    #region Private attributes
    private List<Vector3> _luckyWheelFireworkPositions;
    /// <summary>
    /// Gates OnTouchOnScreen. It is set true on enable and false on disable, and can be changed
    /// from outside through Interactable.
    /// </summary>
    private bool _interactable = true;

    #endregion

    #region Getter/Setter methods

    public bool Interactable
    {
        get
        {
            return _interactable;
        }
        set
        {
            _interactable = value;
        }
    }
    #endregion
    #region Mono behaviour's methods
    public void OnEnable()
    {
        _interactable = true;
        StopAllFirework();
    }

    public void OnDisable()
    {
        _interactable = false;
        StopAllFirework();
    }

    public void Start()
    {
        if (_luckyWheelFireworkPositions == null)
        {
            _luckyWheelFireworkPositions = new List<Vector3>();
            // Positions run from one unit above the camera toward the screen's top-right corner in
            // world space. They start 2.8 units out, step by 1.8 units and stop 2 units short of
            // the end, so a 9-unit span gives 2.8, 4.6 and 6.4.
            Vector3 beginPos = backgroundCanvas.worldCamera.transform.position + Vector3.up;
            Vector3 endPos = backgroundCanvas.worldCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));

            float distance = Vector3.Distance(beginPos, endPos) - 2.0f;
            for (float dis = 2.8f; dis < distance; dis += 1.8f)
            {
                Vector3 newPos = Vector3.MoveTowards(beginPos, endPos, dis);
                _luckyWheelFireworkPositions.Add(newPos);
            }
        }
    }

    public void OnTouchOnScreen()
    {
        if (!_interactable)
        {
            return;
        }

        Vector3 playerInput;
        if (Input.touchCount > 0)
        {
            playerInput = Input.GetTouch(0).position;
        }
        else
        {
            playerInput = Input.mousePosition;
        }

        Vector3 worldPos = backgroundCanvas.worldCamera.ScreenToWorldPoint(playerInput);

        float radius = 1.0f;
        // Random.Range with int bounds excludes the upper bound, so 2, 3 or 4 bursts fall within
        // one unit of the touch point.
        int count = Random.Range(2, 5);
        for (int i = 0; i < count; i++)
        {
            Vector3 randPos = worldPos + radius * Random.insideUnitSphere;
            // z is zeroed after the random offset, so every burst lies on the z = 0 plane.
            randPos.z = 0;
            PlayFirework(randPos);
        }
    }
    #endregion
    #region Public methods
    public void PlayLuckyWheelFirework()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        // Started by name so that StopCoroutine with the same string can stop it.
        StartCoroutine("OnPlayFireworkLuckywheel");
    }

    public void StopAllFirework()
    {
        StopCoroutine("OnPlayFireworkLuckywheel");
        while (transform.childCount > 0 && enabled)
        {
            FireworkPSEntry firwork = transform.GetChild(transform.childCount - 1).GetComponent<FireworkPSEntry>();
            if (firwork != null)
            {
                firwork.OnForceStopPS();
            }
        }

    }
    #endregion
    private void PlayFirework(Vector3 pos)
    {
        int randomIdx = Random.Range(0, fireworkPSPrefabs.Length);
        GameObject firework = fireworkPSPrefabs[randomIdx].Spawn(transform);
        firework.transform.position = pos;

        MySoundManager.Instance.PlaySFXFirework();
    }

    #region Coroutines
    private IEnumerator OnPlayFireworkLuckywheel()
    {
        int posIndex = 0;
        do
        {
            if (!gameObject.activeSelf)
            {
                yield break;
            }

            // Each step fires at a position and at its mirror across x = 0, then waits 0.1
            // seconds. The do-while reads index 0 before checking the count, so the list must not
            // be empty.
            Vector3 fireworkPos = _luckyWheelFireworkPositions[posIndex++];
            fireworkPos.z = 0f;
            PlayFirework(fireworkPos);

            fireworkPos.x *= -1.0f;
            PlayFirework(fireworkPos);
            
			yield return new WaitForSeconds(0.1f);
        }
        while (posIndex < _luckyWheelFireworkPositions.Count);
    }
    #endregion
}
