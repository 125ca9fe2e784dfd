/*
 * Drives the player's side of a blackjack table in a Unity scene: it keeps a Player model holding
 * cash, bets and hands, and mirrors that state into text, card and result objects on a canvas.
 * Bets are placed through BetCash or ReBet and raised by Split, Double or Insurance. Cards arrive
 * one at a time through AddCard, and ShowGameResult settles the round. ResetHand then clears
 * everything for the next round. Both hand objects keep their counter box as child 0 with card
 * objects after it, and most spacing is a multiple of HorizontalOffset.
 */
using Component;
using Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using UI = UnityEngine.UI;
using Utility;

namespace Controller
{

    public class PlayerController : MonoBehaviour
    {
		//Controllers
		public CasinoGameEngine cGE;
        public GameController gC;
		public SoundController soundCont;
		
        //Prefabs
        public Transform DealerControllerTransform;
        public GameObject CardPrefab;

        //Game objects
        public GameObject BetGameObject;
        public GameObject HandGameObject;
        public GameObject SplitHandGameObject;
        public GameObject HandResult;
        public GameObject SplitHandResult;
        public GameObject BalanceGameObject;
        public GameObject WinGameObject;
        public Sprite notificationWin;
        public Sprite notificationLose;


        /// <summary>
        /// Local position of the main hand captured in Start, so ResetHand can put both hands back
        /// after a split has moved them apart.
        /// </summary>
        Vector3 _startHandPosition;

		//Bet Buttons
		public Component.BetButtonProperties[] betChips = new Component.BetButtonProperties[5];
		public BetButtonProperties allChip;
		public string[] coinDisplays = new string[5];
		public double[] coinSizes;
		public GameObject playBtn;

        /// <summary>
        /// Horizontal spacing between cards; Start rescales it once to the canvas, and split layout
        /// and result sizing are multiples of it.
        /// </summary>
        public int HorizontalOffset;

        //Model
        private Player _player = new Player("Not Found", 0);

        public Player Player
        {
            get { return _player; }
            set { _player = value; }
        }

        /// <summary>
        /// True once a split is shown; AddCard and ShowHandResult then send hand number 1 to the
        /// split-hand objects instead of the main hand.
        /// </summary>
        public bool _isSplit = false;
        /// <summary>
        /// Make updateBetText show a raised stake after Split, Double or Insurance; ResetHand
        /// clears all three.
        /// </summary>
        private bool _isSetSplit = false, _isDouble = false, _isSetInsurance = false;
        public Canvas canvas;


        /// <summary>
        /// Stake of the last settled round, saved by ShowGameResult before the bet is zeroed and
        /// placed again by ReBet.
        /// </summary>
        public double LastBetAmount { get; set; }

        public double TotalBet
        {
            get { return Player.Bet + Player.InGameBet; }
        }

        public double BetAmount
        {
            get { return Player.Bet; }
        }

        /// <summary>
        /// Size and x position of HandResult as laid out in the scene, read in Start before any
        /// resize, so ShowHandResult can scale from them each time.
        /// </summary>
        float _originalResultWidth;
        float _originalResultHeight;
        float _originalResultX;

        void Start()
        {
			// Scale the spacing by the canvas scale, rounding down: 60 at a scale of 0.5 becomes
			// 30.
			HorizontalOffset = (int) Mathf.Floor(HorizontalOffset * canvas.GetComponent<RectTransform>().localScale.x);
            _startHandPosition = HandGameObject.transform.gameObject.transform.localPosition;
            BetGameObject.GetComponent<Text>().text = "0";
            WinGameObject.GetComponent<Text>().text = "0";
            _originalResultWidth = HandResult.GetComponent<Image>().rectTransform.rect.width;
            _originalResultHeight = HandResult.GetComponent<Image>().rectTransform.rect.height;
            _originalResultX = HandResult.transform.GetComponent<RectTransform>().anchoredPosition3D.x;

            // cGE is looked up by object name here, so Login and SetPlayer depend on Start having
            // run first.
            cGE = GameObject.Find("CasinoEngine").GetComponent<CasinoGameEngine>();
        }

