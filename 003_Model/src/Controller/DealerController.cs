/*
 * Drives the on-screen dealer hand for a blackjack table. Each AddCard call places a card sprite
 * under the hand object, either on top of a face-down placeholder made by AddBlank or at the next
 * offset slot. It then animates the card into place and recomputes the total shown on the hand's
 * first child. ResetHand clears the hand and that total, and UpdateHand replaces the model hand
 * whose cards give the total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Controller
{
	public class DealerController : MonoBehaviour 
	{

		public				SoundController soundCont;
		public GameObject CardPrefab;
		public GameObject HandGameObject;
		public int HorizontalOffset;
		public int VerticalOffset;
		public Canvas canvas;

		private Model.Dealer _Dealer;

		public Model.Dealer Dealer
		{
			get { return _Dealer; }
			set { _Dealer = value; }
		}

		// Use this for initialization
		void Start () {
			// Scales the inspector offsets by the canvas scale so the slot spacing matches screen
			// units. AddCard and AddBlank depend on these scaled values, so Start must run first.
			HorizontalOffset =  (int)Mathf.Floor(HorizontalOffset * canvas.GetComponent<RectTransform>().localScale.x);
			VerticalOffset = (int)Mathf.Floor(VerticalOffset * canvas.GetComponent<RectTransform>().localScale.x);
		}

		private IEnumerator updateDealerTotal()
		{
			yield return new WaitForSeconds(.5f);
			//All cards besides the total display.
			int cardCount = HandGameObject.transform.childCount - 1;
			int aceCount = 0;
			int total = 0;
			for(int i = 0; i < cardCount; i++)
			{
				if(Dealer.Hand.Cards.Count > i)
				{
					if(Dealer.Hand.Cards[i].Rank == 1)
						aceCount++;
					else if(Dealer.Hand.Cards[i].Rank > 10)
						total += 10;
					else
						total += Dealer.Hand.Cards[i].Rank;
				}
			}

			//Calculate through blackjack logic with guaranteed optimal ace values.
			for(int i = 0; i < aceCount; i++)
			{
				// An ace counts as 11 only if the remaining aces can still count as 1 without
				// passing 21. For a total of 5 with two aces: 5+11+1=17 gives 16, then 16+11=27
				// gives 17.
				if(total + 11 + (aceCount - (i + 1)) > 21)
		       		total += 1;
				else
					total += 11;
			}
			GameObject totalCard = HandGameObject.transform.GetChild(0).gameObject;
			totalCard.transform.GetChild(0).GetComponent<Text>().text = total.ToString();
			totalCard.SetActive(true);
		}

		public IEnumerator AddCard(Model.Card card)
		{
			yield return new WaitForSeconds(.5f);
			soundCont.PlaySound_2("Card");
			GameObject myObj = Instantiate(CardPrefab, this.gameObject.transform.position, Quaternion.identity);
			myObj.transform.SetParent(HandGameObject.transform, false);
			myObj.GetComponent<Image>().overrideSprite = CardLib.Instance.Lib[(int)card.suit][card.Rank - 1];
			Vector3 targetPos = this.transform.position;
			// A placeholder is looked up by name anywhere in the scene. Renaming it to BlankUsed
			// keeps later calls from reusing it.
			GameObject blankCard = GameObject.Find("BlankCard");
			if (blankCard != null)
			{
				myObj.transform.position = blankCard.transform.position;
				targetPos = blankCard.transform.position;
				blankCard.name = "BlankUsed";
			}
			else
			{
				// With one model card, the children are the total display plus this card, so the
				// offset is one step.
				if (Dealer.Hand.Cards.Count == 1)
	        		targetPos.x += (HandGameObject.transform.childCount - 1) * HorizontalOffset;
				else
					targetPos.x += (HandGameObject.transform.childCount - 2) * HorizontalOffset;
	        	targetPos.y -= VerticalOffset;
			}
			// Runs alongside the slide animation rather than waiting for it to finish.
			StartCoroutine(updateDealerTotal());
	        yield return StartCoroutine(myObj.GetComponent<Animation.Lerp>().StartLerping(targetPos));
		}
		public IEnumerator AddBlank()
		{
			GameObject blankCard = Instantiate(CardPrefab, this.gameObject.transform.position, Quaternion.identity);
			blankCard.name = "BlankCard";
			blankCard.transform.SetParent(HandGameObject.transform, false);
			blankCard.GetComponent<Image>().overrideSprite = CardLib.Instance.CardBack;
			Vector3 targetPos = this.transform.position;
	       	// Counts the new placeholder itself, so the slot index matches its position among the
	       	// children.
	       	targetPos.x += (HandGameObject.transform.childCount - 1) * HorizontalOffset;
	        targetPos.y -= VerticalOffset;
	        yield return StartCoroutine(blankCard.GetComponent<Animation.Lerp>().StartLerping(targetPos));
		}
		public void UpdateHand(Model.Hand hand)
		{
			Dealer.Hand = hand;
		}

		public void ResetHand()
		{
			List<GameObject> cardsInHand = new List<GameObject>();
			// Starts at 1 so the total display survives the reset.
			for(int i = 1; i < HandGameObject.transform.childCount; i++)
			{
				cardsInHand.Add(HandGameObject.transform.GetChild(i).gameObject);
			}
			foreach (var card in cardsInHand)
			{
				GameObject.Destroy(card);
			}
			HandGameObject.transform.GetChild(0).gameObject.SetActive(false);
			HandGameObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().text = "";
		}
	}
}
