using UnityEngine;

/// <summary>
/// Looks up on/off digit sprites by key; OnImages, OffImages and Keys are parallel arrays.
/// </summary>
public class NumberMap : MonoBehaviour 
{
	public static NumberMap Instance;
	public Sprite[] OnImages;
	public Sprite[] OffImages;
	public string[] Keys;

	//Get sprite from switch key
	public Sprite GetSprite(string Key, bool On = true)
	{
		// Returns null when no key matches.
		Sprite temp = null;

		for (int i = 0; i < Keys.Length; i++)
		{
			if (Key == Keys[i])
			{
				if (On == true)
				{
					temp = OnImages[i];
				}
				else
				{
					temp = OffImages[i];
				}

				break;
			}
		}

		return temp;
	}

	/// <summary>
	/// Set in Awake so displays can call GetSprite from their own Start.
	/// </summary>
	void Awake()
	{
		Instance = this;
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