        public void Login(string playerToken){
            cGE.statusTxt.text = "Login NOw";
            cGE.StartLogin(playerToken);
        }

        public void SetPlayer()
        {
            Player = cGE.GetPlayerDetails();
        }
        /// <summary>
        /// Waits two seconds, then hands control to the game controller to start play.
        /// </summary>
        public IEnumerator StartGame()
        {
            yield return new WaitForSeconds(2f);
            gC.OnClickPlayGame();
        }
		
		/// <summary>
		/// Fills each bet chip with the matching size and display string from the configuration
		/// node. The maximum bet goes into the game controller.
		/// </summary>
		public void SetCoinSizesToArray(Utility.SimpleJSON.JSONNode result){
			Utility.SimpleJSON.JSONArray coinSizesArray = result["Configuration"]["CoinSizes"].AsArray;
			coinSizes = new double[coinSizesArray.Count];
			for(int i = 0; i < coinSizes.Length; i++){
				Debug.Log("count = " + i);
				// double.Parse throws on a missing or non-numeric entry; values are read with the
				// invariant culture, so a dot is always the decimal separator.
				coinSizes[i] = double.Parse(result["Configuration"]["CoinSizes"][i], CultureInfo.InvariantCulture);
				coinDisplays[i] = result["Configuration"]["CoinDisplays"][i];
				betChips[i].displayTxt.text = coinDisplays[i];
				betChips[i].BetAmount = coinSizes[i];
			}
			gC.betTotal = double.Parse(result["Configuration"]["MaxBet"], CultureInfo.InvariantCulture);
		}
		
        /// <summary>
        /// Splits the shown hand into two. Index 1 of hands is the original hand and index 0 the
        /// split hand. The method yields at once, and every animation runs in its own coroutine, so
        /// a caller waiting on it does not wait for the movement to finish.
        /// </summary>
        public IEnumerator SplitHand(List<Hand> hands)
        {
            UpdateHands(hands);

            _isSplit = true;

            //Move card from srtanding hand to standing split hand
            GameObject cardObj = HandGameObject.transform.GetChild(1).gameObject;
            cardObj.transform.SetParent(SplitHandGameObject.transform, false);

            Vector3 splitPos = transform.position;
            splitPos.x += -(5 * HorizontalOffset);

            SplitHandGameObject.transform.GetChild(0).gameObject.SetActive(true); //Show the split hand total value

            StartCoroutine(SplitHandGameObject.GetComponent<Animation.Lerp>().StartLerping(splitPos));

            // With the first card gone, child 1 is now the second card; it takes the moved card's
            // place so the remaining hand starts at the left.
            HandGameObject.transform.GetChild(1).transform.position = cardObj.transform.position;

            //Set original hand total = 1 card value
            HandGameObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().text = hands[1].Total.ToString();

            // With HorizontalOffset 30, the split hand slides to x - 150 and the main hand to x +
            // 150, and the split hand's new card lands at x - 120.
            Vector3 handPos = transform.position;
            handPos.x += 5 * HorizontalOffset;

            StartCoroutine(HandGameObject.GetComponent<Animation.Lerp>().StartLerping(handPos));

            //Deal a new card for split hand
            Vector3 splitCardPos = transform.position;
            splitCardPos.x += -(4 * HorizontalOffset);

            GameObject splitCard = Instantiate(CardPrefab, DealerControllerTransform.position, Quaternion.identity);
            splitCard.transform.SetParent(SplitHandGameObject.transform, false);
            splitCard.GetComponent<Image>().overrideSprite = CardLib.Instance.Lib[(int)hands[0].Cards[1].suit][hands[0].Cards[1].Rank - 1];

            //Set split hand total
            SplitHandGameObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().text = Player.Hands[0].Total.ToString();

            SplitHandGameObject.transform.GetChild(0).gameObject.transform.parent.gameObject.SetActive(true);

            StartCoroutine(splitCard.GetComponent<Animation.Lerp>().StartLerping(splitCardPos));

            //Deal a new card for original hand
            if (hands[1].Cards.Count > 1)
            {
                Vector3 handCardPos = transform.position;
                handCardPos.x += 6 * HorizontalOffset;

                GameObject handCard = Instantiate(CardPrefab, DealerControllerTransform.position, Quaternion.identity);
                handCard.transform.SetParent(HandGameObject.transform, false);
                handCard.GetComponent<Image>().overrideSprite = CardLib.Instance.Lib[(int)hands[1].Cards[1].suit][hands[1].Cards[1].Rank - 1];

                //Set original hand total
                HandGameObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().text = Player.Hands[1].Total.ToString();

                HandGameObject.transform.GetChild(0).gameObject.transform.parent.gameObject.SetActive(true);

                StartCoroutine(handCard.GetComponent<Animation.Lerp>().StartLerping(handCardPos));
            }
            yield break;
        }

