// Headless Unity engine stand-in: the pointer the console moves. It puts the press where the named object is on
// screen, feeds Input (mouse button 0 and one touch) and sends the UI and OnMouse* events Unity would send.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.StandIn
{
    public static class Pointer
    {
        /// <summary>The object the pointer was pressed on, while held.</summary>
        public static GameObject Target { get; private set; }
        public static bool OverUI { get { return Target != null && Target.transform is RectTransform; } }
        public static bool Held { get; private set; }

        /// <summary>Raised with the screen position when the pointer goes down, moves and comes up (third-party touch stubs listen).</summary>
        public static event Action<Vector2> Pressed, Moved, Released;

        static PointerEventData s_Data;
        static GameObject s_PressHandler, s_DragHandler;
        static bool s_Dragging;

        public static Vector3 ScreenPosition(GameObject go)
        {
            RectTransform rt = go.transform as RectTransform;
            if (rt != null)
            {
                Canvas canvas = go.GetComponentInParent<Canvas>();
                Vector3 world = rt.TransformPoint(rt.rect.center);
                if (canvas != null && canvas.rootCanvas.renderMode != RenderMode.ScreenSpaceOverlay)
                {
                    Camera cam = canvas.rootCanvas.worldCamera != null ? canvas.rootCanvas.worldCamera : Camera.main;
                    if (cam != null) return cam.WorldToScreenPoint(world);
                }
                return new Vector3(world.x, world.y, 0f);
            }
            Camera main = Camera.main;
            if (main == null) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            Vector3 p = main.WorldToScreenPoint(go.transform.position);
            return new Vector3(p.x, p.y, 0f);
        }

        static GameObject HandlerOf<T>(GameObject go) where T : class
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    Behaviour b = c as Behaviour;
                    if (c is T && (b == null || b.isActiveAndEnabled)) return t.gameObject;
                }
            }
            return null;
        }

        static bool Execute<T>(GameObject go, Action<T> call) where T : class
        {
            if (go == null) return false;
            bool any = false;
            foreach (Component c in go.GetComponents<Component>())
            {
                T h = c as T;
                Behaviour b = c as Behaviour;
                if (h == null || (b != null && !b.isActiveAndEnabled)) continue;
                any = true;
                try { call(h); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
            return any;
        }

        static void Mouse(GameObject go, string message)
        {
            if (go != null && go.activeInHierarchy) Messages.Send(go, message, null);
        }

        /// <summary>Pointer down on the object (takes effect as the next frame starts).</summary>
        public static void Press(GameObject go)
        {
            Vector3 pos = ScreenPosition(go);
            Input.Queue(() =>
            {
                Input.MoveMouse(pos);
                Input.PressKey(KeyCode.Mouse0);
                Held = true;
                Target = go;
                s_Dragging = false;
                // Every press builds a fresh event with clickCount 1, so quick repeated presses
                // never count as a double click here; Unity raises clickCount when presses follow
                // each other within a short interval.
                s_Data = new PointerEventData(EventSystem.current) { position = pos, pressPosition = pos, eligibleForClick = true, clickTime = Time.unscaledTime, clickCount = 1 };
                s_PressHandler = HandlerOf<IPointerDownHandler>(go);
                GameObject click = HandlerOf<IPointerClickHandler>(go);
                s_Data.pointerPress = s_PressHandler ?? click;
                s_Data.rawPointerPress = go;
                s_Data.pointerCurrentRaycast = new RaycastResult { gameObject = go, screenPosition = pos };
                s_Data.pointerPressRaycast = s_Data.pointerCurrentRaycast;
                s_DragHandler = HandlerOf<IDragHandler>(go);
                s_Data.pointerDrag = s_DragHandler;
                if (Pressed != null) Pressed(pos);
                // A touch enters the object it goes down on, and leaves it when it lifts
                Execute<IPointerEnterHandler>(HandlerOf<IPointerEnterHandler>(go), h => h.OnPointerEnter(s_Data));
                Execute<IPointerDownHandler>(s_PressHandler, h => h.OnPointerDown(s_Data));
                Execute<IInitializePotentialDragHandler>(s_DragHandler, h => h.OnInitializePotentialDrag(s_Data));
                // OnMouseDown goes straight to the named object, whether or not it has a collider;
                // Unity sends OnMouse messages only to the collider that the mouse ray hits.
                Mouse(go, "OnMouseDown");
            });
        }

        /// <summary>Moves the held pointer by (dx, dy) screen pixels in one frame.</summary>
        public static void Move(float dx, float dy)
        {
            Input.Queue(() =>
            {
                if (!Held) return;
                Vector3 pos = Input.mousePosition + new Vector3(dx, dy, 0f);
                Input.MoveMouse(pos);
                s_Data.delta = new Vector2(dx, dy);
                s_Data.position = pos;
                if (Moved != null) Moved(pos);
                // Any first Move, however small, begins a drag in this stub; Unity's input module
                // waits until the pointer has moved past the event system's drag threshold in
                // pixels.
                if (!s_Dragging && s_DragHandler != null)
                {
                    s_Dragging = true;
                    s_Data.dragging = true;
                    s_Data.eligibleForClick = false;
                    Execute<IBeginDragHandler>(HandlerOf<IBeginDragHandler>(Target), h => h.OnBeginDrag(s_Data));
                }
                if (s_Dragging) Execute<IDragHandler>(s_DragHandler, h => h.OnDrag(s_Data));
                // OnMouseDrag is sent once for each Move only; Unity sends it every frame while
                // the button stays down after an OnMouseDown, whether the mouse moved or not.
                Mouse(Target, "OnMouseDrag");
            });
        }

        /// <summary>Pointer up; over 'over' (or where it was pressed). A click follows when it is released where it was pressed without a drag.</summary>
        public static void Release(GameObject over)
        {
            Input.Queue(() =>
            {
                if (!Held) return;
                GameObject go = Target;
                GameObject at = over ?? go;
                if (over != null) Input.MoveMouse(ScreenPosition(over));
                Input.ReleaseKey(KeyCode.Mouse0);
                Held = false;
                s_Data.position = Input.mousePosition;
                s_Data.delta = Vector2.zero;
                if (Released != null) Released(Input.mousePosition);
                Execute<IPointerUpHandler>(s_PressHandler, h => h.OnPointerUp(s_Data));
                GameObject click = HandlerOf<IPointerClickHandler>(at);
                if (s_Data.eligibleForClick && click != null && click == HandlerOf<IPointerClickHandler>(go))
                    Execute<IPointerClickHandler>(click, h => h.OnPointerClick(s_Data));
                if (s_Dragging)
                {
                    // Here EndDrag reaches the pressed object before Drop reaches the object under
                    // the release; Unity's input module sends Drop first and EndDrag after it.
                    Execute<IEndDragHandler>(HandlerOf<IEndDragHandler>(go), h => h.OnEndDrag(s_Data));
                    Execute<IDropHandler>(HandlerOf<IDropHandler>(at), h => h.OnDrop(s_Data));
                }
                Execute<IPointerExitHandler>(HandlerOf<IPointerExitHandler>(go), h => h.OnPointerExit(s_Data));
                Mouse(go, "OnMouseUp");
                // A drag that ends back on the pressed object gets no OnMouseUpAsButton in this
                // stub; Unity sends it whenever the button is released over the same collider it
                // went down on.
                if (at == go && !s_Dragging) Mouse(go, "OnMouseUpAsButton");
                Target = null;
                s_Dragging = false;
            });
        }

        internal static void Reset()
        {
            Target = null;
            Held = false;
            s_Dragging = false;
            Pressed = Moved = Released = null;
        }
    }
}
