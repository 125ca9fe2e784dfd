/*
 * Drives the betting layout of a roulette board that has both 0 and 00. While the pointer is held,
 * a hit object follows it in world space, and DisplayBoardHighlights receives the collider it
 * touched. That method lights the cells the bet covers, records the bet slot in areaNum, and shows
 * the slot's stake and payout label. On release, Update passes hitObj, areaNum and the chosen chip
 * amount to GameControl.AddChip and plays a chip sound, but only while the game is started, idle,
 * not clearing, and no ad or menu is up. ShowWinAreas lights the winning numbers, and
 * ResetHighlights turns every highlight off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// DisplayBoardHighlights writes hitObj, areaNum, canDrop, inRelease and odds, and Update reads
/// them. The area named by the most recent call before the pointer is released is therefore the one
/// that receives the chip. Across this class, a number n from 1 to 36 is at highlight index n + 1,
/// 0 is at index 0 and 00 is at index 1. Indices 38 to 49 are the labels of the outside bets.
/// </summary>
public class GameBoard : MonoBehaviour
{
    /// <summary>
    /// Converts the pointer's screen position into the world point that the hit object and the mini
    /// map follow.
    /// </summary>
    public Camera mainCam;
    public StartUp startUp;
    public GameControl gameControl;
    /// <summary>
    /// touchHitObj follows the pointer and is sent back to local (0, 6) on release. It must have a
    /// direct child named CloseUpCam, which is looked up by name on each release and on each hit
    /// other than Release. betAreaAmmHold must have children named BetAreaTxt and OddsTxt that
    /// carry Text components, because Start reads them. miniMapHolder is parked at world (0, 10)
    /// when idle.
    /// </summary>
    public Transform touchHitObj, betAreaAmmHold, miniMapHolder;
    /// <summary>
    /// Last pointer position in world space. Only its x and y are used when positioning objects, so
    /// the z that the camera produces never reaches a transform.
    /// </summary>
    private Vector3 target;
    /// <summary>
    /// Transform of the droppable area last reported by DisplayBoardHighlights. Null means there is
    /// nothing to drop on. It is cleared after a chip is placed and when the Release area is hit,
    /// so a release with a null hitObj places nothing.
    /// </summary>
    public Transform hitObj;
    /// <summary>
    /// Indexed by a fixed layout: 0 for 0, 1 for 00, n + 1 for numbers 1 to 36, 38 to 40 for the
    /// three columns, 41 to 43 for the dozens, and 44 to 49 for the even-money bets. The code
    /// indexes up to 49, so the array assigned in the inspector must hold at least 50 GameObjects,
    /// each with a SpriteRenderer.
    /// </summary>
    public GameObject [] highlights = new GameObject[1];
    /// <summary>
    /// highlightCol is the hover color, and it is written back onto every highlight whenever the
    /// pointer moves to a different area. winCol is applied only by ShowWinAreas and stays on those
    /// sprites until that reset happens.
    /// </summary>
    public Color highlightCol, winCol;
    /// <summary>
    /// Stake shown for each bet slot, indexed by areaNum. Start replaces the array with 200 zeros,
    /// so any values set in the inspector are discarded. This class only reads it, to fill
    /// betAreaTxt.
    /// </summary>
    public float[] betAreaAmms = new float[1];

    /// <summary>
    /// areaNum is the bet slot id chosen by the last hit that matched a case, from 0 to 160. It is
    /// passed to AddChip and used as the index into betAreaAmms.
    /// </summary>
    int addChipCount, areaNum;
    /// <summary>
    /// True only when the last DisplayBoardHighlights call matched a bet area. Release leaves it
    /// unchanged, so clearing hitObj is what stops the same hover from dropping a second chip.
    /// </summary>
    bool canDrop;
    Text betAreaTxt, oddsTxt;
    /// <summary>
    /// inRelease turns on after the pointer rests on a droppable area, and the mini map follows the
    /// pointer only while it is on. touchingWhere records whether the press began right of world x
    /// = 0 and keeps that value for the whole drag.
    /// </summary>
    bool inRelease, touchingWhere;

    /// <summary>
    /// Looks up both labels by child name and parks the mini map off the board before the first
    /// frame.
    /// </summary>
    private void Start()
    {
        // 200 slots cover every areaNum the switch can produce; the highest is 160 for "00+2".
        betAreaAmms = new float[200];
        betAreaTxt = betAreaAmmHold.Find("BetAreaTxt").GetComponent<Text>();
        oddsTxt = betAreaAmmHold.Find("OddsTxt").GetComponent<Text>();
        // (0, 10) is the parking spot, used again on release and when the Release area is hit.
        miniMapHolder.position = new Vector2(0, 10);
    }

    /// <summary>
    /// Payout label of the last droppable area. It is copied to oddsTxt only when canDrop is true,
    /// so a hit that matches no case never shows it.
    /// </summary>
    string odds;
    /// <summary>
    /// Runs in two phases each frame. Drag tracking happens only inside the nested guards. Release
    /// handling runs whenever the button comes up, so positions are reset even when the guards
    /// fail.
    /// </summary>
    private void Update()
    {
        // All five conditions must hold before the board responds to drags: no ad showing, game
        // started, idle, no menu open, and no ad wait. Release re-checks the same set before
        // placing a chip.
        if (!AdController.Showing)
        {
            if (gameControl.gameStarted)
            {
                if (gameControl.idle)
                {
                    if (!MenuNoticeCred.menuOpen && !gameControl.adWait)
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            // ScreenToWorldPoint is given the mouse position, whose z is 0. Only x
                            // and y are then copied, so the hit object stays on the board plane.
                            target = mainCam.ScreenToWorldPoint(Input.mousePosition);
                            touchHitObj.position = new Vector2(target.x, target.y);

                            // The side is fixed at the moment of the press. For example, a press
                            // at x = 1.2 sets true, and dragging left of 0 afterwards does not
                            // change it.
                            if (target.x > 0)
                            {
                                touchingWhere = true;
                            }
                            else
                                touchingWhere = false;
                        }

                        // GetMouseButton is also true on the press frame, so the position set
                        // above is simply written again. Tracking continues each frame the button
                        // stays down.
                        if (Input.GetMouseButton(0))
                        {
                            target = mainCam.ScreenToWorldPoint(Input.mousePosition);
                            touchHitObj.position = new Vector2(target.x, target.y);

                            //flip the position of the mini map depending on where the player is touching
                            if (inRelease)
                            {
                                //whether the user is touching left or right side of board
                                if (!touchingWhere)
                                {
                                    // The press began on the left half. The mini map sits 3.5
                                    // units right of the pointer unless the pointer has reached x
                                    // = 4 or beyond, in which case it flips to 3.5 left. For
                                    // example, x = 2 places it at 5.5, and x = 5 places it at 1.5.
                                    if (target.x < 4)
                                    {
                                        // The mini map's y follows the pointer unchanged; only x
                                        // is offset.
                                        miniMapHolder.position = new Vector2(target.x + 3.5f, target.y);
                                    }
                                    else
                                        miniMapHolder.position = new Vector2(target.x - 3.5f, target.y);
                                }
                                else
                                {
                                    // The press began on the right half. The mini map sits 3.5
                                    // units left unless the pointer is at x = -4 or below, in
                                    // which case it flips right. For example, x = 1 places it at
                                    // -2.5, and x = -5 places it at -1.5.
                                    if (target.x > -4)
                                    {
                                        miniMapHolder.position = new Vector2(target.x - 3.5f, target.y);
                                    }
                                    else
                                        miniMapHolder.position = new Vector2(target.x + 3.5f, target.y);
                                }
                            }
                        }
                    }
                }
            }
        }

        // This runs on every button-up, inside the guards or not, so the hit object, mini map and
        // close-up camera never stay where the pointer left them.
        if (Input.GetMouseButtonUp(0))
        {
            // The hit object is reset in its parent's local space, while the mini map below is set
            // in world space.
            touchHitObj.localPosition = new Vector2(0, 6);
            miniMapHolder.position = new Vector2(0, 10);
            miniMapHolder.gameObject.SetActive(false);
            // Find searches only direct children by name. If CloseUpCam is missing, Find returns
            // null and this line throws.
            touchHitObj.transform.Find("CloseUpCam").gameObject.SetActive(false);
            // Clearing inRelease stops the mini map following on the next press until a droppable
            // area is hovered again.
            inRelease = false;

            // The gates are checked again here, so a release that arrives while an ad or menu is
            // up, or before the game starts, places no chip.
            if (!AdController.Showing && gameControl.gameStarted && gameControl.idle && !MenuNoticeCred.menuOpen && !gameControl.adWait)
            {
                // All three conditions are needed. canDrop can be left true from an earlier hover,
                // so the null check on hitObj is what blocks a stale drop.
                if (canDrop && !gameControl.isClearing && hitObj != null)
                {
                    // Turns the highlights off before the chip is placed; their colors are left as
                    // they are.
                    ResetHighlights();
                    // The arguments are evaluated now, so the hitObj cleared two lines below still
                    // reaches AddChip as the current transform. The coroutine runs on this
                    // MonoBehaviour.
                    StartCoroutine(gameControl.AddChip(hitObj, areaNum, gameControl.chosenChipAmm));
                    startUp.PlaySound("Chip");
                    // Once cleared, the next DisplayBoardHighlights call takes its null branch and
                    // adopts the new collider directly.
                    hitObj = null;
                }
            }
        }
    }

    //highlight the winning area(s) of the board
    public void ShowWinAreas(string[] wins)
    {
        // Same length as wins, with each entry starting at 0. A string matching no case below
        // keeps that 0, so it lights the 0 cell.
        int[] winNums = new int[wins.Length];

        // Maps result strings to highlight indices: "0" to 0, "00" to 1, and "n" to n + 1. For
        // example, {"17", "00"} becomes {18, 1}. An empty array does nothing in either loop.
        for (int h = 0; h < wins.Length; h++)
        {
            //turn the win array (a string array) into an int array
            switch (wins[h])
            {
                // The two zero cells take indices 0 and 1, which pushes every numbered cell up by
                // one.
                case "0":
                    winNums[h] = 0;
                    break;
                case "00":
                    winNums[h] = 1;
                    break;
                // From here, each number n goes to index n + 1. For example, "1" becomes 2 and
                // "12" becomes 13.
                case "1":
                    winNums[h] = 2;
                    break;
                case "2":
                    winNums[h] = 3;
                    break;
                case "3":
                    winNums[h] = 4;
                    break;
                case "4":
                    winNums[h] = 5;
                    break;
                case "5":
                    winNums[h] = 6;
                    break;
                case "6":
                    winNums[h] = 7;
                    break;
                case "7":
                    winNums[h] = 8;
                    break;
                case "8":
                    winNums[h] = 9;
                    break;
                case "9":
                    winNums[h] = 10;
                    break;
                case "10":
                    winNums[h] = 11;
                    break;
                case "11":
                    winNums[h] = 12;
                    break;
                case "12":
                    winNums[h] = 13;
                    break;
                case "13":
                    winNums[h] = 14;
                    break;
                case "14":
                    winNums[h] = 15;
                    break;
                case "15":
                    winNums[h] = 16;
                    break;
                case "16":
                    winNums[h] = 17;
                    break;
                case "17":
                    winNums[h] = 18;
                    break;
                case "18":
                    winNums[h] = 19;
                    break;
                case "19":
                    winNums[h] = 20;
                    break;
                case "20":
                    winNums[h] = 21;
                    break;
                case "21":
                    winNums[h] = 22;
                    break;
                case "22":
                    winNums[h] = 23;
                    break;
                case "23":
                    winNums[h] = 24;
                    break;
                case "24":
                    winNums[h] = 25;
                    break;
                case "25":
                    winNums[h] = 26;
                    break;
                case "26":
                    winNums[h] = 27;
                    break;
                case "27":
                    winNums[h] = 28;
                    break;
                case "28":
                    winNums[h] = 29;
                    break;
                case "29":
                    winNums[h] = 30;
                    break;
                case "30":
                    winNums[h] = 31;
                    break;
                case "31":
                    winNums[h] = 32;
                    break;
                case "32":
                    winNums[h] = 33;
                    break;
                case "33":
                    winNums[h] = 34;
                    break;
                case "34":
                    winNums[h] = 35;
                    break;
                case "35":
                    winNums[h] = 36;
                    break;
                // "36" becomes 37, the highest single-number cell. Column, dozen and even-money
                // labels (38 to 49) are never lit by this method.
                case "36":
                    winNums[h] = 37;
                    break;
            }
        }

        // Only turns cells on and recolors them. Cells lit earlier stay lit, so the board shows
        // the union of those and the wins.
        for (int h = 0; h < wins.Length; h++)
        {
            highlights[winNums[h]].SetActive(true);
            // Each highlight needs a SpriteRenderer. The winCol written here persists after
            // ResetHighlights, because only a change of hovered area restores highlightCol.
            highlights[winNums[h]].GetComponent<SpriteRenderer>().color = winCol;
        }
    }

    //turn on a highlight for effect when hovering over an area
    public void DisplayBoardHighlights(Collider2D hit)
    {
        //returning null so assign it first
        if(hitObj == null)
        {
            // When hitObj was null, it now equals hit, so the name check below finds a match.
            // Highlights left on from before are not cleared by this call.
            hitObj = hit.transform;
        }

        //if the user is rolling their mouse over a different area
        if (hitObj.name != hit.name)
        {
            // Adopts the new area so the next call compares against it.
            hitObj = hit.transform;

            hitObj.name = hit.name;
            //this allows the whole board to be highlighted if needed
            for (int t = 0; t < highlights.Length; t++)
            {
                // Turns off every highlight and restores highlightCol, which undoes winCol from
                // ShowWinAreas. Without this, cells from the previous area would stay lit
                // alongside the new ones. It runs only when the area changes, not on every call.
                highlights[t].SetActive(false);
                highlights[t].GetComponent<SpriteRenderer>().color = highlightCol;
            }
        }

        // Reset before the switch, so only a matching case can make the hit droppable. A name with
        // no case, such as Release, leaves it false.
        canDrop = false;
        // Release is the drag-off zone. It stops the mini map following and parks it, but does not
        // deactivate it. Clearing hitObj makes a release over this area place nothing.
        if (hit.name == "Release")
        {           
            inRelease = false;
            miniMapHolder.position = new Vector2(0, 10);
            hitObj = null;
        }
        else
        {
            // Every name other than Release shows the close-up camera and mini map, including
            // names that match no case below.
            touchHitObj.transform.Find("CloseUpCam").gameObject.SetActive(true);
            miniMapHolder.gameObject.SetActive(true);
        }

        // Exact, case-sensitive names select a bet. Each case lights the covered cells, sets
        // canDrop, and picks areaNum and the payout label. For single numbers, areaNum equals the
        // highlight index, so "n" gives areaNum n + 1.
        switch (hit.name)
        {
            //single numbers
            case "0":
                // Straight-up bet on 0 at index 0 and slot 0. Every single number pays 35 to 1.
                highlights[0].SetActive(true);
                canDrop = true;
                areaNum = 0;
                odds = "(35 to 1)";
                break;
            case "00":
                // 00 takes index 1 and slot 1, ahead of the number 1.
                highlights[1].SetActive(true);
                canDrop = true;
                areaNum = 1;
                odds = "(35 to 1)";
                break;
            case "1":
                // Number 1 is at index 2 and slot 2, the first shifted entry.
                highlights[2].SetActive(true);
                canDrop = true;
                areaNum = 2;
                odds = "(35 to 1)";
                break;

            case "2":
                // Cases continue with slot = index = n + 1; "2" uses 3.
                highlights[3].SetActive(true);
                canDrop = true;
                areaNum = 3;
                odds = "(35 to 1)";
                break;
            case "3":
                highlights[4].SetActive(true);
                canDrop = true;
                areaNum = 4;
                odds = "(35 to 1)";
                break;
            case "4":
                highlights[5].SetActive(true);
                canDrop = true;
                areaNum = 5;
                odds = "(35 to 1)";
                break;
            case "5":
                highlights[6].SetActive(true);
                canDrop = true;
                areaNum = 6;
                odds = "(35 to 1)";
                break;
            case "6":
                highlights[7].SetActive(true);
                canDrop = true;
                areaNum = 7;
                odds = "(35 to 1)";
                break;

            case "7":
                highlights[8].SetActive(true);
                canDrop = true;
                areaNum = 8;
                odds = "(35 to 1)";
                break;
            case "8":
                highlights[9].SetActive(true);
                canDrop = true;
                areaNum = 9;
                odds = "(35 to 1)";
                break;
            case "9":
                highlights[10].SetActive(true);
                canDrop = true;
                areaNum = 10;
                odds = "(35 to 1)";
                break;
            case "10":
                highlights[11].SetActive(true);
                canDrop = true;
                areaNum = 11;
                odds = "(35 to 1)";
                break;
            case "11":
                highlights[12].SetActive(true);
                canDrop = true;
                areaNum = 12;
                odds = "(35 to 1)";
                break;
            case "12":
                highlights[13].SetActive(true);
                canDrop = true;
                areaNum = 13;
                odds = "(35 to 1)";
                break;

            case "13":
                // "13" uses index and slot 14, the first cell of the second dozen.
                highlights[14].SetActive(true);
                canDrop = true;
                areaNum = 14;
                odds = "(35 to 1)";
                break;
            case "14":
                highlights[15].SetActive(true);
                canDrop = true;
                areaNum = 15;
                odds = "(35 to 1)";
                break;
            case "15":
                highlights[16].SetActive(true);
                canDrop = true;
                areaNum = 16;
                odds = "(35 to 1)";
                break;
            case "16":
                highlights[17].SetActive(true);
                canDrop = true;
                areaNum = 17;
                odds = "(35 to 1)";
                break;
            case "17":
                highlights[18].SetActive(true);
                canDrop = true;
                areaNum = 18;
                odds = "(35 to 1)";
                break;
            case "18":
                highlights[19].SetActive(true);
                canDrop = true;
                areaNum = 19;
                odds = "(35 to 1)";
                break;

            case "19":
                highlights[20].SetActive(true);
                canDrop = true;
                areaNum = 20;
                odds = "(35 to 1)";
                break;
            case "20":
                highlights[21].SetActive(true);
                canDrop = true;
                areaNum = 21;
                odds = "(35 to 1)";
                break;
            case "21":
                highlights[22].SetActive(true);
                canDrop = true;
                areaNum = 22;
                odds = "(35 to 1)";
                break;
            case "22":
                highlights[23].SetActive(true);
                canDrop = true;
                areaNum = 23;
                odds = "(35 to 1)";
                break;
            case "23":
                highlights[24].SetActive(true);
                canDrop = true;
                areaNum = 24;
                odds = "(35 to 1)";
                break;
            case "24":
                highlights[25].SetActive(true);
                canDrop = true;
                areaNum = 25;
                odds = "(35 to 1)";
                break;

            case "25":
                highlights[26].SetActive(true);
                canDrop = true;
                areaNum = 26;
                odds = "(35 to 1)";
                break;
            case "26":
                highlights[27].SetActive(true);
                canDrop = true;
                areaNum = 27;
                odds = "(35 to 1)";
                break;
            case "27":
                highlights[28].SetActive(true);
                canDrop = true;
                areaNum = 28;
                odds = "(35 to 1)";
                break;
            case "28":
                highlights[29].SetActive(true);
                canDrop = true;
                areaNum = 29;
                odds = "(35 to 1)";
                break;
            case "29":
                highlights[30].SetActive(true);
                canDrop = true;
                areaNum = 30;
                odds = "(35 to 1)";
                break;
            case "30":
                highlights[31].SetActive(true);
                canDrop = true;
                areaNum = 31;
                odds = "(35 to 1)";
                break;

            case "31":
                highlights[32].SetActive(true);
                canDrop = true;
                areaNum = 32;
                odds = "(35 to 1)";
                break;
            case "32":
                highlights[33].SetActive(true);
                canDrop = true;
                areaNum = 33;
                odds = "(35 to 1)";
                break;
            case "33":
                highlights[34].SetActive(true);
                canDrop = true;
                areaNum = 34;
                odds = "(35 to 1)";
                break;
            case "34":
                highlights[35].SetActive(true);
                canDrop = true;
                areaNum = 35;
                odds = "(35 to 1)";
                break;
            case "35":
                highlights[36].SetActive(true);
                canDrop = true;
                areaNum = 36;
                odds = "(35 to 1)";
                break;
            case "36":
                // "36" uses index and slot 37, the last single-number slot. Slots 38 and up are
                // group bets.
                highlights[37].SetActive(true);
                canDrop = true;
                areaNum = 37;
                odds = "(35 to 1)";
                break;

            //2to1 and 12s
            case "2to1Top":
                // Column label 38, plus the numbers 36, 33, …, 3 at their n + 1 indices, twelve
                // cells in all. It pays 2 to 1.
                highlights[38].SetActive(true);
                highlights[37].SetActive(true);
                highlights[34].SetActive(true);
                highlights[31].SetActive(true);
                highlights[28].SetActive(true);
                highlights[25].SetActive(true);
                highlights[22].SetActive(true);
                highlights[19].SetActive(true);
                highlights[16].SetActive(true);
                highlights[13].SetActive(true);
                highlights[10].SetActive(true);
                highlights[7].SetActive(true);
                highlights[4].SetActive(true);
                canDrop = true;
                areaNum = 38;
                odds = "(2 to 1)";
                break;
            case "2to1Mid":
                // Column label 39, plus the numbers 35, 32, …, 2.
                highlights[39].SetActive(true);
                highlights[36].SetActive(true);
                highlights[33].SetActive(true);
                highlights[30].SetActive(true);
                highlights[27].SetActive(true);
                highlights[24].SetActive(true);
                highlights[21].SetActive(true);
                highlights[18].SetActive(true);
                highlights[15].SetActive(true);
                highlights[12].SetActive(true);
                highlights[9].SetActive(true);
                highlights[6].SetActive(true);
                highlights[3].SetActive(true);
                canDrop = true;
                areaNum = 39;
                odds = "(2 to 1)";
                break;
            case "2to1Bot":
                // Column label 40, plus the numbers 34, 31, …, 1.
                highlights[40].SetActive(true);
                highlights[35].SetActive(true);
                highlights[32].SetActive(true);
                highlights[29].SetActive(true);
                highlights[26].SetActive(true);
                highlights[23].SetActive(true);
                highlights[20].SetActive(true);
                highlights[17].SetActive(true);
                highlights[14].SetActive(true);
                highlights[11].SetActive(true);
                highlights[8].SetActive(true);
                highlights[5].SetActive(true);
                highlights[2].SetActive(true);
                canDrop = true;
                areaNum = 40;
                odds = "(2 to 1)";
                break;

            case "1st12":
                // Dozen label 41, plus the numbers 1 to 12 at indices 2 to 13. Zero cells are not
                // included.
                highlights[41].SetActive(true);
                highlights[2].SetActive(true);
                highlights[3].SetActive(true);
                highlights[4].SetActive(true);
                highlights[5].SetActive(true);
                highlights[6].SetActive(true);
                highlights[7].SetActive(true);
                highlights[8].SetActive(true);
                highlights[9].SetActive(true);
                highlights[10].SetActive(true);
                highlights[11].SetActive(true);
                highlights[12].SetActive(true);
                highlights[13].SetActive(true);
                canDrop = true;
                areaNum = 41;
                odds = "(2 to 1)";
                break;
            case "2nd12":
                // Dozen label 42, plus the numbers 13 to 24 at indices 14 to 25.
                highlights[42].SetActive(true);
                highlights[14].SetActive(true);
                highlights[15].SetActive(true);
                highlights[16].SetActive(true);
                highlights[17].SetActive(true);
                highlights[18].SetActive(true);
                highlights[19].SetActive(true);
                highlights[20].SetActive(true);
                highlights[21].SetActive(true);
                highlights[22].SetActive(true);
                highlights[23].SetActive(true);
                highlights[24].SetActive(true);
                highlights[25].SetActive(true);
                canDrop = true;
                areaNum = 42;
                odds = "(2 to 1)";
                break;
            case "3rd12":
                // Dozen label 43, plus the numbers 25 to 36 at indices 26 to 37.
                highlights[43].SetActive(true);
                highlights[26].SetActive(true);
                highlights[27].SetActive(true);
                highlights[28].SetActive(true);
                highlights[29].SetActive(true);
                highlights[30].SetActive(true);
                highlights[31].SetActive(true);
                highlights[32].SetActive(true);
                highlights[33].SetActive(true);
                highlights[34].SetActive(true);
                highlights[35].SetActive(true);
                highlights[36].SetActive(true);
                highlights[37].SetActive(true);
                canDrop = true;
                areaNum = 43;
                odds = "(2 to 1)";
                break;

            //1to18 and evens
            case "1to18":
                // Label 44, plus the numbers 1 to 18 at indices 2 to 19. Even-money bets pay 1 to
                // 1 and never light 0 or 00.
                highlights[44].SetActive(true);
                highlights[2].SetActive(true);
                highlights[3].SetActive(true);
                highlights[4].SetActive(true);
                highlights[5].SetActive(true);
                highlights[6].SetActive(true);
                highlights[7].SetActive(true);
                highlights[8].SetActive(true);
                highlights[9].SetActive(true);
                highlights[10].SetActive(true);
                highlights[11].SetActive(true);
                highlights[12].SetActive(true);
                highlights[13].SetActive(true);
                highlights[14].SetActive(true);
                highlights[15].SetActive(true);
                highlights[16].SetActive(true);
                highlights[17].SetActive(true);
                highlights[18].SetActive(true);
                highlights[19].SetActive(true);
                canDrop = true;
                areaNum = 44;
                odds = "(1 to 1)";
                break;
            case "Even":
                // Label 45. The odd indices 3 to 37 are the even numbers 2 to 36.
                highlights[45].SetActive(true);
                highlights[3].SetActive(true);
                highlights[5].SetActive(true);
                highlights[7].SetActive(true);
                highlights[9].SetActive(true);
                highlights[11].SetActive(true);
                highlights[13].SetActive(true);
                highlights[15].SetActive(true);
                highlights[17].SetActive(true);
                highlights[19].SetActive(true);
                highlights[21].SetActive(true);
                highlights[23].SetActive(true);
                highlights[25].SetActive(true);
                highlights[27].SetActive(true);
                highlights[29].SetActive(true);
                highlights[31].SetActive(true);
                highlights[33].SetActive(true);
                highlights[35].SetActive(true);
                highlights[37].SetActive(true);
                canDrop = true;
                areaNum = 45;
                odds = "(1 to 1)";
                break;
            case "Red":
                // Label 46, plus the red numbers 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25,
                // 27, 30, 32, 34, 36, each at n + 1.
                highlights[46].SetActive(true);
                highlights[2].SetActive(true);
                highlights[4].SetActive(true);
                highlights[6].SetActive(true);
                highlights[8].SetActive(true);
                highlights[10].SetActive(true);
                highlights[13].SetActive(true);
                highlights[15].SetActive(true);
                highlights[17].SetActive(true);
                highlights[19].SetActive(true);
                highlights[20].SetActive(true);
                highlights[22].SetActive(true);
                highlights[24].SetActive(true);
                highlights[26].SetActive(true);
                highlights[28].SetActive(true);
                highlights[31].SetActive(true);
                highlights[33].SetActive(true);
                highlights[35].SetActive(true);
                highlights[37].SetActive(true);
                canDrop = true;
                areaNum = 46;
                odds = "(1 to 1)";
                break;
            case "Black":
                // Label 47, plus the black numbers 2, 4, 6, 8, 10, 11, 13, 15, 17, 20, 22, 24, 26,
                // 28, 29, 31, 33, 35. Together with Red, this covers all 36 numbers.
                highlights[47].SetActive(true);
                highlights[3].SetActive(true);
                highlights[5].SetActive(true);
                highlights[7].SetActive(true);
                highlights[9].SetActive(true);
                highlights[11].SetActive(true);
                highlights[12].SetActive(true);
                highlights[14].SetActive(true);
                highlights[16].SetActive(true);
                highlights[18].SetActive(true);
                highlights[21].SetActive(true);
                highlights[23].SetActive(true);
                highlights[25].SetActive(true);
                highlights[27].SetActive(true);
                highlights[29].SetActive(true);
                highlights[30].SetActive(true);
                highlights[32].SetActive(true);
                highlights[34].SetActive(true);
                highlights[36].SetActive(true);
                canDrop = true;
                areaNum = 47;
                odds = "(1 to 1)";
                break;
            case "Odd":
                // Label 48. The even indices 2 to 36 are the odd numbers 1 to 35.
                highlights[48].SetActive(true);
                highlights[2].SetActive(true);
                highlights[4].SetActive(true);
                highlights[6].SetActive(true);
                highlights[8].SetActive(true);
                highlights[10].SetActive(true);
                highlights[12].SetActive(true);
                highlights[14].SetActive(true);
                highlights[16].SetActive(true);
                highlights[18].SetActive(true);
                highlights[20].SetActive(true);
                highlights[22].SetActive(true);
                highlights[24].SetActive(true);
                highlights[26].SetActive(true);
                highlights[28].SetActive(true);
                highlights[30].SetActive(true);
                highlights[32].SetActive(true);
                highlights[34].SetActive(true);
                highlights[36].SetActive(true);
                canDrop = true;
                areaNum = 48;
                odds = "(1 to 1)";
                break;
            case "19to36":
                // Label 49, plus the numbers 19 to 36 at indices 20 to 37. This is the highest
                // highlight index used.
                highlights[49].SetActive(true);
                highlights[20].SetActive(true);
                highlights[21].SetActive(true);
                highlights[22].SetActive(true);
                highlights[23].SetActive(true);
                highlights[24].SetActive(true);
                highlights[25].SetActive(true);
                highlights[26].SetActive(true);
                highlights[27].SetActive(true);
                highlights[28].SetActive(true);
                highlights[29].SetActive(true);
                highlights[30].SetActive(true);
                highlights[31].SetActive(true);
                highlights[32].SetActive(true);
                highlights[33].SetActive(true);
                highlights[34].SetActive(true);
                highlights[35].SetActive(true);
                highlights[36].SetActive(true);
                highlights[37].SetActive(true);
                canDrop = true;
                areaNum = 49;
                odds = "(1 to 1)";
                break;

            //top area combos
            case "0+1":
                // Two-number bet on 0 (index 0) and 1 (index 2). Outside-bet labels are not lit
                // for these combos.
                highlights[0].SetActive(true);
                highlights[2].SetActive(true);
                canDrop = true;
                areaNum = 50;
                odds = "(17 to 1)";
                break;
            case "0+1+2":
                // Three numbers: 0, 1 and 2 at indices 0, 2 and 3. Three-number bets pay 11 to 1.
                highlights[0].SetActive(true);
                highlights[2].SetActive(true);
                highlights[3].SetActive(true);
                canDrop = true;
                areaNum = 51;
                odds = "(11 to 1)";
                break;
            case "0+00+2":
                // 0, 00 and 2 at indices 0, 1 and 3.
                highlights[0].SetActive(true);
                highlights[1].SetActive(true);
                highlights[3].SetActive(true);
                canDrop = true;
                areaNum = 52;
                odds = "(11 to 1)";
                break;

            case "00+2+3":
                // 00, 2 and 3 at indices 1, 3 and 4.
                highlights[1].SetActive(true);
                highlights[3].SetActive(true);
                highlights[4].SetActive(true);
                canDrop = true;
                areaNum = 53;
                odds = "(11 to 1)";
                break;
            case "00+3":
                // Split of 00 and 3 at indices 1 and 4.
                highlights[1].SetActive(true);
                highlights[4].SetActive(true);
                canDrop = true;
                areaNum = 54;
                odds = "(17 to 1)";
                break;
            case "0+00":
                // Split of the two zeros; slot 55 follows on from the other zero combos.
                highlights[0].SetActive(true);
                highlights[1].SetActive(true);
                canDrop = true;
                areaNum = 55;
                odds = "(17 to 1)";
                break;
            case "Line0+00+1+2+3":
                // Five numbers 0, 00, 1, 2, 3 at indices 0 to 4, slot 56. It pays 6 to 1.
                highlights[0].SetActive(true);
                highlights[1].SetActive(true);
                highlights[2].SetActive(true);
                highlights[3].SetActive(true);
                highlights[4].SetActive(true);
                canDrop = true;
                areaNum = 56;
                odds = "(6 to 1)";
                break;

            //lines
            case "Line1+2+3":
                // Streets use slots 57 to 68, and each lights three consecutive numbers at their n
                // + 1 indices. Here 1, 2, 3 light indices 2, 3, 4.
                highlights[2].SetActive(true);
                highlights[3].SetActive(true);
                highlights[4].SetActive(true);
                canDrop = true;
                areaNum = 57;
                odds = "(11 to 1)";
                break;
            case "Line4+5+6":
                // Each following street moves three indices: 4, 5, 6 light indices 5, 6, 7 for
                // slot 58.
                highlights[5].SetActive(true);
                highlights[6].SetActive(true);
                highlights[7].SetActive(true);
                canDrop = true;
                areaNum = 58;
                odds = "(11 to 1)";
                break;
            case "Line7+8+9":
                highlights[8].SetActive(true);
                highlights[9].SetActive(true);
                highlights[10].SetActive(true);
                canDrop = true;
                areaNum = 59;
                odds = "(11 to 1)";
                break;
            case "Line10+11+12":
                highlights[11].SetActive(true);
                highlights[12].SetActive(true);
                highlights[13].SetActive(true);
                canDrop = true;
                areaNum = 60;
                odds = "(11 to 1)";
                break;
            case "Line13+14+15":
                highlights[14].SetActive(true);
                highlights[15].SetActive(true);
                highlights[16].SetActive(true);
                canDrop = true;
                areaNum = 61;
                odds = "(11 to 1)";
                break;
            case "Line16+17+18":
                highlights[17].SetActive(true);
                highlights[18].SetActive(true);
                highlights[19].SetActive(true);
                canDrop = true;
                areaNum = 62;
                odds = "(11 to 1)";
                break;
            case "Line19+20+21":
                highlights[20].SetActive(true);
                highlights[21].SetActive(true);
                highlights[22].SetActive(true);
                canDrop = true;
                areaNum = 63;
                odds = "(11 to 1)";
                break;
            case "Line22+23+24":
                highlights[23].SetActive(true);
                highlights[24].SetActive(true);
                highlights[25].SetActive(true);
                canDrop = true;
                areaNum = 64;
                odds = "(11 to 1)";
                break;
            case "Line25+26+27":
                highlights[26].SetActive(true);
                highlights[27].SetActive(true);
                highlights[28].SetActive(true);
                canDrop = true;
                areaNum = 65;
                odds = "(11 to 1)";
                break;
            case "Line28+29+30":
                highlights[29].SetActive(true);
                highlights[30].SetActive(true);
                highlights[31].SetActive(true);
                canDrop = true;
                areaNum = 66;
                odds = "(11 to 1)";
                break;
            case "Line31+32+33":
                highlights[32].SetActive(true);
                highlights[33].SetActive(true);
                highlights[34].SetActive(true);
                canDrop = true;
                areaNum = 67;
                odds = "(11 to 1)";
                break;
            case "Line34+35+36":
                // The last street, 34, 35, 36, lights indices 35 to 37 for slot 68.
                highlights[35].SetActive(true);
                highlights[36].SetActive(true);
                highlights[37].SetActive(true);
                canDrop = true;
                areaNum = 68;
                odds = "(11 to 1)";
                break;

            //double lines
            case "Line1+2+3+4+5+6":
                // Six-number lines use slots 69 to 79, each covering two streets, and pay 5 to 1.
                // Here 1 to 6 light indices 2 to 7.
                highlights[2].SetActive(true);
                highlights[3].SetActive(true);
                highlights[4].SetActive(true);
                highlights[5].SetActive(true);
                highlights[6].SetActive(true);
                highlights[7].SetActive(true);
                canDrop = true;
                areaNum = 69;
                odds = "(5 to 1)";
                break;
            case "Line4+5+6+7+8+9":
                // Each following line moves one street, three indices: 4 to 9 light indices 5 to
                // 10.
                highlights[5].SetActive(true);
                highlights[6].SetActive(true);
                highlights[7].SetActive(true);
                highlights[8].SetActive(true);
                highlights[9].SetActive(true);
                highlights[10].SetActive(true);
                canDrop = true;
                areaNum = 70;
                odds = "(5 to 1)";
                break;
            case "Line7+8+9+10+11+12":
                highlights[8].SetActive(true);
                highlights[9].SetActive(true);
                highlights[10].SetActive(true);
                highlights[11].SetActive(true);
                highlights[12].SetActive(true);
                highlights[13].SetActive(true);
                canDrop = true;
                areaNum = 71;
                odds = "(5 to 1)";
                break;
            case "Line10+11+12+13+14+15":
                highlights[11].SetActive(true);
                highlights[12].SetActive(true);
                highlights[13].SetActive(true);
                highlights[14].SetActive(true);
                highlights[15].SetActive(true);
                highlights[16].SetActive(true);
                canDrop = true;
                areaNum = 72;
                odds = "(5 to 1)";
                break;
            case "Line13+14+15+16+17+18":
                highlights[14].SetActive(true);
                highlights[15].SetActive(true);
                highlights[16].SetActive(true);
                highlights[17].SetActive(true);
                highlights[18].SetActive(true);
                highlights[19].SetActive(true);
                canDrop = true;
                areaNum = 73;
                odds = "(5 to 1)";
                break;
            case "Line16+17+18+19+20+21":
                highlights[17].SetActive(true);
                highlights[18].SetActive(true);
                highlights[19].SetActive(true);
                highlights[20].SetActive(true);
                highlights[21].SetActive(true);
                highlights[22].SetActive(true);
                canDrop = true;
                areaNum = 74;
                odds = "(5 to 1)";
                break;
            case "Line19+20+21+22+23+24":
                highlights[20].SetActive(true);
                highlights[21].SetActive(true);
                highlights[22].SetActive(true);
                highlights[23].SetActive(true);
                highlights[24].SetActive(true);
                highlights[25].SetActive(true);
                canDrop = true;
                areaNum = 75;
                odds = "(5 to 1)";
                break;
            case "Line22+23+24+25+26+27":
                highlights[23].SetActive(true);
                highlights[24].SetActive(true);
                highlights[25].SetActive(true);
                highlights[26].SetActive(true);
                highlights[27].SetActive(true);
                highlights[28].SetActive(true);
                canDrop = true;
                areaNum = 76;
                odds = "(5 to 1)";
                break;
            case "Line25+26+27+28+29+30":
                highlights[26].SetActive(true);
                highlights[27].SetActive(true);
                highlights[28].SetActive(true);
                highlights[29].SetActive(true);
                highlights[30].SetActive(true);
                highlights[31].SetActive(true);
                canDrop = true;
                areaNum = 77;
                odds = "(5 to 1)";
                break;
            case "Line28+29+30+31+32+33":
                highlights[29].SetActive(true);
                highlights[30].SetActive(true);
                highlights[31].SetActive(true);
                highlights[32].SetActive(true);
                highlights[33].SetActive(true);
                highlights[34].SetActive(true);
                canDrop = true;
                areaNum = 78;
                odds = "(5 to 1)";
                break;
            case "Line31+32+33+34+35+36":
                // The last line, 31 to 36, lights indices 32 to 37 for slot 79.
                highlights[32].SetActive(true);
                highlights[33].SetActive(true);
                highlights[34].SetActive(true);
                highlights[35].SetActive(true);
                highlights[36].SetActive(true);
                highlights[37].SetActive(true);
                canDrop = true;
                areaNum = 79;
                odds = "(5 to 1)";
                break;

            //row corners
            case "1+4":
                // Splits between numbers three apart, whose indices also differ by three, pay 17
                // to 1. Slots 80 to 90 run up 1+4 … 31+34. Slots 91 to 101 run back down 32+35 …
                // 2+5. Slots 102 to 112 run up 3+6 … 33+36.
                highlights[2].SetActive(true);
                highlights[5].SetActive(true);
                canDrop = true;
                areaNum = 80;
                odds = "(17 to 1)";
                break;
            case "4+7":
                highlights[5].SetActive(true);
                highlights[8].SetActive(true);
                canDrop = true;
                areaNum = 81;
                odds = "(17 to 1)";
                break;
            case "7+10":
                highlights[8].SetActive(true);
                highlights[11].SetActive(true);
                canDrop = true;
                areaNum = 82;
                odds = "(17 to 1)";
                break;
            case "10+13":
                highlights[11].SetActive(true);
                highlights[14].SetActive(true);
                canDrop = true;
                areaNum = 83;
                odds = "(17 to 1)";
                break;
            case "13+16":
                highlights[14].SetActive(true);
                highlights[17].SetActive(true);
                canDrop = true;
                areaNum = 84;
                odds = "(17 to 1)";
                break;
            case "16+19":
                highlights[17].SetActive(true);
                highlights[20].SetActive(true);
                canDrop = true;
                areaNum = 85;
                odds = "(17 to 1)";
                break;
            case "19+22":
                highlights[20].SetActive(true);
                highlights[23].SetActive(true);
                canDrop = true;
                areaNum = 86;
                odds = "(17 to 1)";
                break;
            case "22+25":
                highlights[23].SetActive(true);
                highlights[26].SetActive(true);
                canDrop = true;
                areaNum = 87;
                odds = "(17 to 1)";
                break;
            case "25+28":
                highlights[26].SetActive(true);
                highlights[29].SetActive(true);
                canDrop = true;
                areaNum = 88;
                odds = "(17 to 1)";
                break;
            case "28+31":
                highlights[29].SetActive(true);
                highlights[32].SetActive(true);
                canDrop = true;
                areaNum = 89;
                odds = "(17 to 1)";
                break;
            case "31+34":
                highlights[32].SetActive(true);
                highlights[35].SetActive(true);
                canDrop = true;
                areaNum = 90;
                odds = "(17 to 1)";
                break;
            case "32+35":
                // The middle run begins at slot 91 with 32+35 and counts down the board to 2+5 at
                // slot 101.
                highlights[33].SetActive(true);
                highlights[36].SetActive(true);
                canDrop = true;
                areaNum = 91;
                odds = "(17 to 1)";
                break;
            case "29+32":
                highlights[30].SetActive(true);
                highlights[33].SetActive(true);
                canDrop = true;
                areaNum = 92;
                odds = "(17 to 1)";
                break;
            case "26+29":
                highlights[27].SetActive(true);
                highlights[30].SetActive(true);
                canDrop = true;
                areaNum = 93;
                odds = "(17 to 1)";
                break;
            case "23+26":
                highlights[24].SetActive(true);
                highlights[27].SetActive(true);
                canDrop = true;
                areaNum = 94;
                odds = "(17 to 1)";
                break;
            case "20+23":
                highlights[21].SetActive(true);
                highlights[24].SetActive(true);
                canDrop = true;
                areaNum = 95;
                odds = "(17 to 1)";
                break;
            case "17+20":
                highlights[18].SetActive(true);
                highlights[21].SetActive(true);
                canDrop = true;
                areaNum = 96;
                odds = "(17 to 1)";
                break;
            case "14+17":
                highlights[15].SetActive(true);
                highlights[18].SetActive(true);
                canDrop = true;
                areaNum = 97;
                odds = "(17 to 1)";
                break;
            case "11+14":
                highlights[12].SetActive(true);
                highlights[15].SetActive(true);
                canDrop = true;
                areaNum = 98;
                odds = "(17 to 1)";
                break;
            case "8+11":
                highlights[9].SetActive(true);
                highlights[12].SetActive(true);
                canDrop = true;
                areaNum = 99;
                odds = "(17 to 1)";
                break;
            case "5+8":
                highlights[6].SetActive(true);
                highlights[9].SetActive(true);
                canDrop = true;
                areaNum = 100;
                odds = "(17 to 1)";
                break;
            case "2+5":
                // 2+5 closes the middle run at slot 101, lighting indices 3 and 6.
                highlights[3].SetActive(true);
                highlights[6].SetActive(true);
                canDrop = true;
                areaNum = 101;
                odds = "(17 to 1)";
                break;

            case "3+6":
                // The third run starts at slot 102 with 3+6 and counts up to 33+36 at slot 112.
                highlights[4].SetActive(true);
                highlights[7].SetActive(true);
                canDrop = true;
                areaNum = 102;
                odds = "(17 to 1)";
                break;
            case "6+9":
                highlights[7].SetActive(true);
                highlights[10].SetActive(true);
                canDrop = true;
                areaNum = 103;
                odds = "(17 to 1)";
                break;
            case "9+12":
                highlights[10].SetActive(true);
                highlights[13].SetActive(true);
                canDrop = true;
                areaNum = 104;
                odds = "(17 to 1)";
                break;
            case "12+15":
                highlights[13].SetActive(true);
                highlights[16].SetActive(true);
                canDrop = true;
                areaNum = 105;
                odds = "(17 to 1)";
                break;
            case "15+18":
                highlights[16].SetActive(true);
                highlights[19].SetActive(true);
                canDrop = true;
                areaNum = 106;
                odds = "(17 to 1)";
                break;
            case "18+21":
                highlights[19].SetActive(true);
                highlights[22].SetActive(true);
                canDrop = true;
                areaNum = 107;
                odds = "(17 to 1)";
                break;
            case "21+24":
                highlights[22].SetActive(true);
                highlights[25].SetActive(true);
                canDrop = true;
                areaNum = 108;
                odds = "(17 to 1)";
                break;
            case "24+27":
                highlights[25].SetActive(true);
                highlights[28].SetActive(true);
                canDrop = true;
                areaNum = 109;
                odds = "(17 to 1)";
                break;
            case "27+30":
                highlights[28].SetActive(true);
                highlights[31].SetActive(true);
                canDrop = true;
                areaNum = 110;
                odds = "(17 to 1)";
                break;
            case "30+33":
                highlights[31].SetActive(true);
                highlights[34].SetActive(true);
                canDrop = true;
                areaNum = 111;
                odds = "(17 to 1)";
                break;
            case "33+36":
                highlights[34].SetActive(true);
                highlights[37].SetActive(true);
                canDrop = true;
                areaNum = 112;
                odds = "(17 to 1)";
                break;

            //adjacent row corners (squares)
            case "1+2":
                // Splits of consecutive numbers within one street use slots 113 to 136. Pairs
                // across street boundaries, such as 3+4, have no case, so hovering them leaves
                // canDrop false.
                highlights[2].SetActive(true);
                highlights[3].SetActive(true);
                canDrop = true;
                areaNum = 113;
                odds = "(17 to 1)";
                break;
            case "2+3":
                highlights[3].SetActive(true);
                highlights[4].SetActive(true);
                canDrop = true;
                areaNum = 114;
                odds = "(17 to 1)";
                break;
            case "4+5":
                highlights[5].SetActive(true);
                highlights[6].SetActive(true);
                canDrop = true;
                areaNum = 115;
                odds = "(17 to 1)";
                break;
            case "5+6":
                highlights[6].SetActive(true);
                highlights[7].SetActive(true);
                canDrop = true;
                areaNum = 116;
                odds = "(17 to 1)";
                break;
            case "7+8":
                highlights[8].SetActive(true);
                highlights[9].SetActive(true);
                canDrop = true;
                areaNum = 117;
                odds = "(17 to 1)";
                break;
            case "8+9":
                highlights[9].SetActive(true);
                highlights[10].SetActive(true);
                canDrop = true;
                areaNum = 118;
                odds = "(17 to 1)";
                break;
            case "10+11":
                highlights[11].SetActive(true);
                highlights[12].SetActive(true);
                canDrop = true;
                areaNum = 119;
                odds = "(17 to 1)";
                break;
            case "11+12":
                highlights[12].SetActive(true);
                highlights[13].SetActive(true);
                canDrop = true;
                areaNum = 120;
                odds = "(17 to 1)";
                break;

            case "13+14":
                // The pattern continues two splits per street, so 13+14 and 14+15 take slots 121
                // and 122.
                highlights[14].SetActive(true);
                highlights[15].SetActive(true);
                canDrop = true;
                areaNum = 121;
                odds = "(17 to 1)";
                break;
            case "14+15":
                highlights[15].SetActive(true);
                highlights[16].SetActive(true);
                canDrop = true;
                areaNum = 122;
                odds = "(17 to 1)";
                break;
            case "16+17":
                highlights[17].SetActive(true);
                highlights[18].SetActive(true);
                canDrop = true;
                areaNum = 123;
                odds = "(17 to 1)";
                break;
            case "17+18":
                highlights[18].SetActive(true);
                highlights[19].SetActive(true);
                canDrop = true;
                areaNum = 124;
                odds = "(17 to 1)";
                break;
            case "19+20":
                highlights[20].SetActive(true);
                highlights[21].SetActive(true);
                canDrop = true;
                areaNum = 125;
                odds = "(17 to 1)";
                break;
            case "20+21":
                highlights[21].SetActive(true);
                highlights[22].SetActive(true);
                canDrop = true;
                areaNum = 126;
                odds = "(17 to 1)";
                break;
            case "22+23":
                highlights[23].SetActive(true);
                highlights[24].SetActive(true);
                canDrop = true;
                areaNum = 127;
                odds = "(17 to 1)";
                break;
            case "23+24":
                highlights[24].SetActive(true);
                highlights[25].SetActive(true);
                canDrop = true;
                areaNum = 128;
                odds = "(17 to 1)";
                break;
            case "25+26":
                highlights[26].SetActive(true);
                highlights[27].SetActive(true);
                canDrop = true;
                areaNum = 129;
                odds = "(17 to 1)";
                break;
            case "26+27":
                highlights[27].SetActive(true);
                highlights[28].SetActive(true);
                canDrop = true;
                areaNum = 130;
                odds = "(17 to 1)";
                break;
            case "28+29":
                highlights[29].SetActive(true);
                highlights[30].SetActive(true);
                canDrop = true;
                areaNum = 131;
                odds = "(17 to 1)";
                break;
            case "29+30":
                highlights[30].SetActive(true);
                highlights[31].SetActive(true);
                canDrop = true;
                areaNum = 132;
                odds = "(17 to 1)";
                break;
            case "31+32":
                highlights[32].SetActive(true);
                highlights[33].SetActive(true);
                canDrop = true;
                areaNum = 133;
                odds = "(17 to 1)";
                break;
            case "32+33":
                highlights[33].SetActive(true);
                highlights[34].SetActive(true);
                canDrop = true;
                areaNum = 134;
                odds = "(17 to 1)";
                break;
            case "34+35":
                highlights[35].SetActive(true);
                highlights[36].SetActive(true);
                canDrop = true;
                areaNum = 135;
                odds = "(17 to 1)";
                break;
            case "35+36":
                // 35+36 is the last in-street split, slot 136.
                highlights[36].SetActive(true);
                highlights[37].SetActive(true);
                canDrop = true;
                areaNum = 136;
                odds = "(17 to 1)";
                break;

            //4 corners
            case "2+3+5+6":
                // Four-number corners pay 8 to 1. Slots 137 to 147 cover the corners whose top
                // pair is 2+3, from 2+3+5+6 up to 32+33+35+36. Each lights two index pairs three
                // apart.
                highlights[3].SetActive(true);
                highlights[4].SetActive(true);
                highlights[6].SetActive(true);
                highlights[7].SetActive(true);
                canDrop = true;
                areaNum = 137;
                odds = "(8 to 1)";
                break;
            case "5+6+8+9":
                highlights[6].SetActive(true);
                highlights[7].SetActive(true);
                highlights[9].SetActive(true);
                highlights[10].SetActive(true);
                canDrop = true;
                areaNum = 138;
                odds = "(8 to 1)";
                break;
            case "8+9+11+12":
                highlights[9].SetActive(true);
                highlights[10].SetActive(true);
                highlights[12].SetActive(true);
                highlights[13].SetActive(true);
                canDrop = true;
                areaNum = 139;
                odds = "(8 to 1)";
                break;
            case "11+12+14+15":
                highlights[12].SetActive(true);
                highlights[13].SetActive(true);
                highlights[15].SetActive(true);
                highlights[16].SetActive(true);
                canDrop = true;
                areaNum = 140;
                odds = "(8 to 1)";
                break;
            case "14+15+17+18":
                highlights[15].SetActive(true);
                highlights[16].SetActive(true);
                highlights[18].SetActive(true);
                highlights[19].SetActive(true);
                canDrop = true;
                areaNum = 141;
                odds = "(8 to 1)";
                break;
            case "17+18+20+21":
                highlights[18].SetActive(true);
                highlights[19].SetActive(true);
                highlights[21].SetActive(true);
                highlights[22].SetActive(true);
                canDrop = true;
                areaNum = 142;
                odds = "(8 to 1)";
                break;
            case "20+21+23+24":
                highlights[21].SetActive(true);
                highlights[22].SetActive(true);
                highlights[24].SetActive(true);
                highlights[25].SetActive(true);
                canDrop = true;
                areaNum = 143;
                odds = "(8 to 1)";
                break;
            case "23+24+26+27":
                highlights[24].SetActive(true);
                highlights[25].SetActive(true);
                highlights[27].SetActive(true);
                highlights[28].SetActive(true);
                canDrop = true;
                areaNum = 144;
                odds = "(8 to 1)";
                break;
            case "26+27+29+30":
                highlights[27].SetActive(true);
                highlights[28].SetActive(true);
                highlights[30].SetActive(true);
                highlights[31].SetActive(true);
                canDrop = true;
                areaNum = 145;
                odds = "(8 to 1)";
                break;
            case "29+30+32+33":
                highlights[30].SetActive(true);
                highlights[31].SetActive(true);
                highlights[33].SetActive(true);
                highlights[34].SetActive(true);
                canDrop = true;
                areaNum = 146;
                odds = "(8 to 1)";
                break;
            case "32+33+35+36":
                highlights[33].SetActive(true);
                highlights[34].SetActive(true);
                highlights[36].SetActive(true);
                highlights[37].SetActive(true);
                canDrop = true;
                areaNum = 147;
                odds = "(8 to 1)";
                break;
            case "1+2+4+5":
                // Slots 148 to 158 cover the corners whose top pair is 1+2, from 1+2+4+5 up to
                // 31+32+34+35.
                highlights[2].SetActive(true);
                highlights[3].SetActive(true);
                highlights[5].SetActive(true);
                highlights[6].SetActive(true);
                canDrop = true;
                areaNum = 148;
                odds = "(8 to 1)";
                break;

            case "4+5+7+8":
                highlights[5].SetActive(true);
                highlights[6].SetActive(true);
                highlights[8].SetActive(true);
                highlights[9].SetActive(true);
                canDrop = true;
                areaNum = 149;
                odds = "(8 to 1)";
                break;
            case "7+8+10+11":
                highlights[8].SetActive(true);
                highlights[9].SetActive(true);
                highlights[11].SetActive(true);
                highlights[12].SetActive(true);
                canDrop = true;
                areaNum = 150;
                odds = "(8 to 1)";
                break;
            case "10+11+13+14":
                highlights[11].SetActive(true);
                highlights[12].SetActive(true);
                highlights[14].SetActive(true);
                highlights[15].SetActive(true);
                canDrop = true;
                areaNum = 151;
                odds = "(8 to 1)";
                break;
            case "13+14+16+17":
                highlights[14].SetActive(true);
                highlights[15].SetActive(true);
                highlights[17].SetActive(true);
                highlights[18].SetActive(true);
                canDrop = true;
                areaNum = 152;
                odds = "(8 to 1)";
                break;
            case "16+17+19+20":
                highlights[17].SetActive(true);
                highlights[18].SetActive(true);
                highlights[20].SetActive(true);
                highlights[21].SetActive(true);
                canDrop = true;
                areaNum = 153;
                odds = "(8 to 1)";
                break;
            case "19+20+22+23":
                highlights[20].SetActive(true);
                highlights[21].SetActive(true);
                highlights[23].SetActive(true);
                highlights[24].SetActive(true);
                canDrop = true;
                areaNum = 154;
                odds = "(8 to 1)";
                break;
            case "22+23+25+26":
                highlights[23].SetActive(true);
                highlights[24].SetActive(true);
                highlights[26].SetActive(true);
                highlights[27].SetActive(true);
                canDrop = true;
                areaNum = 155;
                odds = "(8 to 1)";
                break;
            case "25+26+28+29":
                highlights[26].SetActive(true);
                highlights[27].SetActive(true);
                highlights[29].SetActive(true);
                highlights[30].SetActive(true);
                canDrop = true;
                areaNum = 156;
                odds = "(8 to 1)";
                break;
            case "28+29+31+32":
                highlights[29].SetActive(true);
                highlights[30].SetActive(true);
                highlights[32].SetActive(true);
                highlights[33].SetActive(true);
                canDrop = true;
                areaNum = 157;
                odds = "(8 to 1)";
                break;
            case "31+32+34+35":
                // 31+32+34+35 closes the corner set at slot 158.
                highlights[32].SetActive(true);
                highlights[33].SetActive(true);
                highlights[35].SetActive(true);
                highlights[36].SetActive(true);
                canDrop = true;
                areaNum = 158;
                odds = "(8 to 1)";
                break;

            case "0+2":
                // Split of 0 and 2 at indices 0 and 3, slot 159.
                highlights[0].SetActive(true);
                highlights[3].SetActive(true);
                canDrop = true;
                areaNum = 159;
                odds = "(17 to 1)";
                break;
            case "00+2":
                // Split of 00 and 2 at indices 1 and 3, slot 160. This is the highest areaNum and
                // is still inside the 200-slot array.
                highlights[1].SetActive(true);
                highlights[3].SetActive(true);
                canDrop = true;
                areaNum = 160;
                odds = "(17 to 1)";
                break;

        }
        // Only a matched area turns inRelease on, which lets Update move the mini map with the
        // pointer. An unmatched name leaves both labels showing their previous text.
        if (canDrop)
        {
            inRelease = true;
            // The stake is read from the public array, which this class never writes, so any value
            // comes from other code. Formatting uses two decimals: 12.5 shows as "12.50", and an
            // untouched slot shows "0.00".
            betAreaTxt.text = betAreaAmms[areaNum].ToString("F2");
            oddsTxt.text = odds;
        }
    }

    /// <summary>
    /// Called by Update just before a chip is placed, and callable from outside. It only
    /// deactivates highlights and leaves their colors as they are.
    /// </summary>
    public void ResetHighlights()
    {
        for (int l = 0; l < highlights.Length; l++)
        {
            // Every highlight is switched off, including column, dozen and even-money labels. A
            // cell relit by a later hover keeps any winCol it had until a change of area restores
            // highlightCol.
            highlights[l].SetActive(false);
        }
    }

}
