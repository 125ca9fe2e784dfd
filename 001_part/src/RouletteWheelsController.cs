/*
 * Arranges one to three roulette wheels for a spin and returns to the table afterwards.
 * SetUpWheels plays the camera move to the wheels, lays out and scales the active wheels, and aims
 * one camera rig at each. It then gives every active wheel a random ball angle and its winning
 * number, marks the last one, and starts their spins a quarter second apart. BackToGame hides the
 * wheel views and camera rigs, plays the reverse camera move and, once it ends, starts
 * GameControl.BackFromWheels.
 */
using UnityEngine;
using System.Collections;

public class RouletteWheelsController : MonoBehaviour {

	/// <summary>
	/// Wheels, camera view panels and cameras are matched by index. SetUpWheels and BackToGame
	/// index all three slots, so each array needs three assigned elements.
	/// </summary>
	public RouletteWheel[] wheels = new RouletteWheel[3];
	public GameObject[] camViews = new GameObject[3];
	public Camera[] cams = new Camera[3];
	public Animation cam;

	/// <summary>
	/// Active wheel count, read by the setup loops. SetUpWheels overwrites whatever value the
	/// number keys in Update stored.
	/// </summary>
	public int numOfWheels;

	/// <summary>
	/// Starting ball angle in degrees for each wheel. Random.Range with int bounds excludes the
	/// maximum, so values run from 0 to 350.
	/// </summary>
	private int[] ballRandomRot = new int[3];
	private GameControl gameControl;

