using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raises TurnOn or TurnOff to match the current sound setting.
/// </summary>
public class SyncSoundButton : MonoBehaviour {
	[SerializeField]
	public UnityEvent TurnOn;
	[SerializeField]
	public UnityEvent TurnOff;

	public void Sync()
	{
		if (SoundController.instance.SoundOn)
		{
			TurnOn.Invoke();
		}else{
			TurnOff.Invoke();
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
