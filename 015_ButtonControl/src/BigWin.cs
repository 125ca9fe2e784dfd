/*
 * Plays the big-win sequence, which opens a chest, shakes the camera, sprays coins and counts the
 * win up on up to five digit sprites, then closes the chest and returns the engine to ResetSpin.
 * OpenCloseChest(true, amm) runs the opening and starts LoopThroughBigWin. That coroutine calls
 * SetVars on each count step, and SetVars lays out the digits and calls CalcDisplayNumbers to fill
 * them in. The closing branch sets count to amm so the count-up finishes on the final value.
 * count, numSet and minusNum are shared state between these coroutines and methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SlotEngineControl;
using Slot_Type_SetUp_Control;

public class BigWin : MonoBehaviour
{

  /// <summary>
  /// Number of coins to spawn, chosen by OpenCloseChest from the size of the win.
  /// </summary>
  public int coinMax;
  public Sprite num_0;
  public Sprite num_1;
  public Sprite num_2;
  public Sprite num_3;
  public Sprite num_4;
  public Sprite num_5;
  public Sprite num_6;
  public Sprite num_7;
  public Sprite num_8;
  public Sprite num_9;
  /// <summary>
  /// When set during the coin spray, the spawn loop stops early.
  /// </summary>
  public bool endBigWin;

  private SlotGameEngine slotEngine;
  private Slot_Type_SetUp slotSetUp;
  private FadingSprite blackFade;
  private TextFile textFile;

  private GameObject coin;
  private GameObject winImg_Nums;
  private Animation thisAnim;
  private Animation cam;
  private Animation bigWinTxt;

  private Transform coinStart;
  /// <summary>
  /// Ordered from the ten-thousands digit (Num_4) at index 0 down to the units digit (Num_0) at
  /// index 4, matching how CalcDisplayNumbers walks the places.
  /// </summary>
  private SpriteRenderer[] spriteRendArr = new SpriteRenderer[5];


  /// <summary>
  /// Delay between count-up steps. Larger wins get shorter delays so the count-up does not drag.
  /// </summary>
  private float countTime = 0.000010f;
  private int minusNum;
  private int numSet = 0;
  private int count;

  private GameObject numImg_0;
  private GameObject numImg_1;
  private GameObject numImg_2;
  private GameObject numImg_3;
  private GameObject numImg_4;
  private GameObject comma;

  /// <summary>
  /// Set by the closing branch so the automatic close at the end of the opening does not start a
  /// second close.
  /// </summary>
  private bool chestIsClosing;


  void Start()
  {
    textFile = GameObject.Find("Text").GetComponent<TextFile>();
    slotSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp>();
    slotEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotGameEngine>();
    blackFade = GameObject.Find("BlackFade_Hold").transform.Find("BlackFade").GetComponent<FadingSprite>();

    coin = slotSetUp.coin;
    winImg_Nums = transform.Find("Win_Num_Imgs").gameObject;
    coinStart =  transform.Find("3D_Chest").transform.Find("CoinStart");
    thisAnim = GetComponent<Animation>();
    bigWinTxt = transform.Find("BigWinTxt").GetComponent<Animation>();
    cam = GameObject.Find("Main Camera").GetComponent<Animation>();

    bigWinTxt.gameObject.GetComponent<SpriteRenderer>().sprite = textFile.GetSprite("Big win");
    

    spriteRendArr[0] = winImg_Nums.transform.Find("Num_4").GetComponent<SpriteRenderer>();
    spriteRendArr[1] = winImg_Nums.transform.Find("Num_3").GetComponent<SpriteRenderer>();
    spriteRendArr[2] = winImg_Nums.transform.Find("Num_2").GetComponent<SpriteRenderer>();
    spriteRendArr[3] = winImg_Nums.transform.Find("Num_1").GetComponent<SpriteRenderer>();
    spriteRendArr[4] = winImg_Nums.transform.Find("Num_0").GetComponent<SpriteRenderer>();

    numImg_0 = winImg_Nums.transform.Find("Num_0").gameObject;
    numImg_1 = winImg_Nums.transform.Find("Num_1").gameObject;
    numImg_2 = winImg_Nums.transform.Find("Num_2").gameObject;
    numImg_3 = winImg_Nums.transform.Find("Num_3").gameObject;
    numImg_4 = winImg_Nums.transform.Find("Num_4").gameObject;
    comma = winImg_Nums.transform.Find("Comma").gameObject;
  }

  /// <summary>
  /// Bigger wins get more coins and a faster count: under 100 gives 25 coins at 0.75 s per step,
  /// and under 100000 gives 100 coins at 0.00001 s per step.
  /// </summary>
  public IEnumerator OpenCloseChest(bool openClose, int amm)
  {

    if(amm < 100)
    {
      countTime = 0.75f;
      coinMax = 25;
    }
    else if(amm < 1000)
    {
      countTime = 0.1f;
      coinMax = 50;
    }
    else if(amm < 10000)
    {
      countTime = 0.05f;
      coinMax = 75;
    }
    else if(amm < 100000)
    {
      countTime = 0.00001f;
      coinMax = 100;
    }

    yield return new WaitForSeconds(0.1f);

    if(openClose)
    { 
      chestIsClosing = false;


      // Resets the display to a single centred 0 before the chest opens.
      numImg_0.GetComponent<SpriteRenderer>().sprite = num_0;
      numImg_1.GetComponent<SpriteRenderer>().sprite = num_0;
      numImg_2.GetComponent<SpriteRenderer>().sprite = num_0;
      numImg_3.GetComponent<SpriteRenderer>().sprite = num_0;
      numImg_4.GetComponent<SpriteRenderer>().sprite = num_0;
      numImg_0.gameObject.transform.localPosition = new Vector3(0, 0, 0);
      numImg_1.SetActive(false);
      numImg_2.SetActive(false);
      numImg_3.SetActive(false);
      numImg_4.SetActive(false);
      comma.gameObject.SetActive(false);


      blackFade.gameObject.SetActive(true);
      blackFade.fadeMax = 0.8f;
      blackFade.fadeType = "FadeIn";
      blackFade.gameObject.transform.localPosition  = new Vector3(0, 0, -3);
      cam.Play("Cam_Shake");
      // A stored preference of 0 means vibration is on; the Sound checks below follow the same
      // rule.
      if(PlayerPrefs.GetInt("Vibrate") == 0) {Handheld.Vibrate();}
      

      thisAnim.Play("BigWin_In");

      yield return new WaitForSeconds(0.5f);
      if(PlayerPrefs.GetInt("Sound") == 0) {slotSetUp.soundSource_2.clip = slotSetUp.chestOpen; slotSetUp.soundSource_2.Play();}

      // Waits for the intro animation to finish before the count-up and the coin spray begin.
      yield return new WaitForSeconds(thisAnim["BigWin_In"].length);
      bigWinTxt.Play("BigWinTxtBounce");
      count = 0;
      StartCoroutine(LoopThroughBigWin(amm));
      if(PlayerPrefs.GetInt("Sound") == 0) {slotSetUp.soundSource_1.clip = slotSetUp.trumpet; slotSetUp.soundSource_1.Play();}
      if(PlayerPrefs.GetInt("Sound") == 0) {slotSetUp.soundSource_2.clip = slotSetUp.applause; slotSetUp.soundSource_2.Play();}
      

      // SpawnCoins
      for (int i = 0; i < coinMax; i++)
      {
        GameObject coinSpawn;
        // Each coin starts at the chest's CoinStart point and gets a random sideways and upward
        // force, for example X in -5000..4999 and Y in 8000..12999.
        coinSpawn = Instantiate(coin, coinStart.position, coin.transform.rotation);
        coinSpawn.GetComponent<Coin_Obj>().bigWinCoin = true;
        int RandomX = Random.Range(-5000, 5000);
        int RandomY = Random.Range(8000, 13000);
        coinSpawn.GetComponent<Rigidbody>().AddForce(RandomX, RandomY, 0);
        coinSpawn.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds (0.05f);
        // Setting i to coinMax makes the loop condition fail, so spawning ends after this coin.
        if(endBigWin){  i = coinMax; }
      }

      

      yield return new WaitForSeconds(3f);

      if (!chestIsClosing) 
      {
        // Closes automatically 3 seconds after the last coin unless a close is already underway.
        StartCoroutine(OpenCloseChest(false, amm));
      }

    }
    else
    {
      chestIsClosing = true;
      // The count-up loop adds 27 after its wait, so setting count to amm pushes it past amm. The
      // loop then exits and shows the exact final amount.
      count = amm;
      Debug.Log("Count = " + count);
      yield return new WaitForSeconds(1f);

      bigWinTxt.Stop("BigWinTxtBounce");
      blackFade.gameObject.SetActive(true);
      blackFade.fadeMax = 0f;
      blackFade.fadeType = "FadeOut";
      thisAnim.Play("BigWin_Out"); 
      if(PlayerPrefs.GetInt("Sound") == 0) {slotSetUp.soundSource_2.clip = slotSetUp.chestClose; slotSetUp.soundSource_2.Play();}
      

      yield return new WaitForSeconds(thisAnim["BigWin_Out"].length);
      
      // Hands control back to the slot engine. Deactivating the object stops any coroutines still
      // running on it.
      slotEngine.GameState.State = Model.State.ResetSpin;
      endBigWin = false;
      gameObject.SetActive(false);
      
    }

  }

  /// <summary>
  /// Counts up in steps of 27, then shows the exact amount. For amm = 100, it shows 0, 27, 54 and
  /// 81; count then becomes 108, which is more than 100, so the loop exits and 100 is drawn.
  /// </summary>
  public IEnumerator LoopThroughBigWin(int amm)
  {
    count = 0;
    while(count <= amm)
    {
      // CalcDisplayNumbers uses numSet and minusNum as running state, so both are reset to the
      // leftmost place before each redraw.
      numSet = 0;
      minusNum = 1;
      SetVars(count);
      yield return new WaitForSeconds(countTime);
      count += 27;
    }
    numSet = 0;
    minusNum = 1;
    SetVars(amm);
  }

  private void SetVars(int amm)
  {
    // Every digit is first set to 0 and shown. CalcDisplayNumbers stops once the remainder reaches
    // zero, so trailing digits keep this 0.
    numImg_0.GetComponent<SpriteRenderer>().sprite = num_0;
    numImg_1.GetComponent<SpriteRenderer>().sprite = num_0;
    numImg_2.GetComponent<SpriteRenderer>().sprite = num_0;
    numImg_3.GetComponent<SpriteRenderer>().sprite = num_0;
    numImg_4.GetComponent<SpriteRenderer>().sprite = num_0;
    numImg_0.SetActive(true);
    numImg_1.SetActive(true);
    numImg_2.SetActive(true);
    numImg_3.SetActive(true);
    numImg_4.SetActive(true);
    comma.SetActive(true);

    // Hides unused leading digits and shifts the visible ones so the number stays centred. The
    // comma appears only for four- and five-digit amounts.
    if(amm < 10)
    {
      numImg_0.transform.localPosition = new Vector3(0f, 0f, 0f);
      numImg_1.SetActive(false);
      numImg_2.SetActive(false);
      numImg_3.SetActive(false);
      numImg_4.SetActive(false);
      comma.SetActive(false);
    }

    else if(amm < 100)
    {
      comma.SetActive(false);
      numImg_4.SetActive(false);
      numImg_3.SetActive(false);
      numImg_2.SetActive(false);

      numImg_1.transform.localPosition = new Vector3(-0.352f, 0f, 0f);
      numImg_0.transform.localPosition = new Vector3(0.218f, 0f, 0f);
    }

    else if(amm < 1000)
    {
      comma.SetActive(false);
      numImg_4.SetActive(false);
      numImg_3.SetActive(false);
      
      numImg_2.transform.localPosition = new Vector3(-0.669f, 0f, 0f);
      numImg_1.transform.localPosition = new Vector3(-0.068f, 0f, 0f);
      numImg_0.transform.localPosition = new Vector3(0.527f, 0f, 0f);
    }

    else if(amm < 10000)
    {
      
      numImg_4.SetActive(false);
      
      numImg_0.transform.localPosition = new Vector3(0.868f, 0f, 0f);
      numImg_1.transform.localPosition = new Vector3(0.273f, 0f, 0f);
      numImg_2.transform.localPosition = new Vector3(-0.328f, 0f, 0f);
      numImg_3.transform.localPosition = new Vector3(-1.086f, 0f, 0f);
      comma.transform.localPosition = new Vector3(-0.708f, -0.307f, 0);
    }

    else if(amm < 100000)
    { 
      numImg_0.transform.localPosition = new Vector3(1.183f, 0f, 0f);
      numImg_1.transform.localPosition = new Vector3(0.588f, 0f, 0f);
      numImg_2.transform.localPosition = new Vector3(-0.013f, 0f, 0f);
      numImg_3.transform.localPosition = new Vector3(-0.771f, 0f, 0f);
      numImg_4.transform.localPosition = new Vector3(-1.371f, 0f, 0f);
      comma.transform.localPosition = new Vector3(-0.421f, -0.307f, 0);
    }

    CalcDisplayNumbers(amm);
  }


  /// <summary>
  /// Writes one decimal place per call, starting with ten-thousands, where minusNum is 1. The
  /// comparisons against 90000/minusNum down to 10000/minusNum find the digit for the place worth
  /// 10000/minusNum, and that amount is subtracted. For 1234, the calls give 0, then 1 (remainder
  /// 234), then 2, then 3, then 4 into Num_4 through Num_0.
  /// </summary>
  private void CalcDisplayNumbers(int amm)
  {
    SpriteRenderer numSpriteRend = null;
    // Picks the renderer for the current place. The break means the body runs at most once.
    while(numSet < spriteRendArr.Length)
    {
      numSpriteRend = spriteRendArr[numSet];
      break;
    }
    if(amm >= 90000/minusNum)
    {
      numSpriteRend.sprite = num_9;
      amm -= 90000/minusNum;
    }  
    else if(amm >= 80000/minusNum)
    {
      numSpriteRend.sprite = num_8;
      amm -= 80000/minusNum;
    }
    else if(amm >= 70000/minusNum)
    {
      numSpriteRend.sprite = num_7;
      amm -= 70000/minusNum;
    }
    else if(amm >= 60000/minusNum)
    {
      numSpriteRend.sprite = num_6;
      amm -= 60000/minusNum;
    }
    else if(amm >= 50000/minusNum)
    {
      numSpriteRend.sprite = num_5;
      amm -= 50000/minusNum;
    }
    else if(amm >= 40000/minusNum)
    {
      numSpriteRend.sprite = num_4;
      amm -= 40000/minusNum;
    }
    else if(amm >= 30000/minusNum)
    {
      numSpriteRend.sprite = num_3;
      amm -= 30000/minusNum;
    }
    else if(amm >= 20000/minusNum)
    {
      numSpriteRend.sprite = num_2;
      amm -= 20000/minusNum;
    }
    else if(amm >= 10000/minusNum)
    {
      numSpriteRend.sprite = num_1;
      amm -= 10000/minusNum;
    }
    else
    {
      numSpriteRend.sprite = num_0;
    }

    // Moves to the next smaller place only while a remainder is left and the units digit has not
    // yet been written.
    if(amm > 0 && numSet < spriteRendArr.Length - 1)
    {
      numSet++;
      minusNum = minusNum * 10;
      CalcDisplayNumbers(amm);
    }
  }


}
