/*
 * Opens the URL in link when the object is clicked.
 */
using UnityEngine;

public class CreditLink : MonoBehaviour {

	public string link;

	void OnMouseDown()
	{
		Application.OpenURL(link);
	}
}
