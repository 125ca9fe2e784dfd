/*
 * Makes this object follow LocationToCopy's world position and rotation every frame; scale is not
 * copied.
 */
using UnityEngine;

public class LocationCopy : MonoBehaviour
{
    public Transform LocationToCopy;

    void Start()
    {
        
    }

    void Update()
    {
        transform.position = LocationToCopy.position;
        transform.rotation = LocationToCopy.rotation;
    }
}
