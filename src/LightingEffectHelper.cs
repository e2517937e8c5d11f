/*
 * One second after being enabled, starts the ray effect on every direct child that has a
 * RayLightingControl. Disabling cancels that pending start and stops the ray effect on those
 * children. The changeColorDuration and lightingRayColors fields are read by each
 * RayLightingControl to time and pick new ray colors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightingEffectHelper : MonoBehaviour
{
    public float changeColorDuration;
    public List<Color> lightingRayColors;

    public void OnEnable()
    {
        StartCoroutine(DelayPlayLightingEffect());
    }

    public void OnDisable()
    {
        // Stopping coroutines first cancels a start that is still inside its one-second wait.
        StopAllCoroutines();
        StopLightingEffect();
    }

    private IEnumerator DelayPlayLightingEffect()
    {
        yield return new WaitForSeconds(1f);
        PlayLightingEffect();
    }

    private void PlayLightingEffect()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Transform child = transform.GetChild(i);
            RayLightingControl rayLightControl = child.GetComponent<RayLightingControl>();
            if (rayLightControl != null)
            {
                rayLightControl.PlayLightingRayEffect();
            }
        }
    }

    private void StopLightingEffect()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Transform child = transform.GetChild(i);
            RayLightingControl rayLightControl = child.GetComponent<RayLightingControl>();
            if (rayLightControl != null)
            {
                rayLightControl.StopLightingRayEffect();
            }
        }
    }
}
