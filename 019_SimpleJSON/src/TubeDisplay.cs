/*
 * Draws DisplayNumber across the tube images one digit per tube, with leading zeros shown unlit.
 */
using UnityEngine;
using UnityEngine.UI;

public class TubeDisplay : MonoBehaviour
{
	
	public int DisplayNumber;
	public Image[] Tubes;
	public bool PowerOn = true;
	public void Refresh()
	{
		for (int i =0;i < Tubes.Length;i++)
		{
			Tubes[i].sprite = NumberMap.Instance.GetSprite("0", PowerOn);
		}
		string number = DisplayNumber.ToString();
		// Pads with zeros to the tube count. With 3 tubes, 42 becomes "042", and only tube 0 is an
		// unlit "0". A longer number shows only its first digits, so 1234 shows "123".
		if (number.Length < Tubes.Length)
		{
			int offset = Tubes.Length - number.Length;
			for (int i = 0; i < offset;i++)
			{
				number = "0" + number;
			}
		}
		// Once the first nonzero digit is found, every later digit, zeros included, follows
		// PowerOn. A value of 0 leaves all tubes unlit.
		bool GiveUp = false;
		for (int i = 0; i < Tubes.Length; i++)
		{
			if (GiveUp)
				Tubes[i].sprite = NumberMap.Instance.GetSprite(number[i].ToString(), PowerOn);
			else
			{
				if (number[i].ToString() != "0")
				{
					GiveUp = true;
					Tubes[i].sprite = NumberMap.Instance.GetSprite(number[i].ToString(), PowerOn);
				}
				else
				{
					Tubes[i].sprite = NumberMap.Instance.GetSprite(number[i].ToString(), false);
				}
			}
		}
		
	}
	
	public void SwitchOn()
	{
		PowerOn = true;
		Refresh();
	}
	
	public void SwitchOff()
	{
		PowerOn = false;
		Refresh();
	}
	
	private void Start()
	{
	
	}
	
	private void Update()
	{

	}
}
