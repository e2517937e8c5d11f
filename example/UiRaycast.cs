// What a tap at a button's place reaches, as Unity's UI raycast finds it, in the plainest form the
// scenes allow. They lay out no real screen, so rectangles are not compared: at the button's place the
// hits are the button's own raycast-target graphics and every full-screen one (stretched over its
// parent, anchors 0 to 1, as the game makes its own overlay). A hit counts when the
// ICanvasRaycastFilters above it (a CanvasGroup that blocks no raycasts, the tutorial's hole) let the
// button's screen point through. The frontmost hit takes the tap and the click goes to its Selectable.
// Front is the canvas camera's depth (a canvas with no camera is drawn over all), then the root
// canvas's sorting order, then the later place in the hierarchy.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class UiRaycast
{
    /// <summary>The Selectable that a tap at the target's place reaches, and the graphic hit there (null if none).</summary>
    public static Selectable Reached(Selectable target, out Graphic hit)
    {
        Vector2 point = ScreenPoint(target.transform);
        Dictionary<Transform, int> order = DrawOrder();
        hit = Object.FindObjectsOfType<Graphic>()
            .Where(g => g.enabled && g.raycastTarget && (g.transform.IsChildOf(target.transform) || FullScreen(g)) && PassesFilters(g.transform, point))
            .OrderByDescending(g => Depth(RootCanvas(g.transform)))
            .ThenByDescending(g => RootCanvas(g.transform)?.sortingOrder ?? 0)
            .ThenByDescending(g => order[g.transform])
            .FirstOrDefault();
        return hit != null ? hit.GetComponentInParent<Selectable>() : null;
    }

    private static bool FullScreen(Graphic graphic)
    {
        RectTransform rt = graphic.transform as RectTransform;
        return rt != null && rt.anchorMin == Vector2.zero && rt.anchorMax == Vector2.one;
    }

    private static Canvas RootCanvas(Transform t)
    {
        Canvas[] canvases = t.GetComponentsInParent<Canvas>();
        return canvases.Length > 0 ? canvases[canvases.Length - 1] : null;
    }

    private static float Depth(Canvas canvas)
    {
        return canvas == null || canvas.worldCamera == null ? float.MaxValue : canvas.worldCamera.depth;
    }

    /// <summary>The place's screen point: its canvas camera's view, or, with none, the canvas centred on the screen.</summary>
    private static Vector2 ScreenPoint(Transform t)
    {
        Canvas canvas = RootCanvas(t);
        if (canvas != null && canvas.worldCamera != null) return canvas.worldCamera.WorldToScreenPoint(t.position);
        Vector3 local = canvas != null ? canvas.transform.InverseTransformPoint(t.position) : t.position;
        return new Vector2(local.x + Screen.width / 2f, local.y + Screen.height / 2f);
    }

    private static bool PassesFilters(Transform t, Vector2 point)
    {
        Camera camera = RootCanvas(t)?.worldCamera;
        for (; t != null; t = t.parent)
            foreach (Component c in t.GetComponents<Component>())
                if (c is ICanvasRaycastFilter filter && (!(c is Behaviour b) || b.enabled) && !filter.IsRaycastLocationValid(point, camera)) return false;
        return true;
    }

    /// <summary>Each transform's place when the scene is walked root by root, parents before their children.</summary>
    private static Dictionary<Transform, int> DrawOrder()
    {
        Dictionary<Transform, int> order = new Dictionary<Transform, int>();
        foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Walk(root, order);
        return order;
    }

    private static void Walk(Transform t, Dictionary<Transform, int> order)
    {
        order[t] = order.Count;
        for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), order);
    }
}
