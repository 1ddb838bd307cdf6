/*
 * Static relay that passes a player rotation or translation vector to whatever handlers have
 * subscribed.
 */
using UnityEngine;

public class CameraEvent
{
    public delegate void RotationAction(Vector3 rotation);
    public static event RotationAction OnPlayerRotation;
    public delegate void TranslateAction(Vector3 rotation);
    public static event TranslateAction OnPlayerTranslation;
    /// <summary>
    /// The null check skips raising the event when nothing is subscribed.
    /// </summary>
    public static void Rotate(Vector3 r) { if (OnPlayerRotation != null) OnPlayerRotation(r); }
    public static void Translate(Vector3 p) { if (OnPlayerTranslation != null) OnPlayerTranslation(p); }
}
