// Part of the headless Unity engine stand-in. Stands in for the Lean Touch asset (namespace Lean, as the parts
// import it): LeanTouch raises OnFingerDown/OnFingerUp from the stand-in pointer the console moves, with a
// LeanFinger holding the called members.
using System;
using UnityEngine;
using UnityEngine.StandIn;

namespace Lean
{
    public class LeanFinger
    {
        int m_DeltaFrame = -1;
        Vector2 m_Delta;

        public Vector2 ScreenPosition { get; internal set; }

        /// <summary>How far the finger moved this frame.</summary>
        public Vector2 DeltaScreenPosition { get { return m_DeltaFrame == Time.frameCount ? m_Delta : Vector2.zero; } }

        internal void MoveTo(Vector2 position)
        {
            if (m_DeltaFrame != Time.frameCount) m_Delta = Vector2.zero;
            m_Delta += position - ScreenPosition;
            m_DeltaFrame = Time.frameCount;
            ScreenPosition = position;
        }

        /// <summary>The ray from the camera (the main one unless given) through the finger.</summary>
        public Ray GetRay(Camera camera = null)
        {
            if (camera == null) camera = Camera.main;
            return camera == null ? new Ray(ScreenPosition, Vector3.forward) : camera.ScreenPointToRay(ScreenPosition);
        }
    }

    // Fingers are read while an enabled LeanTouch is in a loaded scene, as with the asset.
    public class LeanTouch : MonoBehaviour
    {
        public static event Action<LeanFinger> OnFingerDown;
        public static event Action<LeanFinger> OnFingerUp;

        static LeanFinger s_Finger;

        static bool Listening { get { return FindObjectOfType<LeanTouch>() != null; } }

        protected virtual void OnEnable()
        {
            Pointer.Pressed -= Pressed;
            Pointer.Moved -= Moved;
            Pointer.Released -= Released;
            Pointer.Pressed += Pressed;
            Pointer.Moved += Moved;
            Pointer.Released += Released;
        }

        static void Pressed(Vector2 position)
        {
            if (!Listening) return;
            s_Finger = new LeanFinger { ScreenPosition = position };
            if (OnFingerDown != null) OnFingerDown(s_Finger);
        }

        static void Moved(Vector2 position)
        {
            if (s_Finger != null) s_Finger.MoveTo(position);
        }

        static void Released(Vector2 position)
        {
            LeanFinger f = s_Finger;
            s_Finger = null;
            if (f == null || !Listening) return;
            f.MoveTo(position);
            if (OnFingerUp != null) OnFingerUp(f);
        }
    }
}
