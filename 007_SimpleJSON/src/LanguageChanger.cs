/*
 * Refreshes the assigned Text labels from LanguageStore after each language change. A static
 * counter records every change flag, and each instance compares it with the count it last applied.
 * Labels and keys pair by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageChanger : MonoBehaviour
{
	public Text[] textObjects;
	public string[] languageKeys;

	private static int changeCount;
	private int seenChangeCount;

	// Use this for initialization
	void Start ()
	{
		seenChangeCount = changeCount;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (LanguageStore.HasChanged) 
		{
			LanguageStore.HasChanged = false;
			changeCount++;
		}
		if (seenChangeCount != changeCount) 
		{
			seenChangeCount = changeCount;
			for (int x = 0; x < textObjects.Length; x++) {
				textObjects[x].text = LanguageStore.GetText(languageKeys[x]);
			}
		}
	}
}
