using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the prefabs that MainGameManager spawns once at the first launch to warm the pools. The
/// pooling itself is done by ObjectPoolExtensions.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public enum Type
    {
        GameLevel,
        SetObstacle
    }

    [System.Serializable]
    public class Pool
    {
        public GameObject prefab;
    }

    [System.Serializable]
    public class GroupPool
    {
        public Type groupType;
        public Pool[] poolObject;
    }

    private static ObjectPool _instance;

    public GroupPool[] mainPool;

    public static ObjectPool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ObjectPool>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }
}

/// <summary>
/// Spawn makes an instance of a prefab, reusing a recycled one of the same prefab when there is
/// one, places it and activates it, so its OnEnable runs. Recycle deactivates an instance, detaches
/// it from its parent and keeps it for the next Spawn of its prefab.
/// </summary>
public static class ObjectPoolExtensions
{
    // Recycled instances waiting for reuse, by the prefab they were made from.
    private static readonly Dictionary<GameObject, Stack<GameObject>> _recycled = new Dictionary<GameObject, Stack<GameObject>>();

    // Every instance made by Spawn and the prefab it was made from.
    private static readonly Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();

    #region GameObject

    /// <summary>
    /// Spawns at the prefab's own position, with no parent.
    /// </summary>
    public static GameObject Spawn(this GameObject prefab)
    {
        return Spawn(prefab, null, prefab.transform.localPosition);
    }

    /// <summary>
    /// Spawns at a world position, with no parent.
    /// </summary>
    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, null, position);
    }

    /// <summary>
    /// Spawns under the parent at the prefab's own local position.
    /// </summary>
    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, prefab.transform.localPosition);
    }

    /// <summary>
    /// Spawns under the parent at a local position.
    /// </summary>
    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 localPosition)
    {
        GameObject instance = null;
        Stack<GameObject> stack;
        if (_recycled.TryGetValue(prefab, out stack))
        {
            // Instances destroyed since they were recycled, such as by a scene load, are dropped.
            while (instance == null && stack.Count > 0)
            {
                instance = stack.Pop();
                if (instance == null)
                {
                    _prefabOf.Remove(instance);
                }
            }
        }

        if (instance == null)
        {
            instance = Object.Instantiate(prefab, parent);
            _prefabOf[instance] = prefab;
        }

        // A reused instance starts again from the prefab's rotation and scale.
        Transform transform = instance.transform;
        transform.SetParent(parent, false);
        transform.localPosition = localPosition;
        transform.localRotation = prefab.transform.localRotation;
        transform.localScale = prefab.transform.localScale;

        instance.SetActive(true);
        return instance;
    }

    /// <summary>
    /// Deactivates the object and detaches it from its parent. An object made by Spawn is kept for
    /// reuse; any other object is only deactivated and detached.
    /// </summary>
    public static void Recycle(this GameObject obj)
    {
        obj.SetActive(false);
        obj.transform.SetParent(null);

        GameObject prefab;
        if (_prefabOf.TryGetValue(obj, out prefab))
        {
            Stack<GameObject> stack;
            if (!_recycled.TryGetValue(prefab, out stack))
            {
                stack = new Stack<GameObject>();
                _recycled.Add(prefab, stack);
            }

            // Recycling the same object twice keeps it only once.
            if (!stack.Contains(obj))
            {
                stack.Push(obj);
            }
        }
    }

    #endregion

    #region Component

    public static T Spawn<T>(this T prefab) where T : Component
    {
        return prefab.gameObject.Spawn().GetComponent<T>();
    }

    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        return prefab.gameObject.Spawn(position).GetComponent<T>();
    }

    public static T Spawn<T>(this T prefab, Transform parent) where T : Component
    {
        return prefab.gameObject.Spawn(parent).GetComponent<T>();
    }

    public static T Spawn<T>(this T prefab, Transform parent, Vector3 localPosition) where T : Component
    {
        return prefab.gameObject.Spawn(parent, localPosition).GetComponent<T>();
    }

    public static void Recycle<T>(this T obj) where T : Component
    {
        obj.gameObject.Recycle();
    }

    #endregion
}
