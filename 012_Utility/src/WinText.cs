/*
 * Holds a win text reference and publishes the last started instance through the static Instance
 * field.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinText : MonoBehaviour
{
	public static WinText Instance;

	public Text TargetText;

	private void Start()
	{
		Instance = this;
	}

	private void Update()
	{
	}
}
