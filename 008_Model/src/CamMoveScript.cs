/*
 * Tilts this object toward an angle taken from the accelerometer while canMove is true, and
 * otherwise eases it back to no rotation.
 */
using UnityEngine;

public class CamMoveScript : MonoBehaviour {

    private float rotSpeed = 3.0f;
    public bool canMove;
    private float xRot, yRot, zRot;

	void Update () {
		if(canMove == true)
        {
            xRot = Input.acceleration.z + 0.7f;
            yRot = Input.acceleration.x * 1;
            zRot = 0;
            // Lerp covers deltaTime × 3 of the remaining gap each frame, about 5 percent at 60
            // frames per second.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(xRot, yRot, zRot)), Time.deltaTime * rotSpeed);
        }
        else
        {
            xRot = 0;
            yRot = 0;
            zRot = 0;
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(xRot, yRot, zRot)), Time.deltaTime * rotSpeed);
        }
    }
}
