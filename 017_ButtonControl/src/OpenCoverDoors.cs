/*
 * Slides the textures of two door meshes sideways until they reach a set offset, then destroys the
 * object. OpenDoors is a coroutine, so it only runs when started with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;





public class OpenCoverDoors : MonoBehaviour
{
	Material door_1, door_2; 
	float offset = 0;
	bool stopDoors;

	void Start ()
	{
		door_1 = transform.Find ("Door_1").GetComponent<Renderer> ().material;
		door_2 = transform.Find ("Door_2").GetComponent<Renderer> ().material;
	}

	public IEnumerator OpenDoors ()
	{
		while (!stopDoors) {
			// The offset grows by 0.01 about every 0.01 s, so it stops after roughly 31 steps,
			// once door_1's offset passes 0.301.
			if (door_1.GetTextureOffset ("_MainTex").x < 0.301f) {
				offset += 0.01f;
				door_1.SetTextureOffset ("_MainTex", new Vector2 (offset, 0f));
				door_2.SetTextureOffset ("_MainTex", new Vector2 (offset, 0f));
				yield return new WaitForSeconds (0.01f);
			} else {
				stopDoors = true;
				Destroy (gameObject);
			}
		}
	}
}
