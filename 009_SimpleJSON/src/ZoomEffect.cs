/*
 * On Start, scales ZoomObj from FromScale to ToScale through EnumeratorManager. FloatScript.Done
 * is passed as the callback, and Done starts the floating drift.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ZoomEffect : MonoBehaviour
{
    public Image ZoomObj;
    public Vector3 FromScale;
    public Vector3 ToScale;
    public float Speed;
    public RandomFloatUI FloatScript;
    // Use this for initialization
    void Start()
    {
        DoZoom();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DoZoom()
    {
        TargetedEvent callback = new TargetedEvent();
        // FloatScript must be assigned before Start, because binding its method needs the
        // instance.
        callback.AddListener(FloatScript.Done);
        EnumeratorManager.instance.AddScaleImage(ZoomObj, FromScale, ToScale, Speed, false, true, true, callback);
    }
}