        /// <summary>
        /// Rebuilds a split layout without animation, using the same ±5 offset positions as
        /// SplitHand.
        /// </summary>
        public void ReconstructSplit()
        {
            _isSplit = true;
            SplitHandGameObject.SetActive(true);


            Vector3 splitPos = transform.position;
            splitPos.x += -(5 * HorizontalOffset);
            SplitHandGameObject.transform.position = splitPos;

            Vector3 handPos = transform.position;
            handPos.x += 5 * HorizontalOffset;
            HandGameObject.transform.position = handPos;
        }

        public void UpdateHands(List<Hand> hands)
        {
            Player.Hands = hands;
        }

        /// <summary>
        /// Waits half a second so the total changes about when the dealt card arrives, then shows
        /// the counter box.
        /// </summary>
        public IEnumerator updateCounter(int total, GameObject target)
        {
            yield return new WaitForSeconds(0.5f);
            target.GetComponent<Text>().text = total.ToString();
            target.transform.parent.gameObject.SetActive(true);
        }

        /// <summary>
        /// Deals one card to hand number handNo, which is 1-based into Player.Hands. Each new card
        /// sits one offset further right than the last.
        /// </summary>
        public IEnumerator AddCard(Card card, int handNo)
        {
            soundCont.PlaySound_1("Card");
            GameObject target;

            if (_isSplit && handNo == 1)
            {
                target = SplitHandGameObject;
            }
            else
            {
                target = HandGameObject;
            }

            GameObject count = target.transform.GetChild(0).GetChild(0).gameObject;

            // The counter updates only if the hand already shows a card, so the first card dealt
            // leaves the total box hidden.
            if (target.transform.childCount > 1)
            {
                StartCoroutine(updateCounter(Player.Hands[handNo - 1].Total, count));
            }

            // Worked out before the card is added: with the counter and two cards present,
            // childCount is 3, so the new card lands 2 offsets right of the hand.
            int offset = (target.transform.childCount - 1) * HorizontalOffset;

            GameObject cardObj = Instantiate(CardPrefab, DealerControllerTransform.position, Quaternion.identity);
            cardObj.transform.SetParent(target.transform, false);
            cardObj.GetComponent<Image>().overrideSprite = CardLib.Instance.Lib[(int)card.suit][card.Rank - 1];

            Vector3 target_pos = target.transform.position;
            target_pos.x += offset;
            // Yielding on the lerp lets a caller wait for each card to finish moving before the
            // next is dealt.
            yield return StartCoroutine(cardObj.GetComponent<Animation.Lerp>().StartLerping(target_pos));
        }

        /// <summary>
        /// The result comes from the Player model; both labels refresh whether or not the bet went
        /// through.
        /// </summary>
        public bool BetCash(double amount)
        {
            bool isPlaceSuccess = Player.BetCash(amount);
            updateBetText();
            updateBalanceText();
            return isPlaceSuccess;
        }

