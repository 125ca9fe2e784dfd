/*
 * Cycles the symbol display forever in three 1.5-second phases: static symbols, the first animated
 * set, then the second animated set.
 */
using UnityEngine;
using System.Collections;

public class ShowSymbols : MonoBehaviour 
{
	public AnimateSymbol[] animSyms = new AnimateSymbol[3];
	public AnimateSymbol[] animSyms2 = new AnimateSymbol[3];

	public GameObject normalSymbols;

	public GameObject animateSymbols;

	public GameObject animateSymbols2;

	private void Start()
	{
		StartCoroutine(AnimateSymbols());
	}

	private IEnumerator AnimateSymbols()
	{
		normalSymbols.SetActive(true);
		yield return GameEngine.Get(1.5f);

		normalSymbols.SetActive(false);
		animateSymbols.SetActive(true);
		// Each symbol gets its own coroutine, so every symbol in the set animates at the same
		// time.
		for(int s=0; s<animSyms.Length; s++)
		{
			StartCoroutine(animSyms[s].AnimateThisSymbol());
		}
		yield return GameEngine.Get(1.5f);

		animateSymbols.SetActive(false);
		animateSymbols2.SetActive(true);
		for(int s=0; s<animSyms2.Length; s++)
		{
			StartCoroutine(animSyms2[s].AnimateThisSymbol());
		}
		yield return GameEngine.Get(1.5f);

		animateSymbols2.SetActive(false);

		// Starts the next 4.5-second cycle as a fresh coroutine instead of looping.
		StartCoroutine(AnimateSymbols());
	}
}
