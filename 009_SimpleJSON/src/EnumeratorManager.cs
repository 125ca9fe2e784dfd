/*
 * Runs timed animations on sprites, transforms, UI images, UI text and materials through a single
 * scene-wide instance. Each public Add method packs its arguments into an EnumeratorAction and
 * starts StartAction. StartAction waits out the action's start delay, stops any running action on
 * the same target whose effect overlaps, records the new action in Actions and then starts the
 * matching private coroutine by name. Each of those coroutines interpolates from the target's
 * current value toward the goal. It then hands off to EndAction, which waits the after delay,
 * clears Busy, runs the callback and drops the action from the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Because StartAction starts the animation with StartCoroutine and a string, every ActionTypes
/// member used here must have the same name as one of the private coroutine methods below, each
/// taking one EnumeratorAction.
/// </summary>
public class EnumeratorManager : MonoBehaviour {

    /// <summary>
    /// These delays are single-use: the WaitBeforeExecute and WaitAfterExecute getters hand the
    /// stored value to the next action built and then reset it to zero.
    /// </summary>
    private float waitBeforeExecute = 0;
    private float waitAfterExecute = 0;

    /// <summary>
    /// Holds actions from the moment their start delay ends until EndAction or a stop removes them.
    /// All the lookup and stop loops index into this list, so it must be assigned before any action
    /// starts.
    /// </summary>
    public List<EnumeratorAction> Actions;
    /// <summary>
    /// Set by the first instance to run Awake. Callers reach the manager through this field.
    /// </summary>
    public static EnumeratorManager instance = null;

    /// <summary>
    /// A second manager that reaches Awake destroys its whole GameObject, not just this component,
    /// so any other components on that object are lost too.
    /// </summary>
    void Awake() {
        if (instance == null) {
            instance = this;
        }

        // If instance already exists in hierarchy and its not this, delete this
        else if (instance != this) {
            Destroy(this.gameObject);
        }
    }

    #region Renderer

    // SPRITE RENDERER

    public void AddColorSpriteRenderer(SpriteRenderer renderer, Color? fromColor, Color toColor, float speed, bool disableAfterAnimate, bool setFromColor, bool smooth = false, TargetedEvent callback = null) {
        // Parameters is indexed by position in ColorSpriteRenderer, so this order (from, to,
        // speed, disable, setFrom) must match it. Reading the two Wait properties here uses up any
        // pending delays.
        EnumeratorAction action = new EnumeratorAction() { EnumeratorType = ActionTypes.ColorSpriteRenderer, TargetName = renderer.gameObject.name, EffectType = EffectType.Color, Target = renderer, Parameters = new object[] { fromColor, toColor, speed, disableAfterAnimate, setFromColor }, Smooth = smooth, Callback = callback, WaitBeforeExecute = WaitBeforeExecute, WaitAfterExecute = WaitAfterExecute };
        // Nothing is animated or listed yet; StartAction first waits out the action's start delay.
        StartCoroutine(StartAction(action));
    }

    /// <summary>
    /// The animation step starts the SpriteRenderer coroutine through its name, so this method's
    /// name is part of the contract with ActionTypes.ColorSpriteRenderer.
    /// </summary>
    private IEnumerator ColorSpriteRenderer(EnumeratorAction action) {
        SpriteRenderer renderer = (SpriteRenderer)action.Target;
        Color toColor = (Color)action.Parameters[1];
        float speed = (float)action.Parameters[2];
        bool disableAfterAnimate = (bool)action.Parameters[3];
        bool setFromColor = (bool)action.Parameters[4];

        if (setFromColor) {
            // A null fromColor is boxed as null, and unboxing null to Color throws, so
            // setFromColor may only be true when a start color was passed.
            renderer.color = (Color)action.Parameters[0];
        }

        // The start point is read back from the renderer after the optional set. With setFromColor
        // false, the fade therefore begins from whatever color the renderer has right now.
        Color fromColor = renderer.color;
        float delta = 0;
        // Delta grows by deltaTime times speed, so a speed of 2 runs for about half a second of
        // accumulated time. The last pass usually overshoots 1, but Lerp clamps t, so the final
        // value is exactly toColor. A speed of zero or below keeps delta from ever passing 1, and
        // then EndAction is not reached.
        while (delta <= 1) {
            delta += Time.deltaTime * speed;

            if (!action.Smooth) {
                renderer.color = Color.Lerp(fromColor, toColor, delta);
            } else {
                // SmoothStep eases in and out: at delta 0.25 the weight is 3·0.0625 − 2·0.015625 =
                // 0.15625 instead of 0.25, and at 0.5 it is 0.5.
                renderer.color = Color.Lerp(fromColor, toColor, Mathf.SmoothStep(0.0f, 1.0f, delta));
            }

            // Each step waits for the next fixed update before writing the next value.
            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            // The object is deactivated before EndAction runs, so the callback receives a target
            // whose GameObject is already inactive.
            renderer.gameObject.SetActive(false);
        }

        // EndAction is started as its own coroutine, so its after delay and callback run
        // independently of this finished routine.
        StartCoroutine(EndAction(action));
    }

    #endregion

    #region Transform

    public void AddMoveTransform(Transform transform, Vector3? fromPosition, Vector3 toPosition, float speed, bool disableAfterAnimate, bool setFromPosition, bool smooth = false, TargetedEvent callback = null) {
        // EffectType.Position is what StopAllConflicting compares against, so a later move or
        // move-and-rotate on this transform stops this one.
        EnumeratorAction action = new EnumeratorAction() { EnumeratorType = ActionTypes.MoveTransform, TargetName = transform.gameObject.name, EffectType = EffectType.Position, Target = transform, Parameters = new object[] { fromPosition, toPosition, speed, disableAfterAnimate, setFromPosition }, Smooth = smooth, Callback = callback, WaitBeforeExecute = WaitBeforeExecute, WaitAfterExecute = WaitAfterExecute };
        StartCoroutine(StartAction(action));
    }

    /// <summary>
    /// Animates world-space position. MoveTransformLocal below follows the same steps on
    /// localPosition, which is relative to the parent.
    /// </summary>
    private IEnumerator MoveTransform(EnumeratorAction action) {
        Transform transform = (Transform)action.Target;
        Vector3 toPosition = (Vector3)action.Parameters[1];
        float speed = (float)action.Parameters[2];
        bool disableAfterAnimate = (bool)action.Parameters[3];
        bool setFromPosition = (bool)action.Parameters[4];

        if (setFromPosition) {
            transform.position = (Vector3)action.Parameters[0];
        }

        Vector3 fromPosition = transform.position;

        float delta = 0;
        while (delta <= 1) {
            delta += Time.deltaTime * speed;

            if (!action.Smooth) {
                transform.position = Vector3.Lerp(fromPosition, toPosition, delta);
            } else {
                transform.position = Vector3.Lerp(fromPosition, toPosition, Mathf.SmoothStep(0.0f, 1.0f, delta));
            }

            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            transform.gameObject.SetActive(false);
        }

        StartCoroutine(EndAction(action));
    }

    public void AddMoveTransformLocal(Transform transform, Vector3? fromPosition, Vector3 toPosition, float speed, bool disableAfterAnimate, bool setFromPosition, bool smooth = false, TargetedEvent callback = null) {
        EnumeratorAction action = new EnumeratorAction() { EnumeratorType = ActionTypes.MoveTransformLocal, TargetName = transform.gameObject.name, EffectType = EffectType.Position, Target = transform, Parameters = new object[] { fromPosition, toPosition, speed, disableAfterAnimate, setFromPosition }, Smooth = smooth, Callback = callback, WaitBeforeExecute = WaitBeforeExecute, WaitAfterExecute = WaitAfterExecute };
        StartCoroutine(StartAction(action));
    }

    private IEnumerator MoveTransformLocal(EnumeratorAction action) {
        Transform transform = (Transform)action.Target;
        Vector3 toPosition = (Vector3)action.Parameters[1];
        float speed = (float)action.Parameters[2];
        bool disableAfterAnimate = (bool)action.Parameters[3];
        bool setFromPosition = (bool)action.Parameters[4];

        if (setFromPosition) {
            transform.localPosition = (Vector3)action.Parameters[0];
        }

        // The start value is read in parent space, so toPosition must be given in parent space as
        // well.
        Vector3 fromPosition = transform.localPosition;

        float delta = 0;
        while (delta <= 1) {
            delta += Time.deltaTime * speed;

            if (!action.Smooth) {
                transform.localPosition = Vector3.Lerp(fromPosition, toPosition, delta);
            } else {
                transform.localPosition = Vector3.Lerp(fromPosition, toPosition, Mathf.SmoothStep(0.0f, 1.0f, delta));
            }

            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            transform.gameObject.SetActive(false);
        }

        StartCoroutine(EndAction(action));
    }

    public void AddRotateTransform(Transform transform, Vector3? fromEuler, Vector3 toEuler, float speed, bool disableAfterAnimate, bool setFromEuler, bool smooth = false, TargetedEvent callback = null) {
        EnumeratorAction action = new EnumeratorAction() { EnumeratorType = ActionTypes.RotateTransform, TargetName = transform.gameObject.name, EffectType = EffectType.Rotation, Target = transform, Parameters = new object[] { fromEuler, toEuler, speed, disableAfterAnimate, setFromEuler }, Smooth = smooth, Callback = callback, WaitBeforeExecute = WaitBeforeExecute, WaitAfterExecute = WaitAfterExecute };
        StartCoroutine(StartAction(action));
    }

    /// <summary>
    /// Interpolates each Euler axis on its own. The Transform still stores a quaternion underneath.
    /// </summary>
    private IEnumerator RotateTransform(EnumeratorAction action) {
        Transform transform = (Transform)action.Target;
        Vector3 toRotation = (Vector3)action.Parameters[1];
        float speed = (float)action.Parameters[2];
        bool disableAfterAnimate = (bool)action.Parameters[3];
        bool setFromEuler = (bool)action.Parameters[4];

        if (setFromEuler) {
            transform.eulerAngles = (Vector3)action.Parameters[0];
        }

        // Euler angles read back from a Transform come out in 0 to 360 degrees, whatever values
        // were written.
        Vector3 fromRotation = transform.eulerAngles;

        float delta = 0;
        while (delta <= 1) {
            delta += Time.deltaTime * speed;

            if (!action.Smooth) {
                // LerpAngle takes the shorter way round on each axis. For example, from 10 to 270
                // it moves −100 degrees through 0 rather than +260.
                float x = Mathf.LerpAngle(fromRotation.x, toRotation.x, delta);
                float y = Mathf.LerpAngle(fromRotation.y, toRotation.y, delta);
                float z = Mathf.LerpAngle(fromRotation.z, toRotation.z, delta);

                Vector3 vect = new Vector3(x, y, z);
                transform.eulerAngles = vect;
            } else {
                // The eased weight is computed once per step and then shared by all three axes.
                float smoothStep = Mathf.SmoothStep(0.0f, 1.0f, delta);
                float x = Mathf.LerpAngle(fromRotation.x, toRotation.x, smoothStep);
                float y = Mathf.LerpAngle(fromRotation.y, toRotation.y, smoothStep);
                float z = Mathf.LerpAngle(fromRotation.z, toRotation.z, smoothStep);

                Vector3 vect = new Vector3(x, y, z);
                transform.eulerAngles = vect;
            }

            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            transform.gameObject.SetActive(false);
        }

        StartCoroutine(EndAction(action));
    }

    public void AddMoveRotateTransform(Transform transform, Vector3? fromPosition, Vector3? fromEuler, Vector3 toPosition, Vector3 toEuler, float speed, bool disableAfterAnimate, bool setFromEuler, bool setFromPosition, bool smooth = false, TargetedEvent callback = null) {
        // This layout differs from the single-effect actions: positions and angles come first,
        // then speed at index 4 and the two set flags at 6 and 7. MoveRotateTransform reads by
        // those indices.
        EnumeratorAction action = new EnumeratorAction() { EnumeratorType = ActionTypes.MoveRotateTransform, TargetName = transform.gameObject.name, EffectType = EffectType.PositionRotation, Target = transform, Parameters = new object[] { fromPosition, fromEuler, toPosition, toEuler, speed, disableAfterAnimate, setFromEuler, setFromPosition }, Smooth = smooth, Callback = callback, WaitBeforeExecute = WaitBeforeExecute, WaitAfterExecute = WaitAfterExecute };
        StartCoroutine(StartAction(action));
    }

    private IEnumerator MoveRotateTransform(EnumeratorAction action) {
        Transform transform = (Transform)action.Target;
        Vector3 toPosition = (Vector3)action.Parameters[2];
        Vector3 toEuler = (Vector3)action.Parameters[3];
        float speed = (float)action.Parameters[4];
        bool disableAfterAnimate = (bool)action.Parameters[5];
        bool setFromEuler = (bool)action.Parameters[6];
        bool setFromPosition = (bool)action.Parameters[7];

        // The rotation is applied before the position. Both start values are then read back from
        // the transform.
        if (setFromEuler) {
            transform.eulerAngles = (Vector3)action.Parameters[1];
        }

        if (setFromPosition) {
            transform.position = (Vector3)action.Parameters[0];
        }

        Vector3 fromPosition = transform.position;
        Vector3 fromEuler = transform.eulerAngles;

        float delta = 0;
        while (delta <= 1) {
            delta += Time.deltaTime * speed;

            if (!action.Smooth) {
                transform.position = Vector3.Lerp(fromPosition, toPosition, delta);
                // Each Euler angle is interpolated with LerpAngle here, as in RotateTransform.
                // Going from 350 to 10 passes through 0 and takes the short 20 degree path.
                transform.eulerAngles = new Vector3(Mathf.LerpAngle(fromEuler.x, toEuler.x, delta), Mathf.LerpAngle(fromEuler.y, toEuler.y, delta), Mathf.LerpAngle(fromEuler.z, toEuler.z, delta));
            } else {
                transform.position = Vector3.Lerp(fromPosition, toPosition, Mathf.SmoothStep(0.0f, 1.0f, delta));
                // Position and rotation use the same eased weight, so they arrive together.
                transform.eulerAngles = new Vector3(Mathf.LerpAngle(fromEuler.x, toEuler.x, Mathf.SmoothStep(0.0f, 1.0f, delta)), Mathf.LerpAngle(fromEuler.y, toEuler.y, Mathf.SmoothStep(0.0f, 1.0f, delta)), Mathf.LerpAngle(fromEuler.z, toEuler.z, Mathf.SmoothStep(0.0f, 1.0f, delta)));
            }

            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            transform.gameObject.SetActive(false);
        }

        StartCoroutine(EndAction(action));
    }

    #endregion

    #region Graphic

    public void AddColorImage(Image image, Color? fromColor, Color toColor, float speed, bool disableAfterAnimate, bool setFromColor, bool smooth = false, TargetedEvent callback = null) {
        // EffectType.Color is shared with the other color actions, so a new color action on the
        // same Image stops a running one.
        EnumeratorAction action = new EnumeratorAction() { EnumeratorType = ActionTypes.ColorImage, TargetName = transform.gameObject.name, EffectType = EffectType.Color, Target = image, Parameters = new object[] { fromColor, toColor, speed, disableAfterAnimate, setFromColor }, Smooth = smooth, Callback = callback, WaitBeforeExecute = WaitBeforeExecute, WaitAfterExecute = WaitAfterExecute };
        StartCoroutine(StartAction(action));
    }

    private IEnumerator ColorImage(EnumeratorAction action) {
        Image image = (Image)action.Target;
        Color toColor = (Color)action.Parameters[1];
        float speed = (float)action.Parameters[2];
        bool disableAfterAnimate = (bool)action.Parameters[3];
        bool setFromColor = (bool)action.Parameters[4];

        if (setFromColor) {
            image.color = (Color)action.Parameters[0];
        }

        Color fromColor = image.color;
        float delta = 0;
        while (delta <= 1) {
            delta += Time.deltaTime * speed;

            if (!action.Smooth) {
                image.color = Color.Lerp(fromColor, toColor, delta);
            } else {
                image.color = Color.Lerp(fromColor, toColor, Mathf.SmoothStep(0.0f, 1.0f, delta));
            }

            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            image.gameObject.SetActive(false);
        }

        StartCoroutine(EndAction(action));
    }

    public void AddMoveImage(Image image, Vector3? fromPosition, Vector3 toPosition, float speed, bool disableAfterAnimate, bool setFromPosition, bool smooth = false, TargetedEvent callback = null) {
        EnumeratorAction action = new EnumeratorAction() { EnumeratorType = ActionTypes.MoveImage, TargetName = transform.gameObject.name, EffectType = EffectType.Position, Target = image, Parameters = new object[] { fromPosition, toPosition, speed, disableAfterAnimate, setFromPosition }, Smooth = smooth, Callback = callback, WaitBeforeExecute = WaitBeforeExecute, WaitAfterExecute = WaitAfterExecute };
        StartCoroutine(StartAction(action));
    }

    private IEnumerator MoveImage(EnumeratorAction action) {
        Image image = (Image)action.Target;
        Vector3 toPosition = (Vector3)action.Parameters[1];
        float speed = (float)action.Parameters[2];
        bool disableAfterAnimate = (bool)action.Parameters[3];
        bool setFromPosition = (bool)action.Parameters[4];

        if (setFromPosition) {
            // Works in anchoredPosition3D, the offset from the RectTransform's anchors, not in
            // world position.
            image.rectTransform.anchoredPosition3D = (Vector3)action.Parameters[0];
        }

        Vector3 fromPosition = image.rectTransform.anchoredPosition3D;

        float delta = 0;
        while (delta <= 1) {
            delta += Time.deltaTime * speed;

            if (!action.Smooth) {
                image.rectTransform.anchoredPosition3D = Vector3.Lerp(fromPosition, toPosition, delta);
            } else {
                image.rectTransform.anchoredPosition3D = Vector3.Lerp(fromPosition, toPosition, Mathf.SmoothStep(0.0f, 1.0f, delta));
            }

            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            image.gameObject.SetActive(false);
        }

        StartCoroutine(EndAction(action));
    }

    public void AddScaleImage(Image image, Vector3? fromScale, Vector3 toScale, float speed, bool disableAfterAnimate, bool setFromScale, bool smooth = false, TargetedEvent callback = null) {
        EnumeratorAction action = new EnumeratorAction() { EnumeratorType = ActionTypes.ScaleImage, TargetName = transform.gameObject.name, EffectType = EffectType.Scale, Target = image, Parameters = new object[] { fromScale, toScale, speed, disableAfterAnimate, setFromScale }, Smooth = smooth, Callback = callback, WaitBeforeExecute = WaitBeforeExecute, WaitAfterExecute = WaitAfterExecute };
        StartCoroutine(StartAction(action));
    }

    private IEnumerator ScaleImage(EnumeratorAction action) {
        Image image = (Image)action.Target;
        Vector3 toScale = (Vector3)action.Parameters[1];
        float speed = (float)action.Parameters[2];
        bool disableAfterAnimate = (bool)action.Parameters[3];
        bool setFromScale = (bool)action.Parameters[4];

        if (setFromScale) {
            // The values go to sizeDelta, which is a Vector2. Each assignment drops z, and
            // fromScale reads back with z equal to 0, so only the width and height change.
            image.rectTransform.sizeDelta = (Vector3)action.Parameters[0];
        }

        Vector3 fromScale = image.rectTransform.sizeDelta;

        float delta = 0;
        while (delta <= 1) {
            delta += Time.deltaTime * speed;

            if (!action.Smooth) {
                image.rectTransform.sizeDelta = Vector3.Lerp(fromScale, toScale, delta);
            } else {
                image.rectTransform.sizeDelta = Vector3.Lerp(fromScale, toScale, Mathf.SmoothStep(0.0f, 1.0f, delta));
            }

            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            image.gameObject.SetActive(false);
        }

        StartCoroutine(EndAction(action));
    }

    public void AddColorText(Text text, Color? fromColor, Color toColor, float speed, bool disableAfterAnimate, bool setFromColor, bool smooth = false, TargetedEvent callback = null) {
        EnumeratorAction action = new EnumeratorAction() { EnumeratorType = ActionTypes.ColorText, TargetName = transform.gameObject.name, EffectType = EffectType.Color, Target = text, Parameters = new object[] { fromColor, toColor, speed, disableAfterAnimate, setFromColor }, Smooth = smooth, Callback = callback, WaitBeforeExecute = WaitBeforeExecute, WaitAfterExecute = WaitAfterExecute };
        StartCoroutine(StartAction(action));
    }

    private IEnumerator ColorText(EnumeratorAction action) {
        Text text = (Text)action.Target;
        Color toColor = (Color)action.Parameters[1];
        float speed = (float)action.Parameters[2];
        bool disableAfterAnimate = (bool)action.Parameters[3];
        bool setFromColor = (bool)action.Parameters[4];

        if (setFromColor) {
            text.color = (Color)action.Parameters[0];
        }

        Color fromColor = text.color;
        float delta = 0;
        while (delta <= 1) {
            delta += Time.deltaTime * speed;

            if (!action.Smooth) {
                text.color = Color.Lerp(fromColor, toColor, delta);
            } else {
                text.color = Color.Lerp(fromColor, toColor, Mathf.SmoothStep(0.0f, 1.0f, delta));
            }

            yield return new WaitForFixedUpdate();
        }

        if (disableAfterAnimate) {
            text.gameObject.SetActive(false);
        }

        StartCoroutine(EndAction(action));
    }

    #endregion

    #region Material

    /// <summary>
    /// There is no disableAfterAnimate here, so the Parameters layout is shorter than in the other
    /// color actions.
    /// </summary>
    public void AddColorMaterial(Material material, Color? fromColor, Color toColor, float speed, bool setFromColor, bool smooth = false, TargetedEvent callback = null) {
        EnumeratorAction action = new EnumeratorAction() { EnumeratorType = ActionTypes.ColorMaterial, TargetName = transform.gameObject.name, EffectType = EffectType.Color, Target = material, Parameters = new object[] { fromColor, toColor, speed, setFromColor }, Smooth = smooth, Callback = callback, WaitBeforeExecute = WaitBeforeExecute, WaitAfterExecute = WaitAfterExecute };
        StartCoroutine(StartAction(action));
    }

    private IEnumerator ColorMaterial(EnumeratorAction action) {
        Material material = (Material)action.Target;
        Color toColor = (Color)action.Parameters[1];
        float speed = (float)action.Parameters[2];
        // The flag sits at index 3 here, not 4, which matches the four-element array built in
        // AddColorMaterial.
        bool setFromColor = (bool)action.Parameters[3];

        if (setFromColor) {
            material.color = (Color)action.Parameters[0];
        }

        Color fromColor = material.color;
        float delta = 0;
        while (delta <= 1) {
            delta += Time.deltaTime * speed;

            if (!action.Smooth) {
                material.color = Color.Lerp(fromColor, toColor, delta);
            } else {
                material.color = Color.Lerp(fromColor, toColor, Mathf.SmoothStep(0.0f, 1.0f, delta));
            }

            yield return new WaitForFixedUpdate();
        }

        StartCoroutine(EndAction(action));
    }

    #endregion

    /// <summary>
    /// The value only affects the next Add call, because building that action reads the property,
    /// which resets the stored value to zero.
    /// </summary>
    public void AddWaitBeforeExecute(float waitBeforeExecute) {
        this.waitBeforeExecute = waitBeforeExecute;
    }

    public void AddWaitAfterExecute(float waitAfterExecute) {
        this.waitAfterExecute = waitAfterExecute;
    }

    /// <summary>
    /// Reading this property has a side effect: it returns the pending delay and clears it. Every
    /// Add method reads it once per action.
    /// </summary>
    private float WaitBeforeExecute {
        get {
            float value = waitBeforeExecute;
            waitBeforeExecute = 0;
            return value;
        }
    }

    private float WaitAfterExecute {
        get {
            float value = waitAfterExecute;
            waitAfterExecute = 0;
            return value;
        }
    }

    /// <summary>
    /// Only listed and Busy actions count, so an action still in its start delay is not found. An
    /// action in its after delay is still Busy and is found.
    /// </summary>
    public bool EnumsOnObject(object obj) {
        for (int i = 0; i < Actions.Count; i++) {
            if (Actions[i].Target == obj && Actions[i].Busy) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stopping here skips EndAction, so the callbacks of stopped actions do not run. Actions still
    /// waiting in StartAction are not in the list yet, and they start later as usual.
    /// </summary>
    public void StopEnumsOnObject(object obj) {
        for (int i = 0; i < Actions.Count; i++) {
            if (Actions[i].Target == obj && Actions[i].Busy) {
                StopCoroutine(Actions[i].Routine);
                Actions.Remove(Actions[i]);
                // Remove shifts the later entries down by one, so the index steps back to re-check
                // the slot just filled.
                i--;
            }
        }
    }

    /// <summary>
    /// Stops busy actions on the same target that have the same action type or an overlapping
    /// effect. Effects overlap when either enum name contains the other. For example,
    /// "PositionRotation" contains both "Position" and "Rotation", so a move-and-rotate stops a
    /// running move or rotate on that transform, and the reverse holds too. Color and Position do
    /// not overlap.
    /// </summary>
    private void StopAllConflicting(EnumeratorAction newAction) {
        for (int i = 0; i < Actions.Count; i++) {
            if (Actions[i].Target == newAction.Target && Actions[i].Busy && (Actions[i].EnumeratorType == newAction.EnumeratorType || Actions[i].EffectType == newAction.EffectType || Actions[i].EffectType.ToString().Contains(newAction.EffectType.ToString()) || newAction.EffectType.ToString().Contains(Actions[i].EffectType.ToString()))) {
                StopCoroutine(Actions[i].Routine);
                Actions.Remove(Actions[i]);
                i--;
            }
        }
    }

    /// <summary>
    /// The conflict check runs after the start delay, so it sees the actions that are running when
    /// the animation actually begins, not those running when the action was added.
    /// </summary>
    private IEnumerator StartAction(EnumeratorAction action) {
        // All code after this yield runs on a later frame, even when the delay is zero.
        yield return new WaitForSeconds(action.WaitBeforeExecute);
        StopAllConflicting(action);

        action.Busy = true;
        Actions.Add(action);
        // With this string form of StartCoroutine, the animation's first step runs inside the
        // call. Routine is assigned only after that step returns.
        action.Routine = StartCoroutine(action.EnumeratorType.ToString(), action);
    }

    /// <summary>
    /// During the after delay, the action is still in Actions and still Busy. EnumsOnObject reports
    /// it, and StopAllConflicting can still match it.
    /// </summary>
    private IEnumerator EndAction(EnumeratorAction action) {
        yield return new WaitForSeconds(action.WaitAfterExecute);
        action.Busy = false;
        if (action.Callback != null) {
            // The callback receives the animated object itself: the renderer, transform, image,
            // text or material.
            action.Callback.Invoke(action.Target);
        }

        // The action is removed only after the callback has returned.
        Actions.Remove(action);
    }
}
