using UnityEngine;

/// <summary>
/// Easing curves for IntervalAction. Each maps progress t from 0 to 1 onto 0 to 1 (Back and Elastic
/// overshoot on the way). Out curves are the In curve mirrored, and InOut runs the In curve over
/// the first half and the Out curve over the second.
/// </summary>
public static class Ease
{
    public static readonly Easer Linear = t => t;

    public static readonly Easer QuadIn = t => t * t;
    public static readonly Easer QuadOut = Out(QuadIn);
    public static readonly Easer QuadInOut = InOut(QuadIn);

    public static readonly Easer CubeIn = t => t * t * t;
    public static readonly Easer CubeOut = Out(CubeIn);
    public static readonly Easer CubeInOut = InOut(CubeIn);

    public static readonly Easer BackIn = t => t * t * (2.70158f * t - 1.70158f);
    public static readonly Easer BackOut = Out(BackIn);
    public static readonly Easer BackInOut = InOut(BackIn);

    public static readonly Easer ExpoIn = t => t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
    public static readonly Easer ExpoOut = Out(ExpoIn);
    public static readonly Easer ExpoInOut = InOut(ExpoIn);

    public static readonly Easer SineIn = t => 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
    public static readonly Easer SineOut = Out(SineIn);
    public static readonly Easer SineInOut = InOut(SineIn);

    public static readonly Easer ElasticIn = t => (t <= 0f || t >= 1f) ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
    public static readonly Easer ElasticOut = Out(ElasticIn);
    public static readonly Easer ElasticInOut = InOut(ElasticIn);

    /// <summary>
    /// The easer for an EaseType chosen in the inspector.
    /// </summary>
    public static Easer FromType(EaseType type)
    {
        switch (type)
        {
            case EaseType.QuadIn: return QuadIn;
            case EaseType.QuadOut: return QuadOut;
            case EaseType.QuadInOut: return QuadInOut;
            case EaseType.CubeIn: return CubeIn;
            case EaseType.CubeOut: return CubeOut;
            case EaseType.CubeInOut: return CubeInOut;
            case EaseType.BackIn: return BackIn;
            case EaseType.BackOut: return BackOut;
            case EaseType.BackInOut: return BackInOut;
            case EaseType.ExpoIn: return ExpoIn;
            case EaseType.ExpoOut: return ExpoOut;
            case EaseType.ExpoInOut: return ExpoInOut;
            case EaseType.SineIn: return SineIn;
            case EaseType.SineOut: return SineOut;
            case EaseType.SineInOut: return SineInOut;
            case EaseType.ElasticIn: return ElasticIn;
            case EaseType.ElasticOut: return ElasticOut;
            case EaseType.ElasticInOut: return ElasticInOut;
            default: return Linear;
        }
    }

    private static Easer Out(Easer easeIn)
    {
        return t => 1f - easeIn(1f - t);
    }

    private static Easer InOut(Easer easeIn)
    {
        return t => t < 0.5f ? 0.5f * easeIn(2f * t) : 1f - 0.5f * easeIn(2f * (1f - t));
    }
}

namespace BaseActionExample.Eases
{
    // The action scripts import this namespace, but the easing they use lives in the global Ease
    // class and Easer delegate. A namespace exists only with a declaration inside it.
    internal static class EasesNamespace
    {
    }
}