	// Use this for initialization
	void Start () {

		// Looked up once by object name. BackToGame relies on it to hand control back.
		gameControl = GameObject.Find ("GameControl").GetComponent<GameControl> ();
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.Alpha1)){
			numOfWheels = 1;
		}

		if(Input.GetKeyDown(KeyCode.Alpha2)){
			numOfWheels = 2;
		}

		if(Input.GetKeyDown(KeyCode.Alpha3)){
			numOfWheels = 3;
		}
	}

	public IEnumerator SetUpWheels(int wheelNum, string[] winNums){

		numOfWheels = wheelNum;
		cam.Play ("GameToWheels");

		// Each case places and scales the active wheels and points one camera rig at each. A count
		// outside 1 to 3 matches no case and leaves the previous layout in place.
		switch(numOfWheels){
		case 1:
			wheels[0].gameObject.SetActive(true);
			wheels[0].transform.localPosition = new Vector2(0f, 0f);
			wheels[0].transform.localScale = new Vector2(0.75f, 0.75f);
			camViews[0].transform.position = new Vector2(5f, 0f);
			cams[0].orthographicSize = 0.9f;
			// The camera's grandparent is moved onto the wheel's world position, so the wheel must
			// be positioned first. The camera then sits at a fixed local y offset from that pivot.
			cams[0].transform.parent.transform.parent.position = new Vector3(wheels[0].transform.position.x, wheels[0].transform.position.y, -5);
			cams[0].transform.localPosition = new Vector3(0f, 1.69f, -5);

			wheels[1].gameObject.SetActive(false);
			wheels[2].gameObject.SetActive(false);
			break;

		case 2:
			wheels[0].gameObject.SetActive(true);
			wheels[0].transform.localPosition = new Vector2(-3f, 0f);
			wheels[0].transform.localScale = new Vector2(0.65f, 0.65f);
			wheels[1].gameObject.SetActive(true);
			wheels[1].transform.localPosition = new Vector2(3f, 0f);
			wheels[1].transform.localScale = new Vector2(0.65f, 0.65f);
			wheels[2].gameObject.SetActive(false);
			camViews[0].transform.position = new Vector2(-3f, -2.5f);
			cams[0].orthographicSize = 0.8f;
			cams[0].transform.parent.transform.parent.position = new Vector3(wheels[0].transform.position.x, wheels[0].transform.position.y, -5);
			cams[0].transform.localPosition = new Vector3(0f, 1.46f, -5);
			camViews[1].transform.position = new Vector2(3f, -2.5f);
			cams[1].orthographicSize = 0.8f;
			cams[1].transform.parent.transform.parent.position = new Vector3(wheels[1].transform.position.x, wheels[1].transform.position.y, -5);
			cams[1].transform.localPosition = new Vector3(0f, 1.46f, -5);
			break;

		case 3:
			wheels[0].gameObject.SetActive(true);
			wheels[0].transform.localPosition = new Vector2(-2.75f, -2f);
			wheels[0].transform.localScale = new Vector2(0.5f, 0.5f);
			wheels[1].gameObject.SetActive(true);
			wheels[1].transform.localPosition = new Vector2(2.75f, -2f);
			wheels[1].transform.localScale = new Vector2(0.5f, 0.5f);
			wheels[2].gameObject.SetActive(true);
			wheels[2].transform.localPosition = new Vector2(0f, 2f);
			wheels[2].transform.localScale = new Vector2(0.5f, 0.5f);
			camViews[0].transform.position = new Vector2(-3f, -3.5f);
			cams[0].orthographicSize = 0.6f;
			cams[0].transform.parent.transform.parent.position = new Vector3(wheels[0].transform.position.x, wheels[0].transform.position.y, -5);
			cams[0].transform.localPosition = new Vector3(0f, 1.12f, -5);
			camViews[1].transform.position = new Vector2(3f, -3.5f);
			cams[1].orthographicSize = 0.6f;
			cams[1].transform.parent.transform.parent.position = new Vector3(wheels[1].transform.position.x, wheels[1].transform.position.y, -5);
			cams[1].transform.localPosition = new Vector3(0f, 1.12f, -5);
			camViews[2].transform.position = new Vector2(0f, 0f);
			cams[2].orthographicSize = 0.6f;
			cams[2].transform.parent.transform.parent.position = new Vector3(wheels[2].transform.position.x, wheels[2].transform.position.y, -5);
			cams[2].transform.localPosition = new Vector3(0f, 1.12f, -5);
			break;


		}

		// All three wheels are cleared, not just the active ones. This stops a flag or landing
		// marker from an earlier round with more wheels from carrying over.
		for (int i = 0; i < 3; i++) {
			wheels [i].lastWheel = false;
			wheels [i].landNumColor.gameObject.SetActive (false);
		}

		for (int count = 0; count < numOfWheels; count++) {

			// The ball is reset to a fixed radius under BallCentre. BallCentre is then turned to a
			// random angle, so each spin starts from a different point.
			wheels [count].ball.transform.Find ("BallCentre").Find ("Ball").localPosition = new Vector2 (0f, 3.95f);
			ballRandomRot [count] = Random.Range(0,351);
			wheels [count].ballCentre.localEulerAngles = new Vector3(0,0, ballRandomRot[count]);

			Debug.Log ("landNum" + count + " = " + winNums [count]);
			// winNums needs an entry for each active wheel. The wheel gets the winning number as
			// text plus the ball angle.
			wheels[count].SetWheelPos(winNums[count], ballRandomRot[count]);

			// Turning the camera's parent by the same angle as BallCentre swings the camera's y
			// offset in the ball's direction, so the camera frames the ball's start point.
			cams [count].transform.parent.localEulerAngles = new Vector3 (0, 0, wheels[count].ballCentre.localEulerAngles.z);
			Debug.Log ("cams[count].transform.parent.localEulerAngles.z = " + cams[count].transform.parent.localEulerAngles);

			// Only the highest-index active wheel is marked. With two wheels that is wheels[1].
			if (count == numOfWheels - 1) {
				wheels [count].lastWheel = true;
			}
		}

		// Spins start as separate coroutines 0.25 seconds apart. With three wheels, the last
		// begins 0.5 seconds after the first while the earlier ones keep running.
		for (int i = 0; i < numOfWheels; i++) {

			StartCoroutine(wheels[i].PlayRouletteWheel());
			yield return new WaitForSeconds(0.25f);
		}
	}

	public IEnumerator BackToGame(){

		camViews [0].SetActive (false);
		camViews [1].SetActive (false);
		camViews [2].SetActive (false);

		// Disables each camera rig at the grandparent level, the same object SetUpWheels moves
		// onto a wheel.
		cams [0].transform.parent.transform.parent.gameObject.SetActive (false);
		cams [1].transform.parent.transform.parent.gameObject.SetActive (false);
		cams [2].transform.parent.transform.parent.gameObject.SetActive (false);

		cam.Play ("WheelsToGame");
		// Control returns to GameControl only after the transition clip's full length has passed.
		yield return new WaitForSeconds(cam["WheelsToGame"].length);

		StartCoroutine (gameControl.BackFromWheels ());

	}

}
