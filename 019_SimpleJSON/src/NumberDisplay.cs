/*
 * Shows a number as two digit images, drawing each digit's sprite from NumberMap in its lit or
 * unlit form; the last number is kept so SwitchOn and SwitchOff can redraw it in the new power
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberDisplay : MonoBehaviour 
{
	public Image N1;
	public Image N2;
	public bool Power_On;

	private int CurrentNumber;

	public void SetNumber(int num)
	{
		CurrentNumber = num;

		string val = num.ToString();

		if (val.Length == 2)
		{
			N1.sprite = NumberMap.Instance.GetSprite(val[0].ToString(), Power_On);
			N2.sprite = NumberMap.Instance.GetSprite(val[1].ToString(), Power_On);
		}

		// A one-character value is padded with a leading "0", e.g. 7 shows 0 and 7; three or more
		// characters, such as 100, leave both images unchanged.
		if (val.Length == 1)
		{
			N1.sprite = NumberMap.Instance.GetSprite("0", Power_On);
			N2.sprite = NumberMap.Instance.GetSprite(val[0].ToString(), Power_On);
		}
	}

	//Power on
	public void SwitchOn()
	{
		Power_On = true;
		SetNumber(CurrentNumber);
	}

	//Power off
	public void SwitchOff()
	{
		Power_On = false;
		SetNumber(CurrentNumber);
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
