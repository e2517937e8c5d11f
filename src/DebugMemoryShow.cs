/*
 * Exposes four inspector-assigned Text fields; the class has no methods.
 */
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.UI;

public class DebugMemoryShow : MonoBehaviour
{
    public Text heapSizeMemory;
    public Text usedSizeMemory;
    public Text allocatedMemory;
    public Text reservedMemory;
}
