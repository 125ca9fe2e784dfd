/*
 * Reveals a five-card hand on start by calling FlipCard on each card's FlipableCard in order, half
 * a second apart.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HandBuilder : MonoBehaviour {

    public GameObject CardPrefab;
    public GameObject Card1;
    public GameObject Card2;
    public GameObject Card3;
    public GameObject Card4;
    public GameObject Card5;

	// Use this for initialization
	void Start () {
        StartCoroutine(FlipCards());
	}
	
	// Update is called once per frame
	void Update () {
    }

    private IEnumerator FlipCards()
    {
        Card1.GetComponent<FlipableCard>().FlipCard();
        // Each wait begins after the previous flip request, so the fifth card starts flipping 2
        // seconds after Start (four gaps of 0.5 seconds).
        yield return new WaitForSeconds(.5f);
        Card2.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.5f);
        Card3.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.5f);
        Card4.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.5f);
        Card5.GetComponent<FlipableCard>().FlipCard();
    }
}
