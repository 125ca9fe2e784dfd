/*
 * Slides two door textures sideways together, then destroys the object. Callers must start
 * OpenDoors as a coroutine after Start has cached both materials.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class OpenCoverDoors : MonoBehaviour {

	Material door_1;
	Material door_2;

	float offset = 0.0f;

	bool stopDoors;

	void Start(){
		door_1 = transform.Find ("Door_1").GetComponent<Renderer> ().material;
		door_2 = transform.Find ("Door_2").GetComponent<Renderer> ().material;
	}

	public IEnumerator OpenDoors(){
		while (!stopDoors) {
			// Steps of 0.01 stop once door_1 passes 0.301, after about 31 steps and at most one
			// step per frame.
			if (door_1.GetTextureOffset ("_MainTex").x < 0.301f) {
				offset += 0.01f;

				door_1.SetTextureOffset ("_MainTex", new Vector2 (offset, 0));
				door_2.SetTextureOffset ("_MainTex", new Vector2 (offset, 0));

				yield return new WaitForSeconds (0.005f);
			} else {
				stopDoors = true;
				Destroy (gameObject);
			}
		}
	} 
}
