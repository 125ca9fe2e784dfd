/*
 * Slides a panel in from below and back out. Awake parks MoveObject one rect height below the
 * origin. OpenMenu activates EnableObject and tweens the panel up to the origin with a speed
 * argument of 2. CloseMenu tweens the panel back down and deactivates EnableObject from the
 * completion callback.
 */
using UnityEngine;
using UnityEngine.Events;

public class SlideMenu : MonoBehaviour
{
	public GameObject EnableObject;

	public RectTransform MoveObject;

	private void Awake()
	{
		MoveObject.position = new Vector3(0f, 0f - MoveObject.rect.height);
	}

	private void Start()
	{
		EnableObject.SetActive(false);
	}

	private void Update()
	{
	}

	public void OpenMenu()
	{
		EnableObject.SetActive(true);
		EnumeratorManager.instance.AddMoveRectTransform(MoveObject, new Vector3(0f, 0f - MoveObject.rect.height), new Vector3(0f, 0f), 2f, false, true, true);
	}

	public void CloseMenu()
	{
		// Deactivation waits for the callback so the panel stays visible while it slides out.
		EnumeratorManager.instance.AddMoveRectTransform(MoveObject, new Vector3(0f, 0f), new Vector3(0f, 0f - MoveObject.rect.height), 2f, false, false, true, DisableMenu);
	}

	private void DisableMenu(object sender)
	{
		EnableObject.SetActive(false);
	}
}
