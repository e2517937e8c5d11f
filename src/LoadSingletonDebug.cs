/*
 * Holds an inspector list of singleton objects; Awake only checks whether the object is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadSingletonDebug : MonoBehaviour
{
    public List<GameObject> singletons;

    public void Awake()
    {
        if (!gameObject.activeSelf)
            return;
    }
}
