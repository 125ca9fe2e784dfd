using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays its frames once on the object's Image, waitTime apart (the big-win image).
/// </summary>
public class AnimateSymbol : MonoBehaviour
{
	public Sprite[] symbolImgs = new Sprite[1];
	public float waitTime = 0.1f;

	public void StartAnimate()
	{
		StartCoroutine(AnimateThisSymbol());
	}

	private IEnumerator AnimateThisSymbol()
	{
		Image thisImg = GetComponent<Image>();

		for (int count = 0; count < symbolImgs.Length; count++)
		{
			thisImg.sprite = symbolImgs[count];
			yield return GameControl.Get(waitTime);
		}
	}
}
