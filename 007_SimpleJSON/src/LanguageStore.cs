using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The strings are built when the store starts; GetText throws until a language is set.
/// </summary>
public class LanguageStore : MonoBehaviour
{
	static Dictionary<string, Dictionary<string, string>> LanguageDictionary;
	public static string CurrentLanguage;
	public static bool HasChanged;
	// Use this for initialization
	void Start ()
	{
		LanguageDictionary = new Dictionary<string, Dictionary<string, string>>();
		SetupLanguageStrings();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void SetCurrentLanguage(string lang)
	{
		CurrentLanguage = lang;
		// The first LanguageChanger to run Update clears this flag and counts the change, so every
		// LanguageChanger refreshes its labels.
		HasChanged = true;
	}

	void SetupLanguageStrings()
	{
		string lang = "English";
		// Add throws on a duplicate key, so this can run only once per language.
		LanguageDictionary.Add(lang, new Dictionary<string, string>());
		LanguageDictionary[lang].Add("splash_start_game", "Start Game");
		LanguageDictionary[lang].Add("button_back", "Back");
		LanguageDictionary[lang].Add("button_options", "Options");
		LanguageDictionary[lang].Add("button_deal", "Deal");
		LanguageDictionary[lang].Add("button_draw", "Draw");
		LanguageDictionary[lang].Add("button_collect", "Collect");
		LanguageDictionary[lang].Add("button_double", "Double");
		LanguageDictionary[lang].Add("button_help", "Help");
		LanguageDictionary[lang].Add("label_credits", "Credits");
		LanguageDictionary[lang].Add("label_win", "Win");
		LanguageDictionary[lang].Add("paytable_label_jacksorbetter", "Jacks or better");
		LanguageDictionary[lang].Add("paytable_label_2pairs", "2 Pairs");
		LanguageDictionary[lang].Add("paytable_label_3ofakind", "3 of a kind");
		LanguageDictionary[lang].Add("paytable_label_straight", "Straight");
		LanguageDictionary[lang].Add("paytable_label_flush", "Flush");
		LanguageDictionary[lang].Add("paytable_label_fullhouse", "Fullhouse");
		LanguageDictionary[lang].Add("paytable_label_4ofakind", "4 of a kind");
		LanguageDictionary[lang].Add("paytable_label_straightflush", "Straight Flush");
		LanguageDictionary[lang].Add("paytable_label_royalflush", "Royal Flush");
	}

	public static string GetText(string stringItem)
	{
		// Throws KeyNotFoundException when the language or key is missing.
		return LanguageDictionary[CurrentLanguage][stringItem];
	}
}
