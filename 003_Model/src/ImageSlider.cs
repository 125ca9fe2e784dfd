using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Carousel that slides the current slide out and the neighbouring one into the middle.
/// </summary>
public class ImageSlider : MonoBehaviour {

	public GameObject SlideButtonRight;
	public GameObject SlideButtonLeft;
	public GameObject[] Slides;
	public float LeftX = 0;
	public float MiddelX = 0;
	public float RightX = 0;
	int currentSlide = 0;

	bool runTransition = false;
	bool isLeft = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Moves a fraction of the remaining distance each frame, scaled by Time.deltaTime, until
		// the current slide is within one unit of its target edge.
		if (runTransition) {
			float lerpValue;
			if (isLeft) {
				lerpValue = Mathf.Lerp (Slides [currentSlide].transform.localPosition.x, LeftX, Time.deltaTime) - Slides [currentSlide].transform.localPosition.x;
				Slides [currentSlide].transform.Translate (lerpValue, 0, 0);
				if (currentSlide > 0) {
					lerpValue = Mathf.Lerp (Slides [currentSlide - 1].transform.localPosition.x, MiddelX, Time.deltaTime) - Slides [currentSlide - 1].transform.localPosition.x;
					Slides [currentSlide - 1].transform.Translate (lerpValue, 0, 0);
				}
				// Snaps the finished slide back to the middle before changing the index, so it is
				// ready to return.
				if (Slides [currentSlide].transform.localPosition.x <= LeftX + 1f) {
					runTransition = false;
					Slides [currentSlide].transform.position = new Vector3 (MiddelX, Slides [currentSlide].transform.position.y, Slides [currentSlide].transform.position.z);
					// No lower bound is checked here; SlideLeft does not start a transition at
					// the first slide.
					currentSlide--;
				}
			} else {
				lerpValue = Mathf.Lerp (Slides [currentSlide].transform.localPosition.x, RightX, Time.deltaTime) - Slides [currentSlide].transform.localPosition.x;
				Slides [currentSlide].transform.Translate (lerpValue, 0, 0);
				if (currentSlide < Slides.Length - 1) {
					lerpValue = Mathf.Lerp (Slides [currentSlide + 1].transform.localPosition.x, MiddelX, Time.deltaTime) - Slides [currentSlide + 1].transform.localPosition.x;
					Slides [currentSlide + 1].transform.Translate (lerpValue, 0, 0);
				}
				if (Slides [currentSlide].transform.localPosition.x >= RightX - 1f) {
					runTransition = false;
					Slides [currentSlide].transform.position = new Vector3 (MiddelX, Slides [currentSlide].transform.position.y, Slides [currentSlide].transform.position.z);
					currentSlide++;
				}
			}
		}
	}

	/// <summary>
	/// Only sets flags; the movement happens over later frames in Update.
	/// </summary>
	public void SlideLeft()
	{
		if (currentSlide <= 0)
			return;
		runTransition = true;
		isLeft = true;
	}

	public void SlideRight()
	{
		if (currentSlide >= Slides.Length - 1)
			return;
		runTransition = true;
		isLeft = false;
	}

}
