/*
 * Flickers a set of images between on and off sprites at random intervals, looking up each image's
 * sprite in NumberMap by the key at the same index in Keys, so Keys needs at least as many entries
 * as ImageObj.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPower : MonoBehaviour 
{
	public Image[] ImageObj;
	public string[] Keys;
	public float OffTimeMin;
	public float OnTimeMin;
	public float OffTimeMax;
	public float OnTimeMax;
	public bool On = false;

	private float CurrentTime;
	private float targetTime;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		CurrentTime += Time.deltaTime;

		if (On == true)
		{
			if (CurrentTime >= targetTime)
			{
				for (int i = 0; i < ImageObj.Length; i++)
				{
					// !On is the state being switched to: in this branch On is still true, so the
					// off sprites are fetched before On flips.
					ImageObj[i].sprite = NumberMap.Instance.GetSprite(Keys[i], !On);
				}

				CurrentTime = 0;

				targetTime = Random.value * OffTimeMax + OffTimeMin;

				On = !On;
			}
		}
		else
		{
			if (CurrentTime >= targetTime)
			{
				for (int i = 0; i < ImageObj.Length; i++)
				{
					ImageObj[i].sprite = NumberMap.Instance.GetSprite(Keys[i], !On);
				}

				CurrentTime = 0;

				targetTime = Random.value * OnTimeMax + OnTimeMin;

				On = !On;
			}
		}
	}
}
