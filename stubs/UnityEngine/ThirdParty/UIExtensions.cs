// Part of the headless Unity engine stand-in. Stands in for the Unity UI Extensions asset
// (UnityEngine.UI.Extensions): UILineRenderer holds its points and colour, RadialLayout places its children on
// a circle.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : MaskableGraphic
    {
        [SerializeField] Vector2[] m_Points = new Vector2[0];

        public Vector2[] Points
        {
            get { return m_Points; }
            set { m_Points = value ?? new Vector2[0]; SetVerticesDirty(); }
        }
    }

    // Children sit fDistance from the centre, spread evenly from StartAngle over MinAngle..MaxAngle (degrees,
    // anticlockwise from the right).
    public class RadialLayout : LayoutGroup
    {
        public float fDistance;
        [Range(0f, 360f)] public float MinAngle, MaxAngle, StartAngle;

        public override void CalculateLayoutInputHorizontal()
        {
            List<RectTransform> children = new List<RectTransform>();
            foreach (Transform t in transform)
            {
                RectTransform rt = t as RectTransform;
                if (rt != null && t.gameObject.activeSelf) children.Add(rt);
            }
            if (children.Count == 0) return;
            float step = (MaxAngle - MinAngle) / children.Count;
            float angle = StartAngle;
            foreach (RectTransform child in children)
            {
                float rad = angle * Mathf.Deg2Rad;
                child.localPosition = new Vector3((float)Math.Cos(rad) * fDistance, (float)Math.Sin(rad) * fDistance, 0f);
                child.anchorMin = child.anchorMax = child.pivot = new Vector2(0.5f, 0.5f);
                angle += step;
            }
        }

        void OnEnable() { CalculateLayoutInputHorizontal(); }
    }
}
