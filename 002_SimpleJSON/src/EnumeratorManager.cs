/*
 * Runs timed tweens and polling waits on Unity objects as coroutines hosted by one shared manager.
 * Each public Add method packs its arguments into an EnumeratorAction with a positional Parameters
 * array and passes it to StartAction. StartAction stops conflicting actions on the same target,
 * records the new action in Actions, waits the optional pre-delay, and then starts the coroutine
 * whose method name equals the EnumeratorType name. Each effect coroutine finishes by starting
 * EndAction, which waits the optional post-delay, invokes the callback with the target and removes
 * the action from Actions. To apply a pre- or post-delay, call AddWaitBeforeExecute or
 * AddWaitAfterExecute just before the Add call it should affect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class EnumeratorManager : MonoBehaviour {
    

    /// <summary>
    /// Holds the first manager to run Awake. Later copies destroy themselves, so callers reach the
    /// live one through this field.
    /// </summary>
    public static EnumeratorManager instance = null;
    
    /// <summary>
    /// Holds every action from the moment StartAction runs until EndAction or a stop removes it,
    /// including actions still in their pre- or post-delay. The conflict check, the Stop methods
    /// and the busy queries all scan this list by target reference.
    /// </summary>
    public List<EnumeratorAction> Actions;

    // | ##################################################
    // | ############### >>>[initialization]<<< ##############
    // | ##################################################

    private void Awake() {
        // The first Awake claims the slot. A second manager destroys its whole GameObject, not
        // just this component, so any other components on that object are destroyed with it.
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }
    }

    // | ##################################################
    // | ##################### >>>[Sprite]<<< ###################
    // | ##################################################

    public void AddColorSpriteRenderer(SpriteRenderer renderer, Color? fromColor, Color toColor, float speed, bool disableAfterAnimate, bool setFromColor, bool smooth = false,
        UnityAction<object> callback = null) {

        // The Parameters order is fixed: from color, to color, speed, disable flag, set-from flag.
        // The coroutine reads them back by index, so both sides must change together. Reading
        // WaitBeforeExecute and WaitAfterExecute here consumes the pending delays and resets them
        // to zero.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.ColorSpriteRenderer,
            TargetName = renderer.gameObject.name,
            EffectType = EffectType.Color,
            Target = renderer,
            Parameters = new object[] {fromColor, toColor, speed, disableAfterAnimate, setFromColor},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        // StartCoroutine runs StartAction up to its first yield straight away. So by the time this
        // method returns, the action is already in Actions and any conflicting action on the same
        // renderer has already been stopped.
        StartCoroutine(StartAction(action));

    }

   
    /// <summary>
    /// The progress value deltaTime grows by Time.deltaTime times speed on each step; with speed
    /// 0.5 it needs about two seconds of accumulated delta time. Time.deltaTime is scaled, so a
    /// time scale of zero pauses the tween. The loop runs while progress is at most 1, so the last
    /// pass exceeds 1, and Color.Lerp clamps t to reach toColor exactly. A speed of zero or below
    /// never reaches 1, so the loop runs until the action is stopped.
    /// </summary>
    IEnumerator ColorSpriteRenderer(EnumeratorAction action) {
        
        var target = (SpriteRenderer)action.Target;
        // Index 1 always holds a Color. Index 0 is unboxed only when setFromColor is true, so
        // fromColor may be null only when that flag is false; unboxing a null into Color throws.
        var toColor = (Color)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromColor = (bool)action.Parameters[4];

        // The forced start is applied before fromColor is read, so the tween begins from the
        // forced value. Otherwise it starts from whatever color the renderer has now, including a
        // partial color left behind by a stopped action.
        if (setFromColor) {
            target.color = (Color)action.Parameters[0];
        }
        
        var fromColor = target.color;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                // This is linear: for example, progress 0.25 gives a color a quarter of the way
                // from the start color to toColor.
                target.color = Color.Lerp(fromColor, toColor, deltaTime);
            } else {
                // SmoothStep eases in and out: progress 0.25 maps to 0.15625 and progress 0.75
                // maps to 0.84375, so the change is slower at both ends than on the linear path.
                target.color = Color.Lerp(fromColor, toColor, Mathf.SmoothStep(0, 1, deltaTime));
            }
            
            // Each step waits for the next fixed update, so the value changes at the physics rate
            // rather than once per rendered frame.
            yield return new WaitForFixedUpdate();
        }

        // The object is disabled only when the tween completes normally; a stopped action never
        // reaches this line.
        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        // EndAction runs as its own coroutine, so stopping Routine later does not cancel the
        // pending post-delay or callback. Those are skipped through ForceStop instead.
        StartCoroutine(EndAction(action));

    }
    
    // | ##################################################
    // | ################## >>>[Transform]<<< #################
    // | ##################################################

    public void AddMoveTransform(Transform transform, Vector3? fromPosition, Vector3 toPosition, float speed, bool disableAfterAnimate, bool setFromPosition, 
        bool smooth = false, UnityAction<object> callback = null) {

        // This uses the same positional layout as the other from/to tweens. EffectType Position
        // makes it conflict with any other Position or PositionRotation action on the same
        // transform.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.MoveTransform,
            TargetName = transform.gameObject.name,
            EffectType = EffectType.Position,
            Target = transform,
            Parameters = new object[] {fromPosition, toPosition, speed, disableAfterAnimate, setFromPosition},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Moves the transform in world space from its current or forced position to toPosition.
    /// Vector3.Lerp clamps t, so the overshooting final step places the transform exactly on
    /// toPosition. fromPosition is captured once, so movement of the parent during the tween does
    /// not change the path.
    /// </summary>
    IEnumerator MoveTransform(EnumeratorAction action) {
        
        var target = (Transform)action.Target;
        var toPosition = (Vector3)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromPosition = (bool)action.Parameters[4];

        if (setFromPosition) {
            // When setFromPosition is true, fromPosition must be non-null, because a boxed null
            // Nullable cannot be unboxed into a Vector3.
            target.position = (Vector3)action.Parameters[0];
        }
        
        var fromPosition = target.position;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.position = Vector3.Lerp(fromPosition, toPosition, deltaTime);
            } else {
                target.position = Vector3.Lerp(fromPosition, toPosition, Mathf.SmoothStep(0, 1, deltaTime));
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    
    /// <summary>
    /// There are no from or to values and no duration. The move lasts as long as condition returns
    /// true, and speed is applied as a fixed offset on each fixed update, not per second.
    /// </summary>
    public void AddMoveTransformWhile(Transform transform, Func<bool> condition, Vector3 speed, bool disableAfterAnimate, UnityAction<object> callback = null) {
        
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.MoveTransformWhile,
            TargetName = transform.gameObject.name,
            EffectType = EffectType.Position,
            Target = transform,
            Parameters = new object[] {
                condition, speed, disableAfterAnimate
            },
            Smooth = false,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }
    
    /// <summary>
    /// condition is checked before every step, including the first, so a condition that is already
    /// false moves nothing and goes straight to EndAction. condition must not be null, since it is
    /// called directly.
    /// </summary>
    IEnumerator MoveTransformWhile(EnumeratorAction action) {
        
        var target = (Transform)action.Target;
        var condition = (Func<bool>)action.Parameters[0];
        var speed = (Vector3)action.Parameters[1];
        var disableAfterAnimate = (bool)action.Parameters[2];

        while (condition()) {
            // Translate with one Vector3 moves along the transform's own axes. For example, speed
            // (0, 0.1, 0) over 50 steps moves 5 units along local up, wherever that points.
            target.Translate(speed);
            yield return new WaitForFixedUpdate();
        }
        
        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine( EndAction(action) );
        
    }
    
        
    /// <summary>
    /// Mirrors AddMoveTransform, but its coroutine drives localPosition, so from and to values are
    /// relative to the parent.
    /// </summary>
    public void AddMoveTransformLocal(Transform transform, Vector3? fromPosition, Vector3 toPosition, float speed, bool disableAfterAnimate, bool setFromPosition, 
        bool smooth = false, UnityAction<object> callback = null) {

        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.MoveTransformLocal,
            TargetName = transform.gameObject.name,
            EffectType = EffectType.Position,
            Target = transform,
            Parameters = new object[] {fromPosition, toPosition, speed, disableAfterAnimate, setFromPosition},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Uses the same progress loop as MoveTransform but writes localPosition. If the parent moves
    /// during the tween, the object moves with it, because only the local offset is written.
    /// </summary>
    IEnumerator MoveTransformLocal(EnumeratorAction action) {
        
        var target = (Transform)action.Target;
        var toPosition = (Vector3)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromPosition = (bool)action.Parameters[4];

        if (setFromPosition) {
            target.localPosition = (Vector3)action.Parameters[0];
        }
        
        var fromPosition = target.localPosition;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.localPosition = Vector3.Lerp(fromPosition, toPosition, deltaTime);
            } else {
                target.localPosition = Vector3.Lerp(fromPosition, toPosition, Mathf.SmoothStep(0, 1, deltaTime));
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    public void AddMoveTransformLocalWhile(Transform transform, Func<bool> condition, Vector3 speed, bool disableAfterAnimate, UnityAction<object> callback = null) {
        
        // This builds MoveTransformLocalWhile, so it runs the coroutine that adds the offset in
        // parent space.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.MoveTransformLocalWhile,
            TargetName = transform.gameObject.name,
            EffectType = EffectType.Position,
            Target = transform,
            Parameters = new object[] {
                condition, speed, disableAfterAnimate
            },
            Smooth = false,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }
    
    /// <summary>
    /// A speed of (1, 0, 0) moves along the parent's x axis whatever the object's own rotation is;
    /// with no parent, that is world x.
    /// </summary>
    IEnumerator MoveTransformLocalWhile(EnumeratorAction action) {
        
        var target = (Transform)action.Target;
        var condition = (Func<bool>)action.Parameters[0];
        var speed = (Vector3)action.Parameters[1];
        var disableAfterAnimate = (bool)action.Parameters[2];

        while (condition()) {
            target.localPosition = target.localPosition + speed;
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine( EndAction(action) );
        
    }
    
    /// <summary>
    /// With shortestPath true, each Euler angle is interpolated separately and wraps around 360
    /// degrees. With false, the Euler values are lerped as plain numbers.
    /// </summary>
    public void AddRotateTransform(Transform transform, Vector3? fromEuler, Vector3 toEuler, float speed, bool disableAfterAnimate, bool setFromEuler, bool shortestPath = true,
        bool smooth = false, UnityAction<object> callback = null) {

        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.RotateTransform,
            TargetName = transform.gameObject.name,
            EffectType = EffectType.Rotation,
            Target = transform,
            Parameters = new object[] {fromEuler, toEuler, speed, disableAfterAnimate, setFromEuler, shortestPath},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Rotates through world eulerAngles. fromEuler is read back from the transform after the
    /// optional forced start, and Unity reports eulerAngles in the range 0 to 360, so a forced -90
    /// is read as 270. With shortestPath false, a tween from 270 to -90 then sweeps a full turn;
    /// LerpAngle treats the two values as the same angle and does not turn at all.
    /// </summary>
    IEnumerator RotateTransform(EnumeratorAction action) {
        
        var target = (Transform)action.Target;
        var toEuler = (Vector3)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromEuler = (bool)action.Parameters[4];
        var shortestPath = (bool)action.Parameters[5];

        if (setFromEuler) {
            target.eulerAngles = (Vector3)action.Parameters[0];
        }
        
        var fromEuler = target.eulerAngles;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                // Progress is passed straight through. Both branches of GetRotation clamp it, so
                // the last step ends exactly on toEuler.
                target.eulerAngles = GetRotation(shortestPath, fromEuler, toEuler, deltaTime);
            } else {
                var smoothStep = Mathf.SmoothStep(0, 1, deltaTime);
                target.eulerAngles = GetRotation(shortestPath, fromEuler, toEuler, smoothStep);
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    
    /// <summary>
    /// Here disableAfterAnimate defaults to false, whereas the move-while variants require it to be
    /// passed.
    /// </summary>
    public void AddRotateTransformWhile(Transform transform, Func<bool> condition, Vector3 speed, bool disableAfterAnimate = false, UnityAction<object> callback = null) {
        
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.RotateTransformWhile,
            TargetName = transform.gameObject.name,
            EffectType = EffectType.Rotation,
            Target = transform,
            Parameters = new object[] {
                condition, speed, disableAfterAnimate
            },
            Smooth = false,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }
    
    /// <summary>
    /// Transform.Rotate with one Vector3 applies Euler degrees about the local axes on every fixed
    /// update. For example, speed (0, 0, 2) turns 2 degrees per step, or 100 degrees over 50 steps.
    /// </summary>
    IEnumerator RotateTransformWhile(EnumeratorAction action) {
        
        var target = (Transform)action.Target;
        var condition = (Func<bool>)action.Parameters[0];
        var speed = (Vector3)action.Parameters[1];
        var disableAfterAnimate = (bool)action.Parameters[2];

        while (condition()) {
            target.Rotate(speed);
            yield return new WaitForFixedUpdate();
        }
        
        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine( EndAction(action) );
        
    }
    
    /// <summary>
    /// Scale actions conflict only with other Scale-type actions on the same Transform, so a move
    /// and a scale on the same object can run together.
    /// </summary>
    public void AddScaleTransform(Transform transform, Vector3? fromSize, Vector3 toSize, float speed, bool disableAfterAnimate, bool setFromSize,
        bool smooth = false, UnityAction<object> callback = null) {

        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.ScaleTransform,
            TargetName = transform.gameObject.name,
            EffectType = EffectType.Scale,
            Target = transform,
            Parameters = new object[] {fromSize, toSize, speed, disableAfterAnimate, setFromSize},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Lerps localScale, so the size stays relative to the parent's scale. A toSize of zero shrinks
    /// the object to nothing but leaves it active unless disableAfterAnimate is set.
    /// </summary>
    IEnumerator ScaleTransform(EnumeratorAction action) {
        
        var target = (Transform)action.Target;
        var toSize = (Vector3)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromSize = (bool)action.Parameters[4];

        if (setFromSize) {
            target.localScale = (Vector3)action.Parameters[0];
        }
        
        var fromSize = target.localScale;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.localScale = Vector3.Lerp(fromSize, toSize, deltaTime);
            } else {
                var smoothStep = Mathf.SmoothStep(0, 1, deltaTime);
                target.localScale = Vector3.Lerp(fromSize, toSize, smoothStep);
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    /// <summary>
    /// Parameters holds nine entries: positions at 0 and 2, rotations at 1 and 3, then speed and
    /// the flags at 4 to 8. The name PositionRotation contains both Position and Rotation, so the
    /// conflict check stops any running move or rotate on the same transform, and a later move or
    /// rotate stops this action.
    /// </summary>
    public void AddMoveRotateTransform(Transform transform, Vector3? fromPosition, Vector3? fromEuler, Vector3 toPosition, Vector3 toEuler, float speed, 
        bool disableAfterAnimate, bool setFromEuler, bool setFromPosition, bool shortestPath = true, bool smooth = false, UnityAction<object> callback = null) {

        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.MoveRotateTransform,
            TargetName = transform.gameObject.name,
            EffectType = EffectType.PositionRotation,
            Target = transform,
            Parameters = new object[] {
                fromPosition, fromEuler,toPosition, toEuler, speed, disableAfterAnimate, setFromEuler, setFromPosition, shortestPath
            },
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Drives world position and world rotation from one shared progress value, so both arrive at
    /// the same time. When smoothing is on, the same eased value is applied to both.
    /// </summary>
    IEnumerator MoveRotateTransform(EnumeratorAction action) {

        var target = (Transform)action.Target;
        var toPosition = (Vector3)action.Parameters[2];
        var toEuler = (Vector3)action.Parameters[3];
        var speed = (float)action.Parameters[4];
        var disableAfterAnimate = (bool)action.Parameters[5];
        var setFromEuler = (bool)action.Parameters[6];
        var setFromPosition = (bool)action.Parameters[7];
        var shortestPath = (bool)action.Parameters[8];

        // Each forced start has its own flag, so either the starting rotation or the starting
        // position can be kept as it is while the other is set.
        if (setFromEuler) {
            target.eulerAngles = (Vector3)action.Parameters[1];
        }
        
        if (setFromPosition) {
            target.position = (Vector3)action.Parameters[0];
        }
        
        var fromPosition = target.position;
        var fromEuler = target.eulerAngles;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.position = Vector3.Lerp(fromPosition, toPosition, deltaTime);
                target.eulerAngles = GetRotation(shortestPath, fromEuler, toEuler, deltaTime);
            } else {
                var smoothStep = Mathf.SmoothStep(0, 1, deltaTime);
                target.position = Vector3.Lerp(fromPosition, toPosition, smoothStep);
                target.eulerAngles = GetRotation(shortestPath, fromEuler, toEuler, smoothStep);
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }

        StartCoroutine(EndAction(action));

    }

    // | ##################################################
    // | #################### >>>[Image]<<< ###################
    // | ##################################################

    public void AddColorImage(Image image, Color? fromColor, Color toColor, float speed, bool disableAfterAnimate, bool setFromColor,
        bool smooth = false, UnityAction<object> callback = null) {

        // Image, Text and Graphic color tweens all use EffectType Color, so two of them on the
        // same component stop each other.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.ColorImage,
            TargetName = image.gameObject.name,
            EffectType = EffectType.Color,
            Target = image,
            Parameters = new object[] {fromColor, toColor, speed, disableAfterAnimate, setFromColor},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Uses the same progress loop as the sprite fade, written to Image.color. Both endpoints are
    /// clamped by Color.Lerp, so the final step equals toColor.
    /// </summary>
    IEnumerator ColorImage(EnumeratorAction action) {
        
        var target = (Image)action.Target;
        var toColor = (Color)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromColor = (bool)action.Parameters[4];

        if (setFromColor) {
            target.color = (Color)action.Parameters[0];
        }
        
        var fromColor = target.color;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.color = Color.Lerp(fromColor, toColor, deltaTime);
            } else {
                target.color = Color.Lerp(fromColor, toColor, Mathf.SmoothStep(0, 1, deltaTime));
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    /// <summary>
    /// Fill uses EffectType Content. Another Content action, or another fill on this same Image,
    /// stops it.
    /// </summary>
    public void AddFillImage(Image image, float? fromFill, float toFill, float speed, bool disableAfterAnimate, bool setFromFill,
        bool smooth = false, UnityAction<object> callback = null) {

        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.FillImage,
            TargetName = image.gameObject.name,
            EffectType = EffectType.Content,
            Target = image,
            Parameters = new object[] {fromFill, toFill, speed, disableAfterAnimate, setFromFill},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Lerps fillAmount from the current or forced value. Mathf.Lerp clamps t, so the final step
    /// writes exactly toFill.
    /// </summary>
    IEnumerator FillImage(EnumeratorAction action) {
        
        var target = (Image)action.Target;
        var toFill = (float)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromFill = (bool)action.Parameters[4];

        if (setFromFill) {
            target.fillAmount = (float)action.Parameters[0];
        }
        
        var fromFill = target.fillAmount;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.fillAmount = Mathf.Lerp(fromFill, toFill, deltaTime);
            } else {
                target.fillAmount = Mathf.Lerp(fromFill, toFill, Mathf.SmoothStep(0, 1, deltaTime));
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    // | ##################################################
    // | ################## >>>[RectTransform]<<< #################
    // | ##################################################

    public void AddMoveRectTransform(RectTransform rectTransform, Vector3? fromPosition, Vector3 toPosition, float speed, bool disableAfterAnimate, bool setFromPosition,
        bool smooth = false, UnityAction<object> callback = null) {

        // Uses the same positional layout as the Transform move, but its coroutine targets
        // anchoredPosition3D instead of world position.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.MoveRectTransform,
            TargetName = rectTransform.gameObject.name,
            EffectType = EffectType.Position,
            Target = rectTransform,
            Parameters = new object[] {fromPosition, toPosition, speed, disableAfterAnimate, setFromPosition},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Moves anchoredPosition3D, the pivot's offset from its anchors, so positions are given
    /// relative to the anchors rather than in world units.
    /// </summary>
    IEnumerator MoveRectTransform(EnumeratorAction action) {

        var target = (RectTransform)action.Target;
        var toPosition = (Vector3)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromPosition = (bool)action.Parameters[4];

        if (setFromPosition) {
            target.anchoredPosition3D = (Vector3)action.Parameters[0];
        }
        
        var fromPosition = target.anchoredPosition3D;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.anchoredPosition3D = Vector3.Lerp(fromPosition, toPosition, deltaTime);
            } else {
                target.anchoredPosition3D = Vector3.Lerp(fromPosition, toPosition, Mathf.SmoothStep(0, 1, deltaTime));
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    public void AddMoveRectTransformPosition(RectTransform rectTransform, Vector3? fromPosition, Vector3 toPosition, float speed, bool disableAfterAnimate, bool setFromPosition,
        bool smooth = false, UnityAction<object> callback = null) {

        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.MoveRectTransformPosition,
            TargetName = rectTransform.gameObject.name,
            EffectType = EffectType.Position,
            Target = rectTransform,
            Parameters = new object[] {fromPosition, toPosition, speed, disableAfterAnimate, setFromPosition},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Works like MoveRectTransform but on the world position inherited from Transform. Both use
    /// EffectType Position, so they stop each other on the same RectTransform.
    /// </summary>
    IEnumerator MoveRectTransformPosition(EnumeratorAction action) {

        var target = (RectTransform)action.Target;
        var toPosition = (Vector3)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromPosition = (bool)action.Parameters[4];

        if (setFromPosition) {
            target.position = (Vector3)action.Parameters[0];
        }
        
        var fromPosition = target.position;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.position = Vector3.Lerp(fromPosition, toPosition, deltaTime);
            } else {
                target.position = Vector3.Lerp(fromPosition, toPosition, Mathf.SmoothStep(0, 1, deltaTime));
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    
    /// <summary>
    /// TargetName comes from the component's name, which Unity takes from its GameObject, so it
    /// matches the names used by the other Add methods.
    /// </summary>
    public void AddRotateRectTransform(RectTransform rectTransform, Vector3? fromEuler, Vector3 toEuler, float speed, bool disableAfterAnimate, bool setFromEuler, bool shortestPath = true,
        bool smooth = false, UnityAction<object> callback = null) {

        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.RotateRectTransform,
            TargetName = rectTransform.name,
            EffectType = EffectType.Rotation,
            Target = rectTransform,
            Parameters = new object[] {fromEuler, toEuler, speed, disableAfterAnimate, setFromEuler, shortestPath},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Uses localEulerAngles, so the angles are relative to the parent, whereas RotateTransform
    /// writes world angles.
    /// </summary>
    IEnumerator RotateRectTransform(EnumeratorAction action) {
        
        var target = (RectTransform)action.Target;
        var toEuler = (Vector3)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromEuler = (bool)action.Parameters[4];
        var shortestPath = (bool)action.Parameters[5];

        if (setFromEuler) {
            target.localEulerAngles = (Vector3)action.Parameters[0];
        }
        
        var fromEuler = target.localEulerAngles;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.localEulerAngles = GetRotation(shortestPath, fromEuler, toEuler, deltaTime);
            } else {
                var smoothStep = Mathf.SmoothStep(0, 1, deltaTime);
                target.localEulerAngles = GetRotation(shortestPath, fromEuler, toEuler, smoothStep);
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    public void AddRotateRectTransformWhile(RectTransform rectTransform, Func<bool> condition, Vector3 speed, bool disableAfterAnimate = false, UnityAction<object> callback = null) {
        
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.RotateRectTransformWhile,
            TargetName = rectTransform.gameObject.name,
            EffectType = EffectType.Rotation,
            Target = rectTransform,
            Parameters = new object[] {
                condition, speed, disableAfterAnimate
            },
            Smooth = false,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }
    
    /// <summary>
    /// Adds speed to the local Euler angles on every step. Unity reports these angles in the range
    /// 0 to 360, so the sum is re-normalised on the next read: 359 plus 2 is written as 361 and
    /// read back as 1.
    /// </summary>
    IEnumerator RotateRectTransformWhile(EnumeratorAction action) {
        
        var target = (RectTransform)action.Target;
        var condition = (Func<bool>)action.Parameters[0];
        var speed = (Vector3)action.Parameters[1];
        var disableAfterAnimate = (bool)action.Parameters[2];

        while (condition()) {
            target.localEulerAngles = target.localEulerAngles + speed;
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));
        
    }
    
    /// <summary>
    /// The coroutine drives sizeDelta, the rect's size beyond its anchors. The z components of the
    /// Vector3 arguments are dropped when converted to Vector2.
    /// </summary>
    public void AddScaleRectTransform(RectTransform rectTransform, Vector3? fromScale, Vector3 toScale, float speed, bool disableAfterAnimate, bool setFromScale,
        bool smooth = false, UnityAction<object> callback = null) {

        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.ScaleRectTransform,
            TargetName = rectTransform.gameObject.name,
            EffectType = EffectType.Scale,
            Target = rectTransform,
            Parameters = new object[] {fromScale, toScale, speed, disableAfterAnimate, setFromScale},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    IEnumerator ScaleRectTransform(EnumeratorAction action) {
        
        var target = (RectTransform)action.Target;
        var toScale = (Vector3)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromScale = (bool)action.Parameters[4];

        if (setFromScale) {
            // Assigning a Vector3 to the Vector2 sizeDelta uses Unity's implicit conversion, which
            // keeps x and y; the same happens for each lerped value in the loop.
            target.sizeDelta = (Vector3)action.Parameters[0];
        }
        
        var fromScale = target.sizeDelta;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.sizeDelta = Vector3.Lerp(fromScale, toScale, deltaTime);
            } else {
                var smoothStep = Mathf.SmoothStep(0, 1, deltaTime);
                target.sizeDelta = Vector3.Lerp(fromScale, toScale, smoothStep);
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    // | ##################################################
    // | ################### >>>[Text]<<< #####################
    // | ##################################################

    public void AddColorText(Text text, Color? fromColor, Color toColor, float speed, bool disableAfterAnimate, bool setFromColor,
        bool smooth = false, UnityAction<object> callback = null) {

        // Text color uses EffectType Color, so a ColorGraphic on the same Text component stops
        // this action and the reverse.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.ColorText,
            TargetName = text.gameObject.name,
            EffectType = EffectType.Color,
            Target = text,
            Parameters = new object[] {fromColor, toColor, speed, disableAfterAnimate, setFromColor},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Fades Text.color with the shared progress loop. The whole GameObject is deactivated at the
    /// end only when the flag is set.
    /// </summary>
    IEnumerator ColorText(EnumeratorAction action) {
        
        var target = (Text)action.Target;
        var toColor = (Color)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromColor = (bool)action.Parameters[4];

        if (setFromColor) {
            target.color = (Color)action.Parameters[0];
        }
        
        var fromColor = target.color;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.color = Color.Lerp(fromColor, toColor, deltaTime);
            } else {
                target.color = Color.Lerp(fromColor, toColor, Mathf.SmoothStep(0, 1, deltaTime));
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    /// <summary>
    /// The endpoints are kept as decimal and lerped in decimal, while the progress value stays a
    /// float.
    /// </summary>
    public void AddCountText(Text text, decimal fromValue, decimal toValue, float speed, bool disableAfterAnimate,
        bool smooth = false, UnityAction<object> callback = null) {

        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.CountText,
            TargetName = text.gameObject.name,
            EffectType = EffectType.Content,
            Target = text,
            Parameters = new object[] {fromValue, toValue, speed, disableAfterAnimate},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Counts from fromValue to toValue in whole numbers. Each step lerps in decimal, with progress
    /// capped at 1 by DecimalLerp, and Convert.ToInt32 then rounds to the nearest integer with ties
    /// to even: from 0 to 5 at progress 0.5 gives 2.5, shown as 2. Values outside the int range
    /// make Convert.ToInt32 throw OverflowException.
    /// </summary>
    IEnumerator CountText(EnumeratorAction action) {
        
        var target = (Text)action.Target;
        var fromValue = (decimal)action.Parameters[0];
        var toValue = (decimal)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];

        target.text = fromValue.ToString();
        var deltaTime = 0f;
        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;
            int value;
            if (!action.Smooth) {
                value = Convert.ToInt32(DecimalLerp(fromValue, toValue, deltaTime));
                target.text = value.ToString();
            } else {
                value = Convert.ToInt32(DecimalLerp(fromValue, toValue, Mathf.SmoothStep(0, 1, deltaTime)));
                target.text = value.ToString();
            }
            yield return new WaitForFixedUpdate();
        }

        // After the loop, the exact target is written again with the same rounding, so the final
        // text does not depend on the last progress value.
        target.text = Convert.ToInt32(toValue).ToString();
        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));
    }
    
    /// <summary>
    /// Shares its layout with AddCountText; only the coroutine's rounding and formatting differ.
    /// </summary>
    public void AddCountTextDecimal(Text text, decimal fromValue, decimal toValue, float speed, bool disableAfterAnimate,
        bool smooth = false, UnityAction<object> callback = null) {

        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.CountTextDecimal,
            TargetName = text.gameObject.name,
            EffectType = EffectType.Content,
            Target = text,
            Parameters = new object[] {fromValue, toValue, speed, disableAfterAnimate},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }
    
    /// <summary>
    /// Each step rounds the lerped decimal to two places with ties to even and formats it with the
    /// invariant culture, so the separator is always a period. For example, 1.005 is shown as 1.00.
    /// </summary>
    IEnumerator CountTextDecimal(EnumeratorAction action) {
        
        var target = (Text)action.Target;
        var fromValue = (decimal)action.Parameters[0];
        var toValue = (decimal)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];

        target.text = fromValue.ToString();
        var deltaTime = 0f;
        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;
            decimal value;
            if (!action.Smooth) {
                value = Math.Round(DecimalLerp(fromValue, toValue, deltaTime), 2);
                target.text = value.ToString("0.00", CultureInfo.InvariantCulture);
            } else {
                value = Math.Round(DecimalLerp(fromValue, toValue, Mathf.SmoothStep(0, 1, deltaTime)), 2);
                target.text = value.ToString("0.00", CultureInfo.InvariantCulture);
            }
            yield return new WaitForFixedUpdate();
        }
        
        // The final text formats toValue directly, so the display ends on the exact target.
        target.text = toValue.ToString("0.00", CultureInfo.InvariantCulture);
        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));
    }

    /// <summary>
    /// No component is animated. cancelTarget only identifies the action, so StopEnumsOnObject, or
    /// a later Content action on the same object, can end it. step receives each value.
    /// </summary>
    public void AddCountInt(GameObject cancelTarget, int from, int to, float speed, UnityAction<object> step, UnityAction<object> callback = null) {
        
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.CountInt,
            TargetName = cancelTarget.name,
            EffectType = EffectType.Content,
            Target = cancelTarget,
            Parameters = new object[] {from, to, speed, step},
            Smooth = false,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));
        
    }

    /// <summary>
    /// Lerps in float and rounds each value with Convert.ToInt32 using ties to even: from 0 to 10
    /// at progress 0.25 gives 2.5, and step receives 2. With a large range, step may skip values;
    /// with a small one, it may receive the same value several times. The last loop pass already
    /// gives toInt because Mathf.Lerp clamps, so step sees toInt twice at the end. step must not be
    /// null.
    /// </summary>
    IEnumerator CountInt(EnumeratorAction action) {
        
        var fromInt = (int)action.Parameters[0];
        var toInt = (int)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var step = (UnityAction<object>)action.Parameters[3];

        var deltaTime = 0f;
        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;
            var value = Convert.ToInt32(Mathf.Lerp(fromInt, toInt, deltaTime));
            step(value);
            yield return new WaitForFixedUpdate();
        }
        
        step(toInt);
        StartCoroutine(EndAction(action));
    }
    
    
    public void AddCountFloat(GameObject cancelTarget, float from, float to, float speed, UnityAction<object> step, UnityAction<object> callback = null) {
        
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.CountFloat,
            TargetName = cancelTarget.name,
            EffectType = EffectType.Content,
            Target = cancelTarget,
            Parameters = new object[] {from, to, speed, step},
            Smooth = false,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));
        
    }

    /// <summary>
    /// Works like CountInt but passes the unrounded float. The final loop pass already equals
    /// toFloat, so the extra call after the loop delivers toFloat a second time.
    /// </summary>
    IEnumerator CountFloat(EnumeratorAction action) {
        
        var fromFloat = (float)action.Parameters[0];
        var toFloat = (float)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var step = (UnityAction<object>)action.Parameters[3];

        var deltaTime = 0f;
        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;
            var value = Mathf.Lerp(fromFloat, toFloat, deltaTime);
            step(value);
            yield return new WaitForFixedUpdate();
        }
        
        step(toFloat);
        StartCoroutine(EndAction(action));
    }
    
    // | ##################################################
    // | ################## >>>[Material]<<< ##################
    // | ##################################################

    public void AddColorMaterial(Material material, Color? fromColor, Color toColor, float speed, bool setFromColor,
        bool smooth = false, UnityAction<object> callback = null) {

        // Materials have no GameObject, so there is no disable flag. Parameters holds four
        // entries, with the set-from flag at index 3.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.ColorMaterial,
            TargetName = material.name,
            EffectType = EffectType.Color,
            Target = material,
            Parameters = new object[] {fromColor, toColor, speed, setFromColor},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Material.color reads and writes the material's main color. Changing a Material object
    /// affects every renderer that uses that same object.
    /// </summary>
    IEnumerator ColorMaterial(EnumeratorAction action) {
        
        var target = (Material)action.Target;
        var toColor = (Color)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var setFromColor = (bool)action.Parameters[3];

        if (setFromColor) {
            target.color = (Color)action.Parameters[0];
        }
        
        var fromColor = target.color;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.color = Color.Lerp(fromColor, toColor, deltaTime);
            } else {
                target.color = Color.Lerp(fromColor, toColor, Mathf.SmoothStep(0, 1, deltaTime));
            }
            
            yield return new WaitForFixedUpdate();
        }

        StartCoroutine(EndAction(action));

    }
    
    /// <summary>
    /// Offset tweens use EffectType Offset, so they stop each other on the same Material but do not
    /// stop its color tweens.
    /// </summary>
    public void AddOffsetMaterial(Material material, Vector2? fromOffset, Vector2 toOffset, float speed, bool setFromOffset,
        bool smooth = false, UnityAction<object> callback = null) {

        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.OffsetMaterial,
            TargetName = material.name,
            EffectType = EffectType.Offset,
            Target = material,
            Parameters = new object[] {fromOffset, toOffset, speed, setFromOffset},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Tweens the texture offset of the _MainTex property. The starting offset is read once, after
    /// the optional forced start.
    /// </summary>
    IEnumerator OffsetMaterial(EnumeratorAction action) {
        
        var target = (Material)action.Target;
        var toOffset = (Vector2)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var setFromOffset = (bool)action.Parameters[3];

        if (setFromOffset) {
            target.SetTextureOffset("_MainTex", (Vector2)action.Parameters[0]);
        }
        
        var fromOffset = target.GetTextureOffset("_MainTex");
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.SetTextureOffset("_MainTex", Vector2.Lerp(fromOffset, toOffset, deltaTime));
            } else {
                target.SetTextureOffset("_MainTex", Vector2.Lerp(fromOffset, toOffset, Mathf.SmoothStep(0, 1, deltaTime)));
            }
            
            yield return new WaitForFixedUpdate();
        }

        StartCoroutine(EndAction(action));

    }
    
    /// <summary>
    /// Keeps scrolling the offset by speed on each fixed update for as long as condition returns
    /// true.
    /// </summary>
    public void AddOffsetMaterialWhile(Material material, Func<bool> condition, Vector2 speed, UnityAction<object> callback = null) {
        
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.OffsetMaterialWhile,
            TargetName = material.name,
            EffectType = EffectType.Offset,
            Target = material,
            Parameters = new object[] {
                condition, speed
            },
            Smooth = false,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }
    
    /// <summary>
    /// Starts from the current offset and adds speed on each fixed update. When a component passes
    /// plus or minus 1000, it is moved back by 1000 to keep the float small: an x of 1000.3 becomes
    /// 0.3, and an x of -1000.2 becomes -0.2. The shift is a whole number of texture widths.
    /// </summary>
    IEnumerator OffsetMaterialWhile(EnumeratorAction action) {
        
        var target = (Material)action.Target;
        var condition = (Func<bool>)action.Parameters[0];
        var speed = (Vector2)action.Parameters[1];
        var toOffset = target.GetTextureOffset("_MainTex");

        const int maxOffset = 1000;
        
        while (condition()) {
            toOffset += speed;
            
            if (toOffset.x < -maxOffset) {
                toOffset.x += maxOffset;
            }
            
            if (toOffset.y < -maxOffset) {
                toOffset.y += maxOffset;
            }
            
            if (toOffset.x > maxOffset) {
                toOffset.x -= maxOffset;
            }
            
            if (toOffset.y > maxOffset) {
                toOffset.y -= maxOffset;
            }
            
            target.SetTextureOffset("_MainTex", toOffset);
            yield return new WaitForFixedUpdate();
        }
        
        StartCoroutine( EndAction(action) );
        
    }
    
    // | ##################################################
    // | ################## >>>[Graphic]<<< ###################
    // | ##################################################

    public void AddColorGraphic(Graphic graphic, Color? fromColor, Color toColor, float speed, bool disableAfterAnimate, bool setFromColor,
        bool smooth = false, UnityAction<object> callback = null) {

        // Graphic is the base class of Image and Text, so this method works on any UI graphic. It
        // still conflicts by EffectType with ColorImage or ColorText running on the same
        // component.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.ColorGraphic,
            TargetName = graphic.gameObject.name,
            EffectType = EffectType.Color,
            Target = graphic,
            Parameters = new object[] {fromColor, toColor, speed, disableAfterAnimate, setFromColor},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Uses the same progress loop as the other color tweens, written to Graphic.color.
    /// </summary>
    IEnumerator ColorGraphic(EnumeratorAction action) {
        
        var target = (Graphic)action.Target;
        var toColor = (Color)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromColor = (bool)action.Parameters[4];

        if (setFromColor) {
            target.color = (Color)action.Parameters[0];
        }
        
        var fromColor = target.color;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.color = Color.Lerp(fromColor, toColor, deltaTime);
            } else {
                target.color = Color.Lerp(fromColor, toColor, Mathf.SmoothStep(0, 1, deltaTime));
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    // | ##################################################
    // | ################## >>>[AudioSource]<<< ###############
    // | ##################################################

    public void AddVolumeAudioSource(AudioSource audioSource, float? fromVolume, float toVolume, float speed, bool disableAfterAnimate, bool setFromVolume,
        bool smooth = false, UnityAction<object> callback = null) {

        // Volume and Pitch have separate effect types, so a fade and a pitch bend can run on one
        // AudioSource at the same time.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.VolumeAudioSource,
            TargetName = audioSource.gameObject.name,
            EffectType = EffectType.Volume,
            Target = audioSource,
            Parameters = new object[] {fromVolume, toVolume, speed, disableAfterAnimate, setFromVolume},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Lerps AudioSource.volume. When the flag is set, the whole GameObject is deactivated at the
    /// end, which also stops its audio.
    /// </summary>
    IEnumerator VolumeAudioSource(EnumeratorAction action) {
        
        var target = (AudioSource)action.Target;
        var toVolume = (float)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromVolume = (bool)action.Parameters[4];

        if (setFromVolume) {
            target.volume = (float)action.Parameters[0];
        }
        
        var fromVolume = target.volume;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.volume = Mathf.Lerp(fromVolume, toVolume, deltaTime);
            } else {
                target.volume = Mathf.Lerp(fromVolume, toVolume, Mathf.SmoothStep(0, 1, deltaTime));
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    public void AddPitchAudioSource(AudioSource audioSource, float? fromPitch, float toPitch, float speed, bool disableAfterAnimate, bool setFromPitch,
        bool smooth = false, UnityAction<object> callback = null) {

        // Pitch actions conflict only with other Pitch actions on the same AudioSource.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.PitchAudioSource,
            TargetName = audioSource.gameObject.name,
            EffectType = EffectType.Pitch,
            Target = audioSource,
            Parameters = new object[] {fromPitch, toPitch, speed, disableAfterAnimate, setFromPitch},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Lerps AudioSource.pitch. The clamped final step writes exactly toPitch.
    /// </summary>
    IEnumerator PitchAudioSource(EnumeratorAction action) {
        
        var target = (AudioSource)action.Target;
        var toPitch = (float)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromPitch = (bool)action.Parameters[4];

        if (setFromPitch) {
            target.pitch = (float)action.Parameters[0];
        }
        
        var fromPitch = target.pitch;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.pitch = Mathf.Lerp(fromPitch, toPitch, deltaTime);
            } else {
                target.pitch = Mathf.Lerp(fromPitch, toPitch, Mathf.SmoothStep(0, 1, deltaTime));
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    // | ##################################################
    // | ################### >>>[Default]<<< ##################
    // | ##################################################

    public void AddDelayCallback(object cancelTarget, float delay, UnityAction<object> callback) {
        
        // cancelTarget may be any object, and its ToString supplies the name, so a null
        // cancelTarget throws here. Running Misc actions are never stopped by newly added actions,
        // only by the Stop methods.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.DelayCallback,
            TargetName = cancelTarget.ToString(),
            EffectType = EffectType.Misc,
            Target = cancelTarget,
            Parameters = new object[] {delay},
            Smooth = false,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        
        StartCoroutine(StartAction(action));
        
    }
    
    /// <summary>
    /// WaitForSeconds uses scaled time, so a time scale of zero holds the callback back.
    /// </summary>
    IEnumerator DelayCallback(EnumeratorAction action) {
        
        yield return new WaitForSeconds(((float)action.Parameters[0]));
        
        StartCoroutine(EndAction(action));
        
    }

    /// <summary>
    /// The objects are compared by reference against the Target of every action in Actions.
    /// </summary>
    public void AddAllDoneCallback(object cancelTarget, float checkDelay, UnityAction<object> callback, params object[] objects) {
        
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.AllDoneCallback,
            TargetName = cancelTarget.ToString(),
            EffectType = EffectType.Misc,
            Target = cancelTarget,
            Parameters = new object[] {checkDelay, objects},
            Smooth = false,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        
        StartCoroutine(StartAction(action));
        
    }
    
    /// <summary>
    /// Polls Actions every checkDelay seconds until no listed object is the target of any action.
    /// The loop continues while allDone is true; it becomes false on the first pass that finds
    /// nothing busy, and the loop still yields one more checkDelay before ending. So with nothing
    /// busy, or with an empty objects array, the callback comes after one checkDelay plus any
    /// post-delay.
    /// </summary>
    IEnumerator AllDoneCallback(EnumeratorAction action) {
        
        var allDone = true;
        var checkDelay = (float)action.Parameters[0];
        var objects = (object[])action.Parameters[1];
        
        while (allDone) {

            var busy = false;
            for (var i = 0; i < objects.Length; i++) {
                for (var j = 0; j < Actions.Count; j++) {
                    // cancelTarget must not appear in objects: this action's own entry in Actions
                    // would match it, and the wait would never end.
                    if (Actions[j].Target == objects[i]) {
                        busy = true;
                        break;
                    }
                }

                if (busy) {
                    break;
                }
            }

            if (!busy) {
                allDone = false;
            }
            
            yield return new WaitForSeconds(checkDelay);

        }

        StartCoroutine(EndAction(action));
    }
    
    // waits until an animator enters a specific animation and then leaves it
    public void AddAnimationDoneCallback(Animator animator, string animation, UnityAction<object> callback, int layer = 0) {
        
        // layer selects which animator layer's current state is checked.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.AnimationDoneCallback,
            TargetName = animator.gameObject.name,
            EffectType = EffectType.Misc,
            Target = animator,
            Parameters = new object[] {animation, layer},
            Smooth = false,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        
        StartCoroutine(StartAction(action));
        
    }
    
    /// <summary>
    /// Polls every 0.1 seconds of scaled time, first until the layer's current state matches name
    /// and then until it no longer does. If the state is entered and left between two checks, the
    /// entry is never seen, so the first loop keeps waiting for a later entry.
    /// </summary>
    IEnumerator AnimationDoneCallback(EnumeratorAction action) {
        
        const float checkDelay = 0.1f;
        var animator = (Animator)action.Target;
        var name = ((string)action.Parameters[0]);
        var layer = (int)action.Parameters[1];

        while (!animator.GetCurrentAnimatorStateInfo(layer).IsName(name)) {
            yield return new WaitForSeconds(checkDelay);
        }

        while (animator.GetCurrentAnimatorStateInfo(layer).IsName(name)) {
            yield return new WaitForSeconds(checkDelay);
        }
        
        StartCoroutine(EndAction(action));
        
    }

    // holding execution until the condition is met
    public void AddContditionalCallback(GameObject cancelTarget, Func<bool> condition, float checkDelay, UnityAction<object> callback, float timeOut = 0, UnityAction<object> timeOutCallback = null) {
        
        // Parameters carries the condition, poll interval, timeout and timeout callback. The main
        // callback goes through Callback like every other action.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.ConditionalCallback,
            TargetName = cancelTarget.name,
            EffectType = EffectType.Misc,
            Target = cancelTarget,
            Parameters = new object[] {condition, checkDelay, timeOut, timeOutCallback},
            Smooth = false,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        
        StartCoroutine(StartAction(action));
        
    }
    
    /// <summary>
    /// condition is checked first, so a condition that is already true finishes without waiting.
    /// The timer adds checkDelay on each pass rather than measuring elapsed time. With checkDelay
    /// 0.5 and timeOut 2, the timeout fires after the fifth wait, when the timer reaches 2.5,
    /// because 2.0 is not greater than 2. A timeout needs both a positive timeOut and a
    /// timeOutCallback; otherwise the loop waits for the condition indefinitely.
    /// </summary>
    IEnumerator ConditionalCallback(EnumeratorAction action) {
        
        var condition = (Func<bool>)action.Parameters[0];
        var checkDelay = (float)action.Parameters[1];
        var timeOut = (float)action.Parameters[2];
        var timeOutCallback = (UnityAction<object>)action.Parameters[3];
        var hasTimeOut = timeOut > 0 && timeOutCallback != null;
        var timer = 0f;

        while (!condition()) {
            yield return new WaitForSeconds(checkDelay);
            if (!hasTimeOut) {
                continue;
            }

            timer += checkDelay;
            if (!(timer > timeOut)) {
                continue;
            }
            
            // ForceStop makes EndAction skip the post-delay and the main callback, so only
            // timeOutCallback runs on a timeout, and it receives the cancel target.
            action.ForceStop = true;
            timeOutCallback(action.Target);
            break;
        }
        
        StartCoroutine(EndAction(action));
    }
    
    public void AddTimeSimulateCallback(GameObject cancelTarget, float simulateSpeed, UnityAction<object> callback) {
        
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.TimeSimulateCallback,
            TargetName = cancelTarget.name,
            EffectType = EffectType.Misc,
            Target = cancelTarget,
            Parameters = new object[] {simulateSpeed},
            Smooth = false,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        
        StartCoroutine(StartAction(action));
        
    }
    
    /// <summary>
    /// Waits 1 / simulateSpeed seconds of scaled time: a speed of 4 gives 0.25 s, and 0.5 gives 2
    /// s. A speed of zero divides to infinity in float, so the wait does not end.
    /// </summary>
    IEnumerator TimeSimulateCallback(EnumeratorAction action) {
        
        var simulateSpeed = (float)action.Parameters[0];

        yield return new WaitForSeconds(1 / simulateSpeed);

        StartCoroutine(EndAction(action));
    }

    /// <summary>
    /// The GameObject is destroyed only after every listed object has no running action other than
    /// DestroyWhenPossible ones.
    /// </summary>
    public void AddDestroyWhenPossible(GameObject destroyTarget, float checkDelay = 0.1f, UnityAction<object> callback = null, params object[] objects) {
        
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.DestroyWhenPossible,
            TargetName = destroyTarget.name,
            EffectType = EffectType.Misc,
            Target = destroyTarget,
            Parameters = new object[] {checkDelay, objects},
            Smooth = false,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        
        StartCoroutine(StartAction(action));
        
    }
    
    /// <summary>
    /// Checks the objects one at a time and waits on each until only DestroyWhenPossible actions
    /// target it. An object already checked may gain new actions while a later one is being
    /// awaited. Excluding its own type lets destroyTarget appear in objects without waiting on this
    /// action. With no objects, the target is destroyed on the first run.
    /// </summary>
    IEnumerator DestroyWhenPossible(EnumeratorAction action) {
        
        var checkDelay = (float)action.Parameters[0];
        var objects = (object[])action.Parameters[1];

        foreach (var ob in objects) {
            while (EnumsOnObjectExcluding(ob, ActionTypes.DestroyWhenPossible)) {
                yield return new WaitForSeconds(checkDelay);
            }
        }

        // Unity defers Destroy until after the current update loop, so the object still exists for
        // the rest of this frame.
        Destroy((GameObject)action.Target);
        StartCoroutine(EndAction(action));
    }
    
    public void AddCameraOrthographicSize(Camera camera, float? fromSize, float toSize, float speed, bool disableAfterAnimate, bool setFromSize, bool smooth = false, UnityAction<object> callback = null) {

        // EffectType Scale here conflicts only with other Scale actions on the same Camera, since
        // the target is the Camera component.
        var action = new EnumeratorAction {
            EnumeratorType = ActionTypes.CameraOrthographicSize,
            TargetName = camera.gameObject.name,
            EffectType = EffectType.Scale,
            Target = camera,
            Parameters = new object[] {fromSize, toSize, speed, disableAfterAnimate, setFromSize},
            Smooth = smooth,
            Callback = CreateEvent(callback),
            WaitBeforeExecute = WaitBeforeExecute,
            WaitAfterExecute = WaitAfterExecute
        };
        StartCoroutine(StartAction(action));

    }

    /// <summary>
    /// Lerps the camera's orthographicSize from its current or forced value. The value affects
    /// rendering only while the camera is orthographic.
    /// </summary>
    IEnumerator CameraOrthographicSize(EnumeratorAction action) {
        
        var target = (Camera)action.Target;
        var toSize = (float)action.Parameters[1];
        var speed = (float)action.Parameters[2];
        var disableAfterAnimate = (bool)action.Parameters[3];
        var setFromSize = (bool)action.Parameters[4];

        if (setFromSize) {
            target.orthographicSize = (float)action.Parameters[0];
        }
        
        var fromSize = target.orthographicSize;
        var deltaTime = 0f;

        while (deltaTime <= 1f) {
            deltaTime += Time.deltaTime * speed;

            if (!action.Smooth) {
                target.orthographicSize = Mathf.Lerp(fromSize, toSize, deltaTime);
            } else {
                target.orthographicSize = Mathf.Lerp(fromSize, toSize, Mathf.SmoothStep(0, 1, deltaTime));
            }
            
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            target.gameObject.SetActive(false);
        }
        
        StartCoroutine(EndAction(action));

    }
    
    // | ##################################################
    // | #################### >>>[Utility]<<< #################
    // | ##################################################

    decimal DecimalLerp(decimal a, decimal b, float t) {
        // Only the upper end is clamped, because progress in the callers only grows past 1: a t of
        // 1.3 becomes 1, so the result is exactly b. Converting float to decimal keeps about seven
        // significant digits of t.
        t = Math.Min(1, t);
        return a + (b - a) * (decimal)t;
    }

    /// <summary>
    /// With shortestPath, each axis goes through Mathf.LerpAngle, which takes the shorter way
    /// round: from 350 to 10, the midpoint is 360, a 20-degree turn. Without it, the numbers are
    /// lerped directly, the midpoint is 180, and the turn is 340 degrees. Both paths clamp
    /// deltaTime to the range 0 to 1.
    /// </summary>
    Vector3 GetRotation(bool shortestPath, Vector3 fromEuler, Vector3 toEuler, float deltaTime) {
        var rotateTarget = Vector3.zero;
        if (shortestPath) {
            var x = Mathf.LerpAngle(fromEuler.x, toEuler.x, deltaTime);
            var y = Mathf.LerpAngle(fromEuler.y, toEuler.y, deltaTime);
            var z = Mathf.LerpAngle(fromEuler.z, toEuler.z, deltaTime);
            rotateTarget = new Vector3(x, y, z);
        } else {
            rotateTarget = Vector3.Lerp(fromEuler, toEuler, deltaTime);
        }

        return rotateTarget;
    }

    /// <summary>
    /// Returns null for a null callback, which lets EndAction skip the invoke. Otherwise it wraps
    /// the single listener in a new TargetedEvent for each action.
    /// </summary>
    private static TargetedEvent CreateEvent(UnityAction<object> action) {
        
        if (action == null) {
            return null;
        }
        
        var newCallback = new TargetedEvent();
        newCallback.AddListener(action);
        return newCallback;
    }
    
    /// <summary>
    /// Holds the pre-delay waiting for the next Add call only; the WaitBeforeExecute property reads
    /// it and resets it.
    /// </summary>
    private float waitBeforeExecute = 0;
    /// <summary>
    /// Call this before the Add method it should apply to. If it is called twice, only the last
    /// value is kept, and whichever Add call comes next consumes it.
    /// </summary>
    public void AddWaitBeforeExecute(float waitBeforeExecute){
        this.waitBeforeExecute = waitBeforeExecute;
    }

    private float waitAfterExecute = 0;
    public void AddWaitAfterExecute(float waitAfterExecute){
        this.waitAfterExecute = waitAfterExecute;
    }

    /// <summary>
    /// Reading clears the value: each Add method reads it once while building its action, so a
    /// delay set by AddWaitBeforeExecute applies to exactly one action, and later actions start
    /// with zero.
    /// </summary>
    private float WaitBeforeExecute {
        get{
            var saved = waitBeforeExecute;
            waitBeforeExecute = 0;
            return saved;
        }
    }

    /// <summary>
    /// Follows the same read-and-clear rule for the post-delay that EndAction waits before firing
    /// the callback.
    /// </summary>
    private float WaitAfterExecute {
        get {
            var saved = waitAfterExecute;
            waitAfterExecute = 0;
            return saved;
        }
    }
    
    /// <summary>
    /// Returns true for actions still in their pre-delay or post-delay as well, since they stay in
    /// Actions until EndAction or a stop removes them. obj is typed object, so the match is by
    /// reference against the exact object given to the Add call, not against its GameObject.
    /// </summary>
    public bool EnumsOnObject(object obj) {
        for (var i = 0; i < Actions.Count; i++) {
            if (Actions[i].Target == obj) {
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// DestroyWhenPossible uses this so that its own pending action on the same object does not
    /// count as busy.
    /// </summary>
    public bool EnumsOnObjectExcluding(object obj, ActionTypes type) {
        for (var i = 0; i < Actions.Count; i++) {
            if (Actions[i].Target == obj && Actions[i].EnumeratorType != type) {
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// Each matching action is marked ForceStop before its coroutine is stopped. A StartAction
    /// still in its pre-delay then does not launch the effect, and an EndAction in its post-delay
    /// does not fire the callback. Values already applied stay as they are; for example, a
    /// half-finished fade keeps its current color.
    /// </summary>
    public void StopEnumsOnObject(object obj) {
        for (var i = 0; i < Actions.Count; i++) {
            if (Actions[i].Target == obj) {
                
                Actions[i].Busy = false;
                Actions[i].ForceStop = true;
                
                if (Actions[i].Routine != null) {
                    StopCoroutine(Actions[i].Routine);
                }
                
                Actions.Remove(Actions[i]);
                
                // Removing an entry shifts the later ones down by one, so the index steps back to
                // test the entry that moved into this slot.
                i--;
            }
        }
    }
    
    /// <summary>
    /// Does the same as StopEnumsOnObject for several targets in one pass over Actions.
    /// </summary>
    public void StopEnumsOnObjects(params object[] objs) {
        for (var i = 0; i < Actions.Count; i++) {
            foreach (var ob in objs) {
                if (Actions[i].Target == ob) {
                
                    Actions[i].Busy = false;
                    Actions[i].ForceStop = true;
                
                    if (Actions[i].Routine != null) {
                        StopCoroutine(Actions[i].Routine);
                    }
                
                    Actions.Remove(Actions[i]);
                
                    i--;
                    // After a removal, break leaves the inner loop, so the shifted entry at this
                    // index is tested against all the targets again.
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Stops running actions on the same target that would write the same property: those with the
    /// same EnumeratorType or the same EffectType, or whose effect names contain one another, as
    /// Position and PositionRotation do. Running Misc actions are never stopped here. For example,
    /// a new Rotation on a transform running PositionRotation stops that move, because
    /// PositionRotation contains Rotation.
    /// </summary>
    private void StopAllConflicting(EnumeratorAction newAction) {
        for (var i = 0; i < Actions.Count; i++) {
            if (Actions[i].Target == newAction.Target && Actions[i].EffectType != EffectType.Misc &&
                (Actions[i].EnumeratorType == newAction.EnumeratorType || 
                 Actions[i].EffectType == newAction.EffectType ||
                 Actions[i].EffectType.ToString().Contains(newAction.EffectType.ToString()) ||
                 newAction.EffectType.ToString().Contains(Actions[i].EffectType.ToString()))) {
                
                Actions[i].Busy = false;
                Actions[i].ForceStop = true;
                
                if (Actions[i].Routine != null) {
                    StopCoroutine(Actions[i].Routine);
                }
                
                Actions.Remove(Actions[i]);
                
                i--;
            }
        }
    }

    /// <summary>
    /// Conflicts are stopped before the new action is added, so the new action is never treated as
    /// its own conflict. From this point the action is listed and Busy, during the pre-delay as
    /// well. The effect coroutine is then started by name through Unity's string lookup, with the
    /// action as its only argument. So each EnumeratorType name must equal an IEnumerator method
    /// name that takes one EnumeratorAction.
    /// </summary>
    IEnumerator StartAction(EnumeratorAction action) {
        StopAllConflicting(action);
        
        action.Busy = true;
        Actions.Add(action);
        
        // This always yields, even with a zero delay, so the effect coroutine starts only after
        // the Add call has returned.
        yield return new WaitForSeconds(action.WaitBeforeExecute);
        
        // A stop during the pre-delay sets ForceStop and has already removed the action. This
        // branch then clears it again instead of starting the effect.
        if (action.Target != null && !action.ForceStop) {
            action.Routine = StartCoroutine(action.EnumeratorType.ToString(), action);
        } else {
            action.Busy = false;
            Actions.Remove(action);
        }
        
    }

    /// <summary>
    /// The post-delay and the callback are skipped when ForceStop is set, as after a timeout or
    /// after a stop that lands during the post-delay. Busy is cleared and the entry is removed in
    /// either case. The callback receives the action's Target, for example the Transform for a move
    /// or the cancel target for a delay.
    /// </summary>
    IEnumerator EndAction(EnumeratorAction action) {
        if (!action.ForceStop) {
            yield return new WaitForSeconds(action.WaitAfterExecute);
        }
        
        action.Busy = false;
        
        if (action.Callback != null && !action.ForceStop) {
            action.Callback.Invoke(action.Target);
        }
        
        // Removal is by reference, so if a Stop method has already dropped the action, this call
        // finds nothing and returns false.
        Actions.Remove(action);
    }
}
