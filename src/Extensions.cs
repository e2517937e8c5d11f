using System.Globalization;
using System.IO;
using LookUpTables;
using UnityEngine;

/// <summary>
/// Small helpers on Unity types used across the game.
/// </summary>
public static class Extensions
{
    #region Components

    /// <summary>
    /// GetComponent that logs an error when the component is missing. It never adds one.
    /// </summary>
    public static T GetSafeComponent<T>(this GameObject obj) where T : Component
    {
        T component = obj.GetComponent<T>();
        if (component == null)
        {
            Debug.LogError("Expected to find component of type " + typeof(T) + " on " + obj.name + " but found none");
        }

        return component;
    }

    /// <summary>
    /// GetComponent on the component's GameObject, logging an error when it is missing.
    /// </summary>
    public static T GetSafeComponent<T>(this Component owner) where T : Component
    {
        return owner.gameObject.GetSafeComponent<T>();
    }

    #endregion

    #region Camera and sprites

    /// <summary>
    /// World width seen by an orthographic camera.
    /// </summary>
    public static float GetWidth(this Camera camera)
    {
        return 2f * camera.orthographicSize * camera.aspect;
    }

    /// <summary>
    /// World height seen by an orthographic camera.
    /// </summary>
    public static float GetHeight(this Camera camera)
    {
        return 2f * camera.orthographicSize;
    }

    /// <summary>
    /// Half the world width seen by an orthographic camera.
    /// </summary>
    public static float GetOrthographicWidth(this Camera camera)
    {
        return camera.orthographicSize * camera.aspect;
    }

    /// <summary>
    /// Width of the sprite in world units at scale 1.
    /// </summary>
    public static float GetWidth(this Sprite sprite)
    {
        return sprite.bounds.size.x;
    }

    /// <summary>
    /// Width of the renderer's sprite in local units, before the transform's scale.
    /// </summary>
    public static float GetSpriteWidth(this SpriteRenderer spriteRenderer)
    {
        return spriteRenderer.sprite.bounds.size.x;
    }

    /// <summary>
    /// Height of the renderer's sprite in local units, before the transform's scale.
    /// </summary>
    public static float GetSpriteHeight(this SpriteRenderer spriteRenderer)
    {
        return spriteRenderer.sprite.bounds.size.y;
    }

    /// <summary>
    /// True when the renderer's bounds overlap the view rectangle of the orthographic camera in x
    /// and y.
    /// </summary>
    public static bool IsVisibleFrom2D(this Renderer renderer, Camera camera)
    {
        Vector3 center = camera.transform.position;
        float halfHeight = camera.orthographicSize;
        float halfWidth = halfHeight * camera.aspect;
        Bounds bounds = renderer.bounds;

        return bounds.max.x >= center.x - halfWidth && bounds.min.x <= center.x + halfWidth &&
               bounds.max.y >= center.y - halfHeight && bounds.min.y <= center.y + halfHeight;
    }

    #endregion

    #region Transform

    /// <summary>
    /// Destroys every child of the transform at once.
    /// </summary>
    public static void DestroyImmediateChildren(this Transform transform)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// The direct children in order.
    /// </summary>
    public static Transform[] GetChildren(this Transform transform)
    {
        Transform[] children = new Transform[transform.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = transform.GetChild(i);
        }

        return children;
    }

    /// <summary>
    /// Sets the world x position and keeps y and z.
    /// </summary>
    public static void SetPositionX(this Transform transform, float x)
    {
        Vector3 position = transform.position;
        position.x = x;
        transform.position = position;
    }

    /// <summary>
    /// Moves the transform along world x.
    /// </summary>
    public static void TranslateX(this Transform transform, float x)
    {
        Vector3 position = transform.position;
        position.x += x;
        transform.position = position;
    }

    #endregion

    #region Texture

    /// <summary>
    /// A sprite covering the whole texture, pivoted at its centre.
    /// </summary>
    public static Sprite ToSprite(this Texture2D texture)
    {
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Writes the texture to the path as PNG.
    /// </summary>
    public static void SaveToFile(this Texture2D texture, string path)
    {
        File.WriteAllBytes(path, texture.EncodeToPNG());
    }

    #endregion

    #region Values

    /// <summary>
    /// The red, green and blue channels as a vector.
    /// </summary>
    public static Vector3 RGB(this Color color)
    {
        return new Vector3(color.r, color.g, color.b);
    }

    /// <summary>
    /// The number as plain digits, taken from a lookup table so frequent score updates reuse the
    /// same strings.
    /// </summary>
    public static string ToStringLookup(this int value)
    {
        return IntStringTable.Get(value);
    }

    #endregion
}

namespace LookUpTables
{
    /// <summary>
    /// Caches the digit strings of small non-negative numbers. Other numbers are formatted each time.
    /// </summary>
    public static class IntStringTable
    {
        private const int Size = 10000;

        private static readonly string[] _strings = new string[Size];

        public static string Get(int value)
        {
            if (value < 0 || value >= Size)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }

            if (_strings[value] == null)
            {
                _strings[value] = value.ToString(CultureInfo.InvariantCulture);
            }

            return _strings[value];
        }
    }
}
