using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raises TurnOn or TurnOff to match the current music setting.
/// </summary>
public class SyncMusicButton : MonoBehaviour {
	[SerializeField]
	public UnityEvent TurnOn;
	[SerializeField]
	public UnityEvent TurnOff;

	public void Sync()
	{
		if (SoundController.instance.MusicOn)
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
