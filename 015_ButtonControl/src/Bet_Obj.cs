/*
 * Lets the player raise or lower coins per line in steps of Player.holdCoinSize, between one and
 * three steps, and shows the resulting total bet as two digit sprites. AddOrMinusBet changes
 * player.coinsPerLine and updates the two button flags and sprites, then calls DisplayBet.
 * DisplayBet multiplies coinsPerLine by Slot_Type_SetUp.payLinesTot and changes the digit sprites
 * only when that total is 25, 50 or 75.
 */
using UnityEngine;
using PlayerControl;
using Slot_Type_SetUp_Control;

public class Bet_Obj : MonoBehaviour
{
  //* PRIVATE VARS ************************* 

  private Player player;
  private SpriteRenderer addBet_Btn;
  private SpriteRenderer minusBet_Btn;
  private SpriteRenderer numImg_0;
  private SpriteRenderer numImg_1;


  //* PUBLIC VARS ************************* 
  //* Set via the inspector

  public Sprite num_0;
  public Sprite num_2;
  public Sprite num_5;
  public Sprite num_7;
  
  public Sprite plusBtn_Up;
  public Sprite minusBtn_Up;
   
  public bool addIsFull;
  public bool minusIsFull;

  void Start()
  {
    player = GameObject.Find("Player").GetComponent<Player>();
    addBet_Btn = GameObject.Find("AddBet_Btn").transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
    minusBet_Btn = GameObject.Find("MinusBet_Btn").transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
    numImg_0 = transform.Find("Num_0").GetComponent<SpriteRenderer>();
    numImg_1 = transform.Find("Num_1").GetComponent<SpriteRenderer>();
  }

  /// <summary>
  /// True adds one step and false removes one. Each press clears the opposite limit flag and puts
  /// the opposite button back to its up sprite, since a move away from one limit leaves room to
  /// move back.
  /// </summary>
  public void AddOrMinusBet(bool addOrMinus)
  {
    if(addOrMinus)
    {
      //* Plus BET
      minusIsFull = false;
      minusBet_Btn.sprite = minusBtn_Up;
      // The cap is three steps, and addIsFull is set once that cap is reached.
      if(player.coinsPerLine < Player.holdCoinSize * 3) {player.coinsPerLine += Player.holdCoinSize;}
      if(player.coinsPerLine == Player.holdCoinSize * 3) {addIsFull = true;}
      
    }
    else
    {
      //* Minus BET
      addIsFull = false;
      addBet_Btn.sprite = plusBtn_Up;
      // The floor is one step, so the bet never drops to zero, and minusIsFull is set once the
      // floor is reached.
      if(player.coinsPerLine > Player.holdCoinSize) {player.coinsPerLine -= Player.holdCoinSize;}
      if(player.coinsPerLine == Player.holdCoinSize) {minusIsFull = true;}
     
    }
    
    DisplayBet();

  }

  /// <summary>
  /// For any other total, neither sprite is changed and the previous digits stay on screen.
  /// </summary>
  public void DisplayBet()
  {
    if(player.coinsPerLine * Slot_Type_SetUp.payLinesTot == 25)
    {
      //* DISPLAY 2, 5
      numImg_1.sprite = num_2;
      numImg_0.sprite = num_5;
    }
    else if(player.coinsPerLine * Slot_Type_SetUp.payLinesTot == 50)
    {
      //* Display 5, 0
      numImg_1.sprite = num_5;
      numImg_0.sprite = num_0;
    }
    else if(player.coinsPerLine * Slot_Type_SetUp.payLinesTot == 75)
    {
      //* Display 7, 5
      numImg_1.sprite = num_7;
      numImg_0.sprite = num_5;
    }
  }
}
