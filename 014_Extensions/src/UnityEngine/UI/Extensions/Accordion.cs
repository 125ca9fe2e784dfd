/*
 * Holds the transition style and duration for an accordion group, and requires a vertical layout
 * group, content size fitter and toggle group on the same object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    [RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
    public class Accordion : MonoBehaviour
    {
        public enum Transition { Instant, Tween }

        /// <summary>
        /// Defaults to instant switching with a 0.3 second duration, and both are editable in the
        /// inspector or through the properties.
        /// </summary>
        [SerializeField]
        private Transition m_Transition = Transition.Instant;

        [SerializeField]
        private float m_TransitionDuration = 0.3f;

        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }
    }
}
