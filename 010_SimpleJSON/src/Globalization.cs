/*
 * Chooses, in Start, the WordSet from the inspector-filled list whose Language matches the
 * selected one.
 */
using UnityEngine;
using System.Collections.Generic;

public class Globalization : MonoBehaviour {
	public Common.Languages Language;
	public List<WordSet> WordSets = new List<WordSet>();
	
	public WordSet WordSet;

	void Start () {
		WordSet = GetWordSet();
	}

	WordSet GetWordSet () {
		foreach (WordSet set in WordSets) {
			if (set.Language == Language) {
				return set;
			}
		}
		// Throws when no set matches, so a missing language fails at Start.
		throw new System.Exception("Word set not found for " + Language);
	}
}

[System.Serializable]
public class WordSet {
	public Common.Languages Language;
	public string Text1;
}
