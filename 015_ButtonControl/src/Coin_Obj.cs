/*
 * Animates a spawned coin that spins on a random axis. After one second a regular coin drops its
 * physics and eases onto a target, while a big-win coin is destroyed after five seconds. bonusGame
 * picks the "Bonus_CoinTarget" object instead of "CoinTarget", and both flags must be set before
 * Start runs. On reaching its target a coin destroys itself, and the first coin to arrive plays
 * the chest sound, using Win_Obj.hitChest as a shared flag.
 */
using UnityEngine;
using System.Collections;
using Slot_Type_SetUp_Control;

public class Coin_Obj : MonoBehaviour {

	private Transform coin_Target;

	/// <summary>
	/// Seconds the glide to the target lasts.
	/// </summary>
	public float speed = 1f;

	private float startTime;
	
	private Slot_Type_SetUp slotTypeSetUp;

	private Win_Obj winObj;
	
	[HideInInspector]
	public bool bonusGame, bigWinCoin;
	
	private AudioSource sound;

	private int randomRot;

	private float rotSpeed;

	private bool canStart, canLerp;

	private int waitTillLerp;
	
	void Start () {
		slotTypeSetUp = GameObject.Find ("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp> ();

		winObj = GameObject.Find ("Win_Obj").GetComponent<Win_Obj> ();

		sound = GetComponent<AudioSource>();

		// Integer Range excludes its maximum, so randomRot is 0 to 5, one value per case in
		// Update; rotSpeed is degrees per frame.
		randomRot = Random.Range (0, 6);
		rotSpeed = Random.Range (5f, 10.1f);

		if (bigWinCoin == false) {
			if (bonusGame == false) {
				coin_Target = GameObject.Find ("CoinTarget").transform;
			} else {
				coin_Target = GameObject.Find ("Bonus_CoinTarget").transform;
			}

			startTime = 0;
		}

		if (PlayerPrefs.GetInt ("Sound") == 0) {
		}

		StartCoroutine (WaitForStart ());
	}

	IEnumerator WaitForStart() {
		if (bigWinCoin == false) {
			yield return new WaitForSeconds (1f);

			// Gravity and velocity are cleared so that only the Slerp in Update moves the coin.
			GetComponent<Rigidbody> ().useGravity = false;

			GetComponent<Rigidbody> ().velocity = new Vector3(0f, 0f, 0f);

			canStart = true;
		} else {
			yield return new WaitForSeconds (5f);

			Destroy (gameObject);
		}
	}

	void Update () {
		if (canStart) {
			if (startTime < speed) {
				// Each frame moves a growing fraction of the remaining distance, e.g. with speed 1
				// at startTime 0.5 the coin covers half the gap, so it slows as it nears; once
				// startTime reaches speed it snaps onto the target.
				transform.position = Vector3.Slerp (transform.position, coin_Target.position, startTime / speed);

				startTime += Time.deltaTime;
			} else if (startTime >= speed) {
				transform.position = coin_Target.position;
			}
		}

		switch (randomRot) {
		case 0:
			transform.Rotate (rotSpeed, 0f, 0f);
			break;

		case 1:
			transform.Rotate (-rotSpeed, 0f, 0f);
			break;

		case 2:
			transform.Rotate (0f, 0f, rotSpeed);
			break;

		case 3:
			transform.Rotate (0f, 0f, -rotSpeed);
			break;

		case 4:
			transform.Rotate (0f, rotSpeed, 0f);
			break;

		case 5:
			transform.Rotate (0f, -rotSpeed, 0f);
			break;
		}
	}

	void OnTriggerEnter (Collider other) {
		if (bigWinCoin == false) {
			// The target is matched by name. Destroy takes effect at the end of the frame, so the
			// sound below still runs, and it plays on the shared source rather than the coin's
			// own.
			if (other.gameObject.name == coin_Target.name) {
				Destroy (gameObject);

				if (PlayerPrefs.GetInt ("Sound") == 0 && !winObj.hitChest) {
					winObj.hitChest = true;
					
					slotTypeSetUp.soundSource_1.clip = slotTypeSetUp.coinDropChest;
					
					slotTypeSetUp.soundSource_1.Play ();
				}
			}
		}
	}
}