        public bool ReBet()
        {
            bool isPlaceSuccess = Player.BetCash(LastBetAmount);
            updateBetText();
            updateBalanceText();
            return isPlaceSuccess;
        }

        /// <summary>
        /// Opens a round by adding an empty hand and calling BetCash(0) on the model, then
        /// refreshes the balance shown.
        /// </summary>
        public void StartHand()
        {
            Player.Hands.Add(new Hand());
            Player.BetCash(0);
            updateBalanceText();
        }

        public void ResetHand()
        {
            Player.Hands.Clear();


            _isSplit = false;
            _isDouble = false;
            _isSetSplit = false;
            _isSetInsurance = false;

            // The result badges are moved back out of the hands first, because the loops below
            // destroy every child after index 0 and would take the badges with them.
            if (HandGameObject.transform.childCount > 1)
            {
                HandResult.transform.SetParent(HandGameObject.transform.parent, false);
                HandResult.SetActive(false);
            }
            if (SplitHandGameObject.transform.childCount > 1)
            {
                SplitHandResult.transform.SetParent(SplitHandGameObject.transform.parent, false);
                SplitHandResult.SetActive(false);
            }
            // Counts down and stops before index 0, so the counter box survives. Destroy takes
            // effect at frame end, so childCount stays steady during the loop.
            for (int i = HandGameObject.transform.childCount - 1; i > 0; i--)
            {
                Destroy(HandGameObject.transform.GetChild(i).gameObject);
            }
            for (int i = SplitHandGameObject.transform.childCount - 1; i > 0; i--)
            {
                Destroy(SplitHandGameObject.transform.GetChild(i).gameObject);
            }

            //Reset counter and position
            HandGameObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().text = "";
            HandGameObject.transform.localPosition = _startHandPosition; // _startHandPosition = hand position at start
            HandGameObject.transform.GetChild(0).gameObject.SetActive(false); // all this does is turn off the inner counting box
            SplitHandGameObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().text = "";
            SplitHandGameObject.transform.GetChild(0).gameObject.SetActive(false);
            SplitHandGameObject.transform.localPosition = _startHandPosition;

            WinGameObject.GetComponent<Text>().text = "0";
        }

        /// <summary>
        /// LastBetAmount must be read before Bet is zeroed below, or ReBet would place nothing.
        /// Each hand is shown as complete, so a hand that did not win, push or bust shows LOSE.
        /// </summary>
        public IEnumerator ShowGameResult(double winAmount, double playerBalance)
        {
            LastBetAmount = Player.Bet;

            foreach (Hand hand in Player.Hands)
            {
                ShowHandResult(hand, true);
            }
            WinGameObject.GetComponent<Text>().text = winAmount.ToString("F2");
            UpdatePlayerBalance(playerBalance);
            Player.Bet = 0;
            Player.InGameBet = 0;
            updateBetText();
            AdController.UpdateBalance((float)playerBalance);
            yield break;
        }

