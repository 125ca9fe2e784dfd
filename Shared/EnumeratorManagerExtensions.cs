using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// EnumeratorManager's call forms that take a TargetedEvent as the done callback (019's callers), 021's count
/// with a float step and 010's count to a double. They are extensions, not overloads, so a null callback still binds
/// to 002's UnityAction&lt;object&gt; methods, and the counts of ints to 002's decimal count.
/// </summary>
public static class EnumeratorManagerExtensions {

    public static void AddColorImage(this EnumeratorManager manager, Image image, Color? fromColor, Color toColor, float speed,
        bool disableAfterAnimate, bool setFromColor, bool smooth, TargetedEvent callback) {
        manager.AddColorImage(image, fromColor, toColor, speed, disableAfterAnimate, setFromColor, smooth, Call(callback));
    }

    /// <summary>
    /// Turns the shortest way; the seventh argument is the smooth flag.
    /// </summary>
    public static void AddRotateTransform(this EnumeratorManager manager, Transform transform, Vector3? fromEuler, Vector3 toEuler, float speed,
        bool disableAfterAnimate, bool setFromEuler, bool smooth, TargetedEvent callback) {
        manager.AddRotateTransform(transform, fromEuler, toEuler, speed, disableAfterAnimate, setFromEuler, true, smooth, Call(callback));
    }

    /// <summary>
    /// Turns the shortest way from where the transform is, or from fromEuler when one is given.
    /// </summary>
    public static void AddRotateTransform(this EnumeratorManager manager, Transform transform, Vector3? fromEuler, Vector3 toEuler, float speed) {
        manager.AddRotateTransform(transform, fromEuler, toEuler, speed, false, fromEuler.HasValue);
    }

    /// <summary>
    /// Moves from fromPosition (or from where the transform is when it is null). When it arrives, a UI element
    /// (disableUiElementOnDone) has its graphics switched off, so it can be shown again, and any other object
    /// (autoDeleteGameObject) is destroyed; then doneEvent runs. No tween here sets a shader, so
    /// autoDisableShader has nothing to switch off.
    /// </summary>
    public static void AddMoveTransformLocal(this EnumeratorManager manager, Transform transform, Vector3? fromPosition, Vector3 toPosition,
        float speed, bool autoDisableShader, bool autoDeleteGameObject, bool disableUiElementOnDone, TargetedEvent doneEvent) {
        manager.AddMoveTransformLocal(transform, fromPosition, toPosition, speed, false, fromPosition.HasValue, false, target => {
            if (disableUiElementOnDone && transform is RectTransform) {
                foreach (var graphic in transform.GetComponentsInChildren<Graphic>()) {
                    graphic.enabled = false;
                }
            } else if (autoDeleteGameObject) {
                Object.Destroy(transform.gameObject);
            }
            if (doneEvent != null) {
                doneEvent.Invoke(target);
            }
        });
    }

    /// <summary>
    /// Counts a float with a step that takes the float (021's sliders). An extension, so a step that takes an
    /// object still binds to 002's method.
    /// </summary>
    public static void AddCountFloat(this EnumeratorManager manager, GameObject cancelTarget, float from, float to, float speed,
        UnityAction<float> step, UnityAction<object> callback = null) {
        manager.AddCountFloat(cancelTarget, from, to, speed, value => step((float)value), callback);
    }

    /// <summary>
    /// Counts a text to a double value (010's balance), which 002's decimal count takes only as a decimal. An
    /// extension, so the calls with int values still bind to 002's method.
    /// </summary>
    public static void AddCountText(this EnumeratorManager manager, Text text, double fromValue, double toValue, float speed,
        bool disableAfterAnimate, bool smooth = false, UnityAction<object> callback = null) {
        manager.AddCountText(text, (decimal)fromValue, (decimal)toValue, speed, disableAfterAnimate, smooth, callback);
    }

    private static UnityAction<object> Call(TargetedEvent callback) {
        if (callback == null) {
            return null;
        }
        return callback.Invoke;
    }
}
