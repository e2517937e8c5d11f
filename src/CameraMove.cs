/*
 * Declares enums for playback direction and easing curves, plus the Easer delegate, which maps a
 * float t to a float.
 */
using UnityEngine;

public enum ActionDir
{
    Forward,
    Backward,
    PingPong,
    PingPongForever,
}

public enum EaseType
{
    Linear,
    QuadIn, QuadOut, QuadInOut,
    CubeIn, CubeOut, CubeInOut,
    BackIn, BackOut, BackInOut,
    ExpoIn, ExpoOut, ExpoInOut,
    SineIn, SineOut, SineInOut,
    ElasticIn, ElasticOut, ElasticInOut
};


public delegate float Easer(float t);
