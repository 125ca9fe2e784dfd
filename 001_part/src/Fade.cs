/*
 * Fades a black Image from opaque to clear on start. On request it fades back to black, calls
 * StartUp.SetPage with startUp.menuType, then clears again. Alpha moves 0.05 per step, so each
 * direction takes about 20 steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fade : MonoBehaviour {

	private float alpha = 1;
	private StartUp startUp;
	Image fadeTex;

	void Start()
	{
		startUp = GameObject.Find("StartUp").GetComponent<StartUp>();
		fadeTex = GetComponent<Image>();
		StartCoroutine(FadeInOut(false));
	}

	public IEnumerator FadeInOut(bool fadeOutIn)
	{
		if(!fadeOutIn) 
		{
			gameObject.SetActive(true);
			while(alpha > 0)
			{
				alpha -= 0.05f;
				yield return GameControl.Get(0.0001f);
				fadeTex.color = new Color(0,0,0,alpha);
			}
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
			while(alpha < 1)
			{
				alpha += 0.05f;
				yield return GameControl.Get(0.0001f);
				fadeTex.color = new Color(0,0,0,alpha);
			}
			startUp.SetPage(startUp.menuType);
			StartCoroutine(FadeInOut(false));
		}
	}
}
