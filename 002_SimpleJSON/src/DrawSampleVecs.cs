using UnityEngine;

/// <summary>
/// Editor-only guides: long lines show the local axes and short, darker lines show the world axes
/// from the object's position.
/// </summary>
public class DrawSampleVecs : MonoBehaviour
{
    void OnDrawGizmos()
    {
        //GreenColor
        Color col = Color.green;

        //Local Axis: Green - up
        DrawHelperAtCenter(transform.up, col, 2.0f);

        //Static Axis: Text color - up
        col.g = col.g - 0.5f;
        DrawHelperAtCenter(Vector3.up, col, 1.0f);

        //Blue
        col = Color.blue;
        //Local axis
        DrawHelperAtCenter(transform.forward, col, 2.0f);
        //Static axis
        col.b = col.b - 0.5f;
        DrawHelperAtCenter(Vector3.forward, col, 1.0f);

        //Red
        col = Color.red;
        //Local axis
        DrawHelperAtCenter(transform.right, col, 2.0f);
        //Static axis
        col.r = col.r - 0.5f;
        DrawHelperAtCenter(Vector3.right, col, 1.0f);
    }

    /// <summary>
    /// Private function to keep the DRY 
    /// principle, and pull out the 
    /// drawing helper with ease
    /// </summary>
    /// <param name="direction"></param>
    /// <param name="color"></param>
    /// <param name="scale"></param>
    private void DrawHelperAtCenter(Vector3 direction, Color color, float scale)
    {
        Gizmos.color = color;

        // draw the local up vector
        Vector3 destination = transform.position + direction * scale;
        Gizmos.DrawLine(transform.position, destination);
    }
}
