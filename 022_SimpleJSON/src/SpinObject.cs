using UnityEngine;

public class SpinObject : MonoBehaviour
{
    public float Speed;
    public Vector3 Axis;
    public float Amount;
    public RectTransform TargetTransform;

    /// <summary>
    /// Rotates TargetTransform by Axis times Amount; the null start lets the manager use the
    /// current rotation.
    /// </summary>
    public void RotateObject()
    {
        EnumeratorManager.instance.AddRotateRectTransform(TargetTransform, null, Axis * Amount, Speed, false,false,false,true, null);
    }
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