        /// <summary>
        /// Picks a label and badge from the hand's outcome, checking blackjack first, then win,
        /// push and bust. During play, a hand with none of these leaves the badge hidden. Vibration
        /// happens when the Vibrate preference is 0, the value the settings screen stores for
        /// vibration on.
        /// </summary>
        public void ShowHandResult(Hand hand, bool isGameComplete)
        {
            bool isOverrideSprite = true;
            
			
			if (PlayerPrefs.GetInt("Vibrate") == 0){
				Handheld.Vibrate();
			}
			
			GameObject result;
            GameObject anchor;
            if (_isSplit && hand.HandNo == 1)
            {
                result = SplitHandResult;
                anchor = SplitHandGameObject;
            }
            else
            {
                result = HandResult;
                anchor = HandGameObject;
            }
            if (hand.IsBlackjack)
            {
				soundCont.PlaySound_3("Applause");
				soundCont.PlaySound_2("Trumpet");
                result.transform.Find("Text").GetComponent<Text>().text = "BLACK JACK";
                result.GetComponent<Image>().overrideSprite = notificationWin;
            }
            else if (hand.IsWin)
            {
				soundCont.PlaySound_2("Trumpet");
                result.transform.Find("Text").GetComponent<Text>().text = "WIN";
                result.GetComponent<Image>().overrideSprite = notificationWin;
            }
            else if (hand.IsPush)
            {
				soundCont.PlaySound_1("Loose");
                result.transform.Find("Text").GetComponent<Text>().text = "PUSH";
                result.GetComponent<Image>().overrideSprite = notificationWin;
            }
            else if (hand.IsBust)
            {
				soundCont.PlaySound_1("Loose");
                result.transform.Find("Text").GetComponent<Text>().text = "BUST";
                result.GetComponent<Image>().overrideSprite = notificationLose;
            }
            else if (isGameComplete)
            {
				soundCont.PlaySound_1("Loose");
                result.transform.Find("Text").GetComponent<Text>().text = "LOSE";
                result.GetComponent<Image>().overrideSprite = notificationLose;
            }
            else
            {
                isOverrideSprite = false;
            }
            if (isOverrideSprite)
            {
                //Move result game object under hand or split hand
                result.transform.SetParent(anchor.transform, false);

                //Resizse result object when there is a mix of game objects under hand or split hand
                RectTransform rect = result.GetComponent<Image>().rectTransform;
                // Once the badge is under the hand, childCount counts the counter, the badge and
                // the cards, so two cards give 4 and the original width. Each further card widens
                // the badge by one offset, and height scales to keep the aspect ratio.
                float newWidth = (_originalResultWidth) + HorizontalOffset * (anchor.transform.childCount - 4);
                float newHeight = _originalResultHeight * (newWidth / (_originalResultWidth));
                result.GetComponent<RectTransform>().sizeDelta = new Vector2(newWidth, newHeight);

                //Fix result object position
                Vector3 resultPosition = result.transform.GetComponent<RectTransform>().anchoredPosition3D;
                // The badge shifts right by half its extra width, using integer division: offset
                // 25 with 5 children moves it 12.
                resultPosition.x = _originalResultX + ((HorizontalOffset * (anchor.transform.childCount - 4)) / 2);

                result.transform.GetComponent<RectTransform>().anchoredPosition3D = resultPosition;

                //Show
                result.SetActive(true);
            }
        }

        public void PlaceInGameBet(double amount)
        {
            Player.InGameBet = amount;
        }

        public void UpdatePlayerBalance(double amount)
        {
            Player.Cash = amount;
            updateBalanceText();
        }

        /// <summary>
        /// Split and Double take one more stake from cash, and Insurance takes half a stake. The
        /// flag set here makes the bet label show the raised total.
        /// </summary>
        public void Split()
        {
            Player.Cash -= Player.Bet;
            _isSetSplit = true;
            updateBetText();
            updateBalanceText();
        }

        public void Insurance()
        {
            Player.Cash -= Player.Bet / 2;
            _isSetInsurance = true;
            updateBetText();
            updateBalanceText();
        }

        public void Double()
        {
            Player.Cash -= Player.Bet;
            _isDouble = true;
            updateBetText();
            updateBalanceText();
        }

        public void ClearBet()
        {
            Player.ResetBet();
            updateBetText();
            updateBalanceText();
        }

		public void updateBalanceText()
        {
            BalanceGameObject.GetComponent<Text>().text = Player.Cash.ToString("F2");
        }

        void updateBetText()
        {
            // A bet of 10 shows 20.00 after a double or split and 15.00 with insurance. Double and
            // split take precedence if both kinds of flag are set.
            if (_isDouble || _isSetSplit)
            {
                BetGameObject.GetComponent<Text>().text = (2 * Player.Bet).ToString("F2");
            }
            else if (_isSetInsurance)
            {
                double ins = Player.Bet / 2;
                BetGameObject.GetComponent<Text>().text = (Player.Bet + ins).ToString("F2");
            }
            else
            {
                BetGameObject.GetComponent<Text>().text = Player.Bet.ToString("F2");
            }
        }
    }

}
