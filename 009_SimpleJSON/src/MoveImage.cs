/*
 * Rescales ScaleImage toward a random size over a random duration, drawing each axis separately
 * between ScaleFrom and ScaleTo. On completion the Done handler asks for another rescale, so the
 * motion never stops.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MoveImage : MonoBehaviour
{

    public float ScaleFrom;
    public float ScaleTo;

    public float SpeedFrom;
    public float SpeedTo;

    public Image ScaleImage;

    void Start()
    {
        Move();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Move()
    {
        TargetedEvent te = new TargetedEvent();
        te.AddListener(new UnityAction<object>(Done));

        EnumeratorManager.instance.AddScaleImage(ScaleImage, null, new Vector3(Random.Range(ScaleFrom, ScaleTo), Random.Range(ScaleFrom, ScaleTo), Random.Range(ScaleFrom, ScaleTo)), Random.Range(SpeedFrom, SpeedTo), false, false, false, te);
    }

    void Done(object obj)
    {
        Move();
    }
}
