using UnityEngine;

public class ReelOptions : MonoBehaviour {
	public static ReelOptions Instance;
	public SpinStrip[] Reels;
	public int FramesPerSecond;
	public float FpsRatio;
	
	void Awake () {
		Instance = this;
		// Seconds per frame, e.g. 30 gives about 0.0333. Zero yields Infinity.
		FpsRatio = 1f / FramesPerSecond;
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
