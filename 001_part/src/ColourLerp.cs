/*
 * Cycles a sprite's colour through colArr entries 0, 1, 2 in a loop; SetSpd(false) slows the
 * easing and adds a one-second pause before each colour.
 */
using UnityEngine;
using System.Collections;

public class ColourLerp : MonoBehaviour {

	public Color[] colArr = new Color[3];
	private SpriteRenderer thisRend;
	public float speed;
	private int num;
	private bool inWin;

	void Start()
	{
		thisRend = GetComponent<SpriteRenderer>();
		StartCoroutine(LerpChip());
	}

	IEnumerator LerpChip()
	{
		// inWin is read once per cycle, so a SetSpd change applies from the next colour.
		if(inWin) yield return GameControl.Get(1f);
		while(thisRend.color != colArr[num])
		{
			thisRend.color = Color.Lerp(thisRend.color, colArr[num], Mathf.PingPong(Time.time, speed));
			yield return GameControl.Get(0.01f);
		}
		if(num < 2)
			num++;
		else
			num = 0;
		StartCoroutine(LerpChip());
	}

	public void SetSpd(bool fastOrSlow)
	{
		if(fastOrSlow)
		{
			inWin = false;
			speed = 0.1f;
		} else 
		{
			inWin = true;
			speed = 1f;
		}
	}
}
