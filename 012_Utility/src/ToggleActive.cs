/*
 * Keeps OnObject active when On is true and OffObject active when it is false. Toggle flips the
 * stored state, while SetOn, SetOff and SetState force it.
 */
using UnityEngine;

public class ToggleActive : MonoBehaviour
{
	public GameObject OnObject;

	public GameObject OffObject;

	public bool On;

	private void Start()
	{
	}

	public void SetOn()
	{
		SetState(true);
	}

	public void SetOff()
	{
		SetState(false);
	}

	public void SetState(bool IsOn)
	{
		On = IsOn;
		OnObject.SetActive(On);
		OffObject.SetActive(!On);
	}

	public void Toggle()
	{
		On = !On;
		OnObject.SetActive(On);
		OffObject.SetActive(!On);
	}

	private void Update()
	{
	}
}
