using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The EnumeratorManager members its callers use beyond 002's copy: cached waits to yield, the short
/// forms that fade, fill or move from where the target is, 022's short and named forms, and moving a
/// RectTransform's offsets.
/// </summary>
public partial class EnumeratorManager {

    private static readonly Dictionary<float, WaitForSeconds> waits = new Dictionary<float, WaitForSeconds>();

    /// <summary>
    /// Yield this to wait one fixed update.
    /// </summary>
    public static readonly WaitForFixedUpdate FixedUpdate = new WaitForFixedUpdate();

    /// <summary>
    /// A WaitForSeconds to yield, shared by every caller that waits the same time.
    /// </summary>
    public static WaitForSeconds Get(float seconds) {
        WaitForSeconds wait;
        if (!waits.TryGetValue(seconds, out wait)) {
            wait = new WaitForSeconds(seconds);
            waits.Add(seconds, wait);
        }
        return wait;
    }

    public void AddColorImage(Image image, Color? fromColor, Color toColor, float speed) {
        AddColorImage(image, fromColor, toColor, speed, false, fromColor.HasValue);
    }

    public void AddColorText(Text text, Color? fromColor, Color toColor, float speed) {
        AddColorText(text, fromColor, toColor, speed, false, fromColor.HasValue);
    }

    public void AddColorGraphic(Graphic graphic, Color? fromColor, Color toColor, float speed) {
        AddColorGraphic(graphic, fromColor, toColor, speed, false, fromColor.HasValue);
    }

    public void AddFillImage(Image image, float? fromFill, float toFill, float speed) {
        AddFillImage(image, fromFill, toFill, speed, false, fromFill.HasValue);
    }

    public void AddMoveRectTransform(RectTransform rectTransform, Vector3? fromPosition, Vector3 toPosition, float speed) {
        AddMoveRectTransform(rectTransform, fromPosition, toPosition, speed, false, fromPosition.HasValue);
    }

    // 021's short forms: a text counted in whole numbers from a number to another, and an object destroyed once
    // nothing runs on one object of its own (a symbol still fading).

    public void AddCountText(Text text, double fromValue, double toValue, float speed) {
        AddCountText(text, (decimal)fromValue, (decimal)toValue, speed, false);
    }

    public void AddDestroyWhenPossibleSingle(GameObject destroyTarget, object obj, float checkDelay) {
        AddDestroyWhenPossible(destroyTarget, checkDelay, null, obj);
    }

    // 010's short forms: an image that fades and may switch off at the end, and a rect scaled from where it is
    // (or from fromScale).

    public void AddColorImage(Image image, Color? fromColor, Color toColor, float speed, bool disableAfterAnimate) {
        AddColorImage(image, fromColor, toColor, speed, disableAfterAnimate, fromColor.HasValue);
    }

    public void AddScaleRectTransform(RectTransform rectTransform, Vector3? fromScale, Vector3 toScale, float speed) {
        AddScaleRectTransform(rectTransform, fromScale, toScale, speed, false, fromScale.HasValue);
    }

    // The short and named forms of 022's callers. 002's tweens always advance by Time.deltaTime, the adaptable
    // (frame) time these callers ask for; a start that is given is set first, a null one starts where the target is.

    public void AddMoveTransform(Transform transform, Vector3? fromPosition, Vector3 toPosition, float speed, bool useAdaptableTime = false,
        UnityAction<object> call = null) {
        AddMoveTransform(transform, fromPosition, toPosition, speed, false, fromPosition.HasValue, false, call);
    }

    public void AddMoveRotateTransform(Transform transform, Vector3? fromPosition, Vector3? fromEuler, Vector3 toPosition, Vector3 toEuler,
        float speed, bool useAdaptableTime = false, UnityAction<object> nextCall = null) {
        AddMoveRotateTransform(transform, fromPosition, fromEuler, toPosition, toEuler, speed, false, fromEuler.HasValue, fromPosition.HasValue,
            true, false, nextCall);
    }

    /// <summary>
    /// Turns the plain way, not the shortest, so a turn from 0 to -360 is a whole turn.
    /// </summary>
    public void AddRotateTransform(Transform transform, Vector3? fromEuler, Vector3 toEuler, float speed, bool useAdaptableTime,
        UnityAction<object> nextCall = null) {
        AddRotateTransform(transform, fromEuler, toEuler, speed, false, fromEuler.HasValue, false, false, nextCall);
    }

    /// <summary>
    /// Scales from the current scale to toScale in 'time' seconds.
    /// </summary>
    public void AddScaleTransform(Transform transform, Vector3 toScale, float time, UnityAction<object> callback = null) {
        AddScaleTransform(transform, null, toScale, 1f / time, false, false, false, callback);
    }

    // 002's short forms: a sprite fading from where it is (or from fromColor), and the named moves of its chips
    // and cards, from where the transform is.

    public void AddColorSpriteRenderer(SpriteRenderer renderer, Color? fromColor, Color toColor, float speed) {
        AddColorSpriteRenderer(renderer, fromColor, toColor, speed, false, fromColor.HasValue);
    }

    public void AddMoveTransform(Transform transform, Vector3 moveTo, float moveSpeed, UnityAction<object> done) {
        AddMoveTransform(transform, null, moveTo, moveSpeed, false, false, false, done);
    }

    public void AddMoveRotateTransform(Transform transform, Vector3 rotateTo, Vector3 pos, float moveSpeed, UnityAction<object> done) {
        AddMoveRotateTransform(transform, null, null, pos, rotateTo, moveSpeed, false, false, false, true, false, done);
    }

    public void AddMoveRectTransformOffset(RectTransform rectTransform, Vector2? fromOffsetMin, Vector2? fromOffsetMax, Vector2 toOffsetMin, Vector2 toOffsetMax,
        float speed, bool disableAfterAnimate, bool setFromOffset, bool smooth = false, UnityAction<object> callback = null) {

        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.MoveRectTransformOffset,
            TargetName = rectTransform.gameObject.name,
            EffectType = EffectType.Position,
            Target = rectTransform,
            Parameters = new object[] {fromOffsetMin, fromOffsetMax, toOffsetMin, toOffsetMax, speed, disableAfterAnimate, setFromOffset},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    IEnumerator MoveRectTransformOffset(EnumeratorAction action) {

        var target = (RectTransform)action.Target;
        var toOffsetMin = (Vector2)action.Parameters[2];
        var toOffsetMax = (Vector2)action.Parameters[3];
        var speed = (float)action.Parameters[4];
        var disableAfterAnimate = (bool)action.Parameters[5];
        var setFromOffset = (bool)action.Parameters[6];

        if (setFromOffset) {
            target.offsetMin = (Vector2)action.Parameters[0];
            target.offsetMax = (Vector2)action.Parameters[1];
        }

        var fromOffsetMin = target.offsetMin;
        var fromOffsetMax = target.offsetMax;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;
            var t = action.Smooth ? Mathf.SmoothStep(0, 1, deltaTime) : deltaTime;
            target.offsetMin = Vector2.Lerp(fromOffsetMin, toOffsetMin, t);
            target.offsetMax = Vector2.Lerp(fromOffsetMax, toOffsetMax, t);

            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }

        StartCoroutine(EndAction(action));

    }
}
