/*
 * Keeps a roulette-style betting board's lit state and moves a chip marker to where the selected
 * bet sits. Start looks up every child by name: 37 single-number cells with their indicator
 * objects, 36 outside and line cells, and 84 multi-number cells. The Display methods light
 * indicators for numbers a caller chooses. OverideBetChoice clears the board, then switches on
 * every cell covered by a named group bet. Each path also writes gridIsTouched and places
 * chipEndPoint beside betBtnChosen, so betBtnChosen must be assigned before any of them runs.
 */
using UnityEngine;

public class TouchGrid : MonoBehaviour {

  /// <summary>
  /// Set from the "ChipEndPoint" child in Start, so any value given elsewhere before Start is
  /// replaced. SetBetChipLocation and the ODD and EVEN override cases move it in its parent's local
  /// space.
  /// </summary>
  [HideInInspector]
  public Transform chipEndPoint;

  /// <summary>
  /// In this class, only OverideBetChoice writes this flag, and it sets it to true; ResetAllNumbers
  /// leaves it alone. While it is true, DisplayNumberBetChoice lights indicators without moving the
  /// chip marker.
  /// </summary>
  public bool isOveriding;

  /// <summary>
  /// Set true by every Display or override call and false only by ResetAllNumbers. Inside
  /// OverideBetChoice it is briefly false, because the reset runs before the flag is set again.
  /// </summary>
  public bool gridIsTouched;

  /// <summary>
  /// Index equals the bet number, 0 through 36, and Start copies that index into each cell's
  /// betNumber. Because the array is public, Unity serializes it, and a length stored in the scene
  /// replaces this initializer; Start writes indices 0 to 36, so the stored length must be at least
  /// 37.
  /// </summary>
  public TouchGridObject[] touchGridArr = new TouchGridObject[37];
  /// <summary>
  /// Filled by SetMultipleNumberBoard in a fixed order of 84 named children. A serialized length
  /// below 84 would make those writes throw.
  /// </summary>
  public TouchGridObject[] multipleTouchGridArr = new TouchGridObject[84];
  /// <summary>
  /// Parallel to touchGridArr: slot n holds the indicator object for number n. Callers pass these
  /// indices straight in, so any num given to the Display methods must lie in 0 to 36. Being
  /// private and not serialized, it always starts as a fresh 37-slot array.
  /// </summary>
  GameObject[] numIndiArr = new GameObject[37];
  /// <summary>
  /// Positions are a contract with OverideBetChoice and ResetAllNumbers, which address cells by
  /// hard-coded index. Slots 0 to 2 are the dozens, 3 and 4 the halves, 5 to 8 odd, even, black and
  /// red, 9 to 11 the columns, 12 to 23 single lines, 24 to 34 paired lines and 35 the zero line.
  /// </summary>
  public TouchGridObject[] otherGridEle = new TouchGridObject[36];

  /// <summary>
  /// Only read here, by SetBetChipLocation, which copies its local x and y. It is never assigned in
  /// this class, so a null value makes every Display and override call throw.
  /// </summary>
  public TouchGridObject betBtnChosen;

  /// <summary>
  /// Runs once before the first frame. Every lookup chains Transform.Find; a missing child returns
  /// null, so the next .transform or GetComponent call throws and stops the rest of Start. Any
  /// renamed child in the hierarchy therefore leaves later arrays unfilled.
  /// </summary>
  void Start() {

    // Resolved first so the marker exists before any bet can move it.
    chipEndPoint = transform.Find("ChipEndPoint");

    // One pass fills both parallel arrays for numbers 0 to 36, so cell n and indicator n always
    // share an index.
    for (int num = 0; num < 37; num++) {
      // Children are found by "Num_" plus the number, for example "Num_17" for slot 17. A child
      // that lacks a TouchGridObject yields null, and the next line then throws.
      touchGridArr[num] = transform.Find("NumberBoard").transform.Find("Num_" + num).GetComponent<TouchGridObject>();
      // Tags each cell with its own index, so cell 17 reports betNumber 17.
      touchGridArr[num].betNumber = num;
      // Indicators live under a separate "Num_Indis" parent and are named "Indi" plus the number.
      numIndiArr[num] = transform.Find("Num_Indis").transform.Find("Indi" + num).gameObject;
      // Every indicator starts hidden; only the Display methods switch them on.
      numIndiArr[num].SetActive(false);
    }

    // The order of the next 36 assignments fixes the index each cell is addressed by later;
    // changing it without changing the switch in OverideBetChoice lights the wrong cells.
    otherGridEle[0] = transform.Find("1st12").GetComponent<TouchGridObject>();
    otherGridEle[1] = transform.Find("2nd12").GetComponent<TouchGridObject>();
    otherGridEle[2] = transform.Find("3rd12").GetComponent<TouchGridObject>();
    otherGridEle[3] = transform.Find("Num_1To18").GetComponent<TouchGridObject>();
    otherGridEle[4] = transform.Find("Num_19To36").GetComponent<TouchGridObject>();
    otherGridEle[5] = transform.Find("ODD").GetComponent<TouchGridObject>();
    otherGridEle[6] = transform.Find("EVEN").GetComponent<TouchGridObject>();
    otherGridEle[7] = transform.Find("Black").GetComponent<TouchGridObject>();
    otherGridEle[8] = transform.Find("Red").GetComponent<TouchGridObject>();
    // The three column cells take slots 9 to 11 in top, middle, bottom order.
    otherGridEle[9] = transform.Find("2To1_Top").GetComponent<TouchGridObject>();
    otherGridEle[10] = transform.Find("2To1_Middle").GetComponent<TouchGridObject>();
    otherGridEle[11] = transform.Find("2To1_Bottom").GetComponent<TouchGridObject>();
    // Single line cells sit under a "Lines" parent; Line_k lands in slot 11 + k, so Line_1 is slot
    // 12 and Line_12 is slot 23.
    otherGridEle[12] = transform.Find("Lines").transform.Find("Line_1").GetComponent<TouchGridObject>();
    otherGridEle[13] = transform.Find("Lines").transform.Find("Line_2").GetComponent<TouchGridObject>();
    otherGridEle[14] = transform.Find("Lines").transform.Find("Line_3").GetComponent<TouchGridObject>();
    otherGridEle[15] = transform.Find("Lines").transform.Find("Line_4").GetComponent<TouchGridObject>();
    otherGridEle[16] = transform.Find("Lines").transform.Find("Line_5").GetComponent<TouchGridObject>();
    otherGridEle[17] = transform.Find("Lines").transform.Find("Line_6").GetComponent<TouchGridObject>();
    otherGridEle[18] = transform.Find("Lines").transform.Find("Line_7").GetComponent<TouchGridObject>();
    otherGridEle[19] = transform.Find("Lines").transform.Find("Line_8").GetComponent<TouchGridObject>();
    otherGridEle[20] = transform.Find("Lines").transform.Find("Line_9").GetComponent<TouchGridObject>();
    otherGridEle[21] = transform.Find("Lines").transform.Find("Line_10").GetComponent<TouchGridObject>();
    otherGridEle[22] = transform.Find("Lines").transform.Find("Line_11").GetComponent<TouchGridObject>();
    otherGridEle[23] = transform.Find("Lines").transform.Find("Line_12").GetComponent<TouchGridObject>();
    // Paired lines follow in slots 24 to 34, Line_1_2 first and Line_11_12 last.
    otherGridEle[24] = transform.Find("Lines").transform.Find("Line_1_2").GetComponent<TouchGridObject>();
    otherGridEle[25] = transform.Find("Lines").transform.Find("Line_2_3").GetComponent<TouchGridObject>();
    otherGridEle[26] = transform.Find("Lines").transform.Find("Line_3_4").GetComponent<TouchGridObject>();
    otherGridEle[27] = transform.Find("Lines").transform.Find("Line_4_5").GetComponent<TouchGridObject>();
    otherGridEle[28] = transform.Find("Lines").transform.Find("Line_5_6").GetComponent<TouchGridObject>();
    otherGridEle[29] = transform.Find("Lines").transform.Find("Line_6_7").GetComponent<TouchGridObject>();
    otherGridEle[30] = transform.Find("Lines").transform.Find("Line_7_8").GetComponent<TouchGridObject>();
    otherGridEle[31] = transform.Find("Lines").transform.Find("Line_8_9").GetComponent<TouchGridObject>();
    otherGridEle[32] = transform.Find("Lines").transform.Find("Line_9_10").GetComponent<TouchGridObject>();
    otherGridEle[33] = transform.Find("Lines").transform.Find("Line_10_11").GetComponent<TouchGridObject>();
    otherGridEle[34] = transform.Find("Lines").transform.Find("Line_11_12").GetComponent<TouchGridObject>();
    // The zero line takes the last slot, 35, which ResetAllNumbers clears on its own.
    otherGridEle[35] = transform.Find("Lines").transform.Find("Line_0_1_2_3").GetComponent<TouchGridObject>();

    // Filled after the single cells, so the multi-number lookups run only once the single-cell
    // lookups have succeeded.
    SetMultipleNumberBoard();
  }

  //--------------------------------------------------------------------------
  // Resets the buttons
  //--------------------------------------------------------------------------

  public void ResetAllNumbers() {
    // Walks all 37 numbers, turning off each cell's override state and hiding its indicator, so
    // indicators lit by either Display method are cleared too.
    for (int num = 0; num < 37; num++) {
      touchGridArr[num].SetOverrideOff();
      numIndiArr[num].SetActive(false);
    }

    // The bound is 24, so the loop clears slots 0 to 23; slot 35 is cleared after it.
    for (int i = 0; i < 24; i++) {
      // Every otherGridEle slot that OverideBetChoice switches on is 0 to 23 or 35; paired-line
      // bets light the two single-line slots, not slots 24 to 34. This loop plus the next line
      // therefore clears all that this class turns on.
      otherGridEle[i].SetOverrideOff();
    }
    otherGridEle[35].SetOverrideOff();

    // The board is now blank. isOveriding, betBtnChosen and the chip marker's position are left as
    // they were.
    gridIsTouched = false;
  }

  //--------------------------------------------------------------------------
  // Set Bet Chip Location
  //--------------------------------------------------------------------------

  void SetBetChipLocation(int chipCount) {
    // chipCount picks the marker's depth only: 0 gives z = 0.015 and any other value, negative
    // included, gives z = 0.03. x and y always come from betBtnChosen.
    if (chipCount == 0) {
      // The chosen cell's local x and y are copied directly into the marker's local position. They
      // line up on screen only when both objects' parents share the same space.
      chipEndPoint.localPosition = new Vector3(betBtnChosen.gameObject.transform.localPosition.x, betBtnChosen.gameObject.transform.localPosition.y, 0.015f);
    } else {
      // Same x and y as the first-chip case; only the depth changes to 0.03, twice the first-chip
      // value.
      chipEndPoint.localPosition = new Vector3(betBtnChosen.gameObject.transform.localPosition.x, betBtnChosen.gameObject.transform.localPosition.y, 0.03f);
    }
  }

  //--------------------------------------------------------------------------
  // Displays the player's choice(s)
  //--------------------------------------------------------------------------

  public void DisplayNumberBetChoice(int num, int chipCount) {
    // num indexes numIndiArr directly, so any value outside 0 to 36 throws
    // IndexOutOfRangeException before the flag below is set.
    numIndiArr[num].SetActive(true);

    // After an override the marker stays where OverideBetChoice placed it, for example the fixed
    // ODD position, instead of jumping to betBtnChosen.
    if (!isOveriding) {
      SetBetChipLocation(chipCount);
    }

    // Set even when the marker was not moved, since an indicator is now lit.
    gridIsTouched = true;
  }

  //--------------------------------------------------------------------------

  public void DisplayMultipleBetChoices(Transform buttonTouched, int num1, int num2, int num3, int num4, int chipCount) {
    // Set first, so the flag is already true if an index below throws.
    gridIsTouched = true;

    // num1 and num2 are always lit and must be in 0 to 36. For example, arguments (1, 4, -1, -1)
    // light indicators 1 and 4 only.
    numIndiArr[num1].SetActive(true);
    numIndiArr[num2].SetActive(true);

    // -1 marks an unused slot. Any other negative value, or one above 36, throws on the array
    // access.
    if (num3 != -1) {
      numIndiArr[num3].SetActive(true);
    }

    // A four-number bet passes all four values; for example (1, 4, 2, 5) lights 1, 2, 4 and 5.
    if (num4 != -1) {
      numIndiArr[num4].SetActive(true);
    }

    // Unlike DisplayNumberBetChoice, this ignores isOveriding and always moves the marker to
    // betBtnChosen.
    SetBetChipLocation(chipCount);
  }

  //--------------------------------------------------------------------------

  public void OverideBetChoice(string betChoice, int chipCount) {
    // Set before the reset, and the reset does not clear it, so later single-number displays leave
    // the marker alone.
    isOveriding = true;
    // Clears every cell and indicator first, so cells lit by an earlier bet never mix with this
    // one.
    ResetAllNumbers();

    // Must follow ResetAllNumbers, which sets the flag to false.
    gridIsTouched = true;

    // Places the marker beside betBtnChosen before the switch; the ODD and EVEN cases then
    // overwrite that position with fixed coordinates. A string that matches no case still leaves
    // the board cleared, both flags true and the marker at betBtnChosen.
    SetBetChipLocation(chipCount);

    // Matching is exact and case-sensitive on the same names the cells were found by in Start.
    // Each case lights its own outside cell plus every number cell it covers, and all cases skip
    // number 0 except Line_0_1_2_3.
    switch (betChoice) {
    // The three dozens light 1 to 12, 13 to 24 and 25 to 36 with their slots 0, 1 and 2.
    case "1st12":
      otherGridEle[0].SetOnAsOveride();
      touchGridArr[1].SetOnAsOveride();
      touchGridArr[2].SetOnAsOveride();
      touchGridArr[3].SetOnAsOveride();
      touchGridArr[4].SetOnAsOveride();
      touchGridArr[5].SetOnAsOveride();
      touchGridArr[6].SetOnAsOveride();
      touchGridArr[7].SetOnAsOveride();
      touchGridArr[8].SetOnAsOveride();
      touchGridArr[9].SetOnAsOveride();
      touchGridArr[10].SetOnAsOveride();
      touchGridArr[11].SetOnAsOveride();
      touchGridArr[12].SetOnAsOveride();
      break;

    case "2nd12":
      otherGridEle[1].SetOnAsOveride();
      touchGridArr[13].SetOnAsOveride();
      touchGridArr[14].SetOnAsOveride();
      touchGridArr[15].SetOnAsOveride();
      touchGridArr[16].SetOnAsOveride();
      touchGridArr[17].SetOnAsOveride();
      touchGridArr[18].SetOnAsOveride();
      touchGridArr[19].SetOnAsOveride();
      touchGridArr[20].SetOnAsOveride();
      touchGridArr[21].SetOnAsOveride();
      touchGridArr[22].SetOnAsOveride();
      touchGridArr[23].SetOnAsOveride();
      touchGridArr[24].SetOnAsOveride();
      break;

    case "3rd12":
      otherGridEle[2].SetOnAsOveride();
      touchGridArr[25].SetOnAsOveride();
      touchGridArr[26].SetOnAsOveride();
      touchGridArr[27].SetOnAsOveride();
      touchGridArr[28].SetOnAsOveride();
      touchGridArr[29].SetOnAsOveride();
      touchGridArr[30].SetOnAsOveride();
      touchGridArr[31].SetOnAsOveride();
      touchGridArr[32].SetOnAsOveride();
      touchGridArr[33].SetOnAsOveride();
      touchGridArr[34].SetOnAsOveride();
      touchGridArr[35].SetOnAsOveride();
      touchGridArr[36].SetOnAsOveride();
      break;

    // The two halves light 1 to 18 and 19 to 36; each dozen or half lights exactly its own range.
    case "Num_1To18":
      otherGridEle[3].SetOnAsOveride();
      touchGridArr[1].SetOnAsOveride();
      touchGridArr[2].SetOnAsOveride();
      touchGridArr[3].SetOnAsOveride();
      touchGridArr[4].SetOnAsOveride();
      touchGridArr[5].SetOnAsOveride();
      touchGridArr[6].SetOnAsOveride();
      touchGridArr[7].SetOnAsOveride();
      touchGridArr[8].SetOnAsOveride();
      touchGridArr[9].SetOnAsOveride();
      touchGridArr[10].SetOnAsOveride();
      touchGridArr[11].SetOnAsOveride();
      touchGridArr[12].SetOnAsOveride();
      touchGridArr[13].SetOnAsOveride();
      touchGridArr[14].SetOnAsOveride();
      touchGridArr[15].SetOnAsOveride();
      touchGridArr[16].SetOnAsOveride();
      touchGridArr[17].SetOnAsOveride();
      touchGridArr[18].SetOnAsOveride();
      break;

    case "Num_19To36":
      otherGridEle[4].SetOnAsOveride();
      touchGridArr[19].SetOnAsOveride();
      touchGridArr[20].SetOnAsOveride();
      touchGridArr[21].SetOnAsOveride();
      touchGridArr[22].SetOnAsOveride();
      touchGridArr[23].SetOnAsOveride();
      touchGridArr[24].SetOnAsOveride();
      touchGridArr[25].SetOnAsOveride();
      touchGridArr[26].SetOnAsOveride();
      touchGridArr[27].SetOnAsOveride();
      touchGridArr[28].SetOnAsOveride();
      touchGridArr[29].SetOnAsOveride();
      touchGridArr[30].SetOnAsOveride();
      touchGridArr[31].SetOnAsOveride();
      touchGridArr[32].SetOnAsOveride();
      touchGridArr[33].SetOnAsOveride();
      touchGridArr[34].SetOnAsOveride();
      touchGridArr[35].SetOnAsOveride();
      touchGridArr[36].SetOnAsOveride();
      break;

    // Lights the 18 odd numbers from 1 to 35.
    case "ODD":
      otherGridEle[5].SetOnAsOveride();
      touchGridArr[1].SetOnAsOveride();
      touchGridArr[3].SetOnAsOveride();
      touchGridArr[5].SetOnAsOveride();
      touchGridArr[7].SetOnAsOveride();
      touchGridArr[9].SetOnAsOveride();
      touchGridArr[11].SetOnAsOveride();
      touchGridArr[13].SetOnAsOveride();
      touchGridArr[15].SetOnAsOveride();
      touchGridArr[17].SetOnAsOveride();
      touchGridArr[19].SetOnAsOveride();
      touchGridArr[21].SetOnAsOveride();
      touchGridArr[23].SetOnAsOveride();
      touchGridArr[25].SetOnAsOveride();
      touchGridArr[27].SetOnAsOveride();
      touchGridArr[29].SetOnAsOveride();
      touchGridArr[31].SetOnAsOveride();
      touchGridArr[33].SetOnAsOveride();
      touchGridArr[35].SetOnAsOveride();

      // Depth follows the same rule as SetBetChipLocation: 0.015 for chipCount 0, otherwise 0.03.
      // The fixed x and y replace those copied from betBtnChosen a few lines earlier.
      if (chipCount == 0) {
        chipEndPoint.localPosition = new Vector3(0.371f, -0.657f, 0.015f);
      } else {
        chipEndPoint.localPosition = new Vector3(0.371f, -0.657f, 0.03f);
      }
      break;

    // Lights the 18 even numbers from 2 to 36.
    case "EVEN":
      otherGridEle[6].SetOnAsOveride();
      touchGridArr[2].SetOnAsOveride();
      touchGridArr[4].SetOnAsOveride();
      touchGridArr[6].SetOnAsOveride();
      touchGridArr[8].SetOnAsOveride();
      touchGridArr[10].SetOnAsOveride();
      touchGridArr[12].SetOnAsOveride();
      touchGridArr[14].SetOnAsOveride();
      touchGridArr[16].SetOnAsOveride();
      touchGridArr[18].SetOnAsOveride();
      touchGridArr[20].SetOnAsOveride();
      touchGridArr[22].SetOnAsOveride();
      touchGridArr[24].SetOnAsOveride();
      touchGridArr[26].SetOnAsOveride();
      touchGridArr[28].SetOnAsOveride();
      touchGridArr[30].SetOnAsOveride();
      touchGridArr[32].SetOnAsOveride();
      touchGridArr[34].SetOnAsOveride();
      touchGridArr[36].SetOnAsOveride();

      // Same depth rule as the ODD case, with its own fixed x and the same y.
      if (chipCount == 0) {
        chipEndPoint.localPosition = new Vector3(-0.521f, -0.657f, 0.015f);
      } else {
        chipEndPoint.localPosition = new Vector3(-0.521f, -0.657f, 0.03f);
      }
      break;

    // Black and Red each light a fixed list of 18 numbers, and the two lists together cover 1 to
    // 36 exactly once.
    case "Black":
      otherGridEle[7].SetOnAsOveride();
      touchGridArr[2].SetOnAsOveride();
      touchGridArr[4].SetOnAsOveride();
      touchGridArr[6].SetOnAsOveride();
      touchGridArr[8].SetOnAsOveride();
      touchGridArr[10].SetOnAsOveride();
      touchGridArr[11].SetOnAsOveride();
      touchGridArr[13].SetOnAsOveride();
      touchGridArr[15].SetOnAsOveride();
      touchGridArr[17].SetOnAsOveride();
      touchGridArr[20].SetOnAsOveride();
      touchGridArr[22].SetOnAsOveride();
      touchGridArr[24].SetOnAsOveride();
      touchGridArr[26].SetOnAsOveride();
      touchGridArr[28].SetOnAsOveride();
      touchGridArr[29].SetOnAsOveride();
      touchGridArr[31].SetOnAsOveride();
      touchGridArr[33].SetOnAsOveride();
      touchGridArr[35].SetOnAsOveride();
      break;

    case "Red":
      otherGridEle[8].SetOnAsOveride();
      touchGridArr[1].SetOnAsOveride();
      touchGridArr[3].SetOnAsOveride();
      touchGridArr[5].SetOnAsOveride();
      touchGridArr[7].SetOnAsOveride();
      touchGridArr[9].SetOnAsOveride();
      touchGridArr[12].SetOnAsOveride();
      touchGridArr[14].SetOnAsOveride();
      touchGridArr[16].SetOnAsOveride();
      touchGridArr[18].SetOnAsOveride();
      touchGridArr[19].SetOnAsOveride();
      touchGridArr[21].SetOnAsOveride();
      touchGridArr[23].SetOnAsOveride();
      touchGridArr[25].SetOnAsOveride();
      touchGridArr[27].SetOnAsOveride();
      touchGridArr[30].SetOnAsOveride();
      touchGridArr[32].SetOnAsOveride();
      touchGridArr[34].SetOnAsOveride();
      touchGridArr[36].SetOnAsOveride();
      break;

    // The top column lights numbers divisible by 3: 3, 6, up to 36.
    case "2To1_Top":
      otherGridEle[9].SetOnAsOveride();
      touchGridArr[3].SetOnAsOveride();
      touchGridArr[6].SetOnAsOveride();
      touchGridArr[9].SetOnAsOveride();
      touchGridArr[12].SetOnAsOveride();
      touchGridArr[15].SetOnAsOveride();
      touchGridArr[18].SetOnAsOveride();
      touchGridArr[21].SetOnAsOveride();
      touchGridArr[24].SetOnAsOveride();
      touchGridArr[27].SetOnAsOveride();
      touchGridArr[30].SetOnAsOveride();
      touchGridArr[33].SetOnAsOveride();
      touchGridArr[36].SetOnAsOveride();
      break;

    // The middle column lights numbers that leave remainder 2 when divided by 3: 2, 5, up to 35.
    case "2To1_Middle":
      otherGridEle[10].SetOnAsOveride();
      touchGridArr[2].SetOnAsOveride();
      touchGridArr[5].SetOnAsOveride();
      touchGridArr[8].SetOnAsOveride();
      touchGridArr[11].SetOnAsOveride();
      touchGridArr[14].SetOnAsOveride();
      touchGridArr[17].SetOnAsOveride();
      touchGridArr[20].SetOnAsOveride();
      touchGridArr[23].SetOnAsOveride();
      touchGridArr[26].SetOnAsOveride();
      touchGridArr[29].SetOnAsOveride();
      touchGridArr[32].SetOnAsOveride();
      touchGridArr[35].SetOnAsOveride();
      break;

    // The bottom column lights numbers that leave remainder 1 when divided by 3: 1, 4, up to 34.
    case "2To1_Bottom":
      otherGridEle[11].SetOnAsOveride();
      touchGridArr[1].SetOnAsOveride();
      touchGridArr[4].SetOnAsOveride();
      touchGridArr[7].SetOnAsOveride();
      touchGridArr[10].SetOnAsOveride();
      touchGridArr[13].SetOnAsOveride();
      touchGridArr[16].SetOnAsOveride();
      touchGridArr[19].SetOnAsOveride();
      touchGridArr[22].SetOnAsOveride();
      touchGridArr[25].SetOnAsOveride();
      touchGridArr[28].SetOnAsOveride();
      touchGridArr[31].SetOnAsOveride();
      touchGridArr[34].SetOnAsOveride();
      break;

    // Line_k lights otherGridEle slot 11 + k and numbers 3k - 2 to 3k; for Line_4 that is slot 15
    // and numbers 10, 11 and 12.
    case "Line_1":
      otherGridEle[12].SetOnAsOveride();
      touchGridArr[1].SetOnAsOveride();
      touchGridArr[2].SetOnAsOveride();
      touchGridArr[3].SetOnAsOveride();
      break;

    case "Line_2":
      otherGridEle[13].SetOnAsOveride();
      touchGridArr[4].SetOnAsOveride();
      touchGridArr[5].SetOnAsOveride();
      touchGridArr[6].SetOnAsOveride();
      break;

    case "Line_3":
      otherGridEle[14].SetOnAsOveride();
      touchGridArr[7].SetOnAsOveride();
      touchGridArr[8].SetOnAsOveride();
      touchGridArr[9].SetOnAsOveride();
      break;

    case "Line_4":
      otherGridEle[15].SetOnAsOveride();
      touchGridArr[10].SetOnAsOveride();
      touchGridArr[11].SetOnAsOveride();
      touchGridArr[12].SetOnAsOveride();
      break;

    case "Line_5":
      otherGridEle[16].SetOnAsOveride();
      touchGridArr[13].SetOnAsOveride();
      touchGridArr[14].SetOnAsOveride();
      touchGridArr[15].SetOnAsOveride();
      break;

    case "Line_6":
      otherGridEle[17].SetOnAsOveride();
      touchGridArr[16].SetOnAsOveride();
      touchGridArr[17].SetOnAsOveride();
      touchGridArr[18].SetOnAsOveride();
      break;

    case "Line_7":
      otherGridEle[18].SetOnAsOveride();
      touchGridArr[19].SetOnAsOveride();
      touchGridArr[20].SetOnAsOveride();
      touchGridArr[21].SetOnAsOveride();
      break;

    case "Line_8":
      otherGridEle[19].SetOnAsOveride();
      touchGridArr[22].SetOnAsOveride();
      touchGridArr[23].SetOnAsOveride();
      touchGridArr[24].SetOnAsOveride();
      break;

    case "Line_9":
      otherGridEle[20].SetOnAsOveride();
      touchGridArr[25].SetOnAsOveride();
      touchGridArr[26].SetOnAsOveride();
      touchGridArr[27].SetOnAsOveride();
      break;

    case "Line_10":
      otherGridEle[21].SetOnAsOveride();
      touchGridArr[28].SetOnAsOveride();
      touchGridArr[29].SetOnAsOveride();
      touchGridArr[30].SetOnAsOveride();
      break;

    case "Line_11":
      otherGridEle[22].SetOnAsOveride();
      touchGridArr[31].SetOnAsOveride();
      touchGridArr[32].SetOnAsOveride();
      touchGridArr[33].SetOnAsOveride();
      break;

    case "Line_12":
      otherGridEle[23].SetOnAsOveride();
      touchGridArr[34].SetOnAsOveride();
      touchGridArr[35].SetOnAsOveride();
      touchGridArr[36].SetOnAsOveride();
      break;

    // Line_k_k+1 lights single-line slots 11 + k and 12 + k plus numbers 3k - 2 to 3k + 3. For
    // example, Line_4_5 lights slots 15 and 16 and numbers 10 to 15. The paired-line cell in slots
    // 24 to 34 is not switched on.
    case "Line_1_2":
      otherGridEle[12].SetOnAsOveride();
      otherGridEle[13].SetOnAsOveride();
      touchGridArr[1].SetOnAsOveride();
      touchGridArr[2].SetOnAsOveride();
      touchGridArr[3].SetOnAsOveride();
      touchGridArr[4].SetOnAsOveride();
      touchGridArr[5].SetOnAsOveride();
      touchGridArr[6].SetOnAsOveride();
      break;

    case "Line_2_3":
      otherGridEle[13].SetOnAsOveride();
      otherGridEle[14].SetOnAsOveride();
      touchGridArr[4].SetOnAsOveride();
      touchGridArr[5].SetOnAsOveride();
      touchGridArr[6].SetOnAsOveride();
      touchGridArr[7].SetOnAsOveride();
      touchGridArr[8].SetOnAsOveride();
      touchGridArr[9].SetOnAsOveride();
      break;

    case "Line_3_4":
      otherGridEle[14].SetOnAsOveride();
      otherGridEle[15].SetOnAsOveride();
      touchGridArr[7].SetOnAsOveride();
      touchGridArr[8].SetOnAsOveride();
      touchGridArr[9].SetOnAsOveride();
      touchGridArr[10].SetOnAsOveride();
      touchGridArr[11].SetOnAsOveride();
      touchGridArr[12].SetOnAsOveride();
      break;

    case "Line_4_5":
      otherGridEle[15].SetOnAsOveride();
      otherGridEle[16].SetOnAsOveride();
      touchGridArr[10].SetOnAsOveride();
      touchGridArr[11].SetOnAsOveride();
      touchGridArr[12].SetOnAsOveride();
      touchGridArr[13].SetOnAsOveride();
      touchGridArr[14].SetOnAsOveride();
      touchGridArr[15].SetOnAsOveride();
      break;

    case "Line_5_6":
      otherGridEle[16].SetOnAsOveride();
      otherGridEle[17].SetOnAsOveride();
      touchGridArr[13].SetOnAsOveride();
      touchGridArr[14].SetOnAsOveride();
      touchGridArr[15].SetOnAsOveride();
      touchGridArr[16].SetOnAsOveride();
      touchGridArr[17].SetOnAsOveride();
      touchGridArr[18].SetOnAsOveride();
      break;

    case "Line_6_7":
      otherGridEle[17].SetOnAsOveride();
      otherGridEle[18].SetOnAsOveride();
      touchGridArr[16].SetOnAsOveride();
      touchGridArr[17].SetOnAsOveride();
      touchGridArr[18].SetOnAsOveride();
      touchGridArr[19].SetOnAsOveride();
      touchGridArr[20].SetOnAsOveride();
      touchGridArr[21].SetOnAsOveride();
      break;

    case "Line_7_8":
      otherGridEle[18].SetOnAsOveride();
      otherGridEle[19].SetOnAsOveride();
      touchGridArr[19].SetOnAsOveride();
      touchGridArr[20].SetOnAsOveride();
      touchGridArr[21].SetOnAsOveride();
      touchGridArr[22].SetOnAsOveride();
      touchGridArr[23].SetOnAsOveride();
      touchGridArr[24].SetOnAsOveride();
      break;

    case "Line_8_9":
      otherGridEle[19].SetOnAsOveride();
      otherGridEle[20].SetOnAsOveride();
      touchGridArr[22].SetOnAsOveride();
      touchGridArr[23].SetOnAsOveride();
      touchGridArr[24].SetOnAsOveride();
      touchGridArr[25].SetOnAsOveride();
      touchGridArr[26].SetOnAsOveride();
      touchGridArr[27].SetOnAsOveride();
      break;

    case "Line_9_10":
      otherGridEle[20].SetOnAsOveride();
      otherGridEle[21].SetOnAsOveride();
      touchGridArr[25].SetOnAsOveride();
      touchGridArr[26].SetOnAsOveride();
      touchGridArr[27].SetOnAsOveride();
      touchGridArr[28].SetOnAsOveride();
      touchGridArr[29].SetOnAsOveride();
      touchGridArr[30].SetOnAsOveride();
      break;

    case "Line_10_11":
      otherGridEle[21].SetOnAsOveride();
      otherGridEle[22].SetOnAsOveride();
      touchGridArr[28].SetOnAsOveride();
      touchGridArr[29].SetOnAsOveride();
      touchGridArr[30].SetOnAsOveride();
      touchGridArr[31].SetOnAsOveride();
      touchGridArr[32].SetOnAsOveride();
      touchGridArr[33].SetOnAsOveride();
      break;

    case "Line_11_12":
      otherGridEle[22].SetOnAsOveride();
      otherGridEle[23].SetOnAsOveride();
      touchGridArr[31].SetOnAsOveride();
      touchGridArr[32].SetOnAsOveride();
      touchGridArr[33].SetOnAsOveride();
      touchGridArr[34].SetOnAsOveride();
      touchGridArr[35].SetOnAsOveride();
      touchGridArr[36].SetOnAsOveride();
      break;

    // The only case that lights number 0. It switches on the zero-line cell in slot 35 together
    // with the Line_1 cell in slot 12, plus numbers 0 to 3.
    case "Line_0_1_2_3":
      otherGridEle[35].SetOnAsOveride();
      otherGridEle[12].SetOnAsOveride();
      touchGridArr[0].SetOnAsOveride();
      touchGridArr[1].SetOnAsOveride();
      touchGridArr[2].SetOnAsOveride();
      touchGridArr[3].SetOnAsOveride();
      break;
    }
  }

  //--------------------------------------------------------------------------
  // Sets up the Multiple Number board
  //--------------------------------------------------------------------------

  void SetMultipleNumberBoard() {
    // The five cells that include 0 come first, at indices 0 to 4. All lookups go through the
    // "MultipleNumberBoard" parent, and a renamed child throws here, which also ends Start.
    multipleTouchGridArr[0] = transform.Find("MultipleNumberBoard").transform.Find("Num_0_1").GetComponent<TouchGridObject>();
    multipleTouchGridArr[1] = transform.Find("MultipleNumberBoard").transform.Find("Num_0_2").GetComponent<TouchGridObject>();
    multipleTouchGridArr[2] = transform.Find("MultipleNumberBoard").transform.Find("Num_0_3").GetComponent<TouchGridObject>();
    multipleTouchGridArr[3] = transform.Find("MultipleNumberBoard").transform.Find("Num_0_1_2").GetComponent<TouchGridObject>();
    multipleTouchGridArr[4] = transform.Find("MultipleNumberBoard").transform.Find("Num_0_2_3").GetComponent<TouchGridObject>();
    // Indices 5 to 37 are vertical neighbours three apart: 5 to 15 start from 1, 16 to 26 from 2
    // and 27 to 37 from 3. For example, index 8 holds "Num_10_13".
    multipleTouchGridArr[5] = transform.Find("MultipleNumberBoard").transform.Find("Num_1_4").GetComponent<TouchGridObject>();
    multipleTouchGridArr[6] = transform.Find("MultipleNumberBoard").transform.Find("Num_4_7").GetComponent<TouchGridObject>();
    multipleTouchGridArr[7] = transform.Find("MultipleNumberBoard").transform.Find("Num_7_10").GetComponent<TouchGridObject>();
    multipleTouchGridArr[8] = transform.Find("MultipleNumberBoard").transform.Find("Num_10_13").GetComponent<TouchGridObject>();
    multipleTouchGridArr[9] = transform.Find("MultipleNumberBoard").transform.Find("Num_13_16").GetComponent<TouchGridObject>();
    multipleTouchGridArr[10] = transform.Find("MultipleNumberBoard").transform.Find("Num_16_19").GetComponent<TouchGridObject>();
    multipleTouchGridArr[11] = transform.Find("MultipleNumberBoard").transform.Find("Num_19_22").GetComponent<TouchGridObject>();
    multipleTouchGridArr[12] = transform.Find("MultipleNumberBoard").transform.Find("Num_22_25").GetComponent<TouchGridObject>();
    multipleTouchGridArr[13] = transform.Find("MultipleNumberBoard").transform.Find("Num_25_28").GetComponent<TouchGridObject>();
    multipleTouchGridArr[14] = transform.Find("MultipleNumberBoard").transform.Find("Num_28_31").GetComponent<TouchGridObject>();
    multipleTouchGridArr[15] = transform.Find("MultipleNumberBoard").transform.Find("Num_31_34").GetComponent<TouchGridObject>();
    multipleTouchGridArr[16] = transform.Find("MultipleNumberBoard").transform.Find("Num_2_5").GetComponent<TouchGridObject>();
    multipleTouchGridArr[17] = transform.Find("MultipleNumberBoard").transform.Find("Num_5_8").GetComponent<TouchGridObject>();
    multipleTouchGridArr[18] = transform.Find("MultipleNumberBoard").transform.Find("Num_8_11").GetComponent<TouchGridObject>();
    multipleTouchGridArr[19] = transform.Find("MultipleNumberBoard").transform.Find("Num_11_14").GetComponent<TouchGridObject>();
    multipleTouchGridArr[20] = transform.Find("MultipleNumberBoard").transform.Find("Num_14_17").GetComponent<TouchGridObject>();
    multipleTouchGridArr[21] = transform.Find("MultipleNumberBoard").transform.Find("Num_17_20").GetComponent<TouchGridObject>();
    multipleTouchGridArr[22] = transform.Find("MultipleNumberBoard").transform.Find("Num_20_23").GetComponent<TouchGridObject>();
    multipleTouchGridArr[23] = transform.Find("MultipleNumberBoard").transform.Find("Num_23_26").GetComponent<TouchGridObject>();
    multipleTouchGridArr[24] = transform.Find("MultipleNumberBoard").transform.Find("Num_26_29").GetComponent<TouchGridObject>();
    multipleTouchGridArr[25] = transform.Find("MultipleNumberBoard").transform.Find("Num_29_32").GetComponent<TouchGridObject>();
    multipleTouchGridArr[26] = transform.Find("MultipleNumberBoard").transform.Find("Num_32_35").GetComponent<TouchGridObject>();
    multipleTouchGridArr[27] = transform.Find("MultipleNumberBoard").transform.Find("Num_3_6").GetComponent<TouchGridObject>();
    multipleTouchGridArr[28] = transform.Find("MultipleNumberBoard").transform.Find("Num_6_9").GetComponent<TouchGridObject>();
    multipleTouchGridArr[29] = transform.Find("MultipleNumberBoard").transform.Find("Num_9_12").GetComponent<TouchGridObject>();
    multipleTouchGridArr[30] = transform.Find("MultipleNumberBoard").transform.Find("Num_12_15").GetComponent<TouchGridObject>();
    multipleTouchGridArr[31] = transform.Find("MultipleNumberBoard").transform.Find("Num_15_18").GetComponent<TouchGridObject>();
    multipleTouchGridArr[32] = transform.Find("MultipleNumberBoard").transform.Find("Num_18_21").GetComponent<TouchGridObject>();
    multipleTouchGridArr[33] = transform.Find("MultipleNumberBoard").transform.Find("Num_21_24").GetComponent<TouchGridObject>();
    multipleTouchGridArr[34] = transform.Find("MultipleNumberBoard").transform.Find("Num_24_27").GetComponent<TouchGridObject>();
    multipleTouchGridArr[35] = transform.Find("MultipleNumberBoard").transform.Find("Num_27_30").GetComponent<TouchGridObject>();
    multipleTouchGridArr[36] = transform.Find("MultipleNumberBoard").transform.Find("Num_30_33").GetComponent<TouchGridObject>();
    multipleTouchGridArr[37] = transform.Find("MultipleNumberBoard").transform.Find("Num_33_36").GetComponent<TouchGridObject>();
    // Indices 38 to 61 are horizontal neighbours: 38 to 49 hold n and n + 1 starting at 1, and 50
    // to 61 start at 2. For example, index 41 holds "Num_10_11".
    multipleTouchGridArr[38] = transform.Find("MultipleNumberBoard").transform.Find("Num_1_2").GetComponent<TouchGridObject>();
    multipleTouchGridArr[39] = transform.Find("MultipleNumberBoard").transform.Find("Num_4_5").GetComponent<TouchGridObject>();
    multipleTouchGridArr[40] = transform.Find("MultipleNumberBoard").transform.Find("Num_7_8").GetComponent<TouchGridObject>();
    multipleTouchGridArr[41] = transform.Find("MultipleNumberBoard").transform.Find("Num_10_11").GetComponent<TouchGridObject>();
    multipleTouchGridArr[42] = transform.Find("MultipleNumberBoard").transform.Find("Num_13_14").GetComponent<TouchGridObject>();
    multipleTouchGridArr[43] = transform.Find("MultipleNumberBoard").transform.Find("Num_16_17").GetComponent<TouchGridObject>();
    multipleTouchGridArr[44] = transform.Find("MultipleNumberBoard").transform.Find("Num_19_20").GetComponent<TouchGridObject>();
    multipleTouchGridArr[45] = transform.Find("MultipleNumberBoard").transform.Find("Num_22_23").GetComponent<TouchGridObject>();
    multipleTouchGridArr[46] = transform.Find("MultipleNumberBoard").transform.Find("Num_25_26").GetComponent<TouchGridObject>();
    multipleTouchGridArr[47] = transform.Find("MultipleNumberBoard").transform.Find("Num_28_29").GetComponent<TouchGridObject>();
    multipleTouchGridArr[48] = transform.Find("MultipleNumberBoard").transform.Find("Num_31_32").GetComponent<TouchGridObject>();
    multipleTouchGridArr[49] = transform.Find("MultipleNumberBoard").transform.Find("Num_34_35").GetComponent<TouchGridObject>();
    multipleTouchGridArr[50] = transform.Find("MultipleNumberBoard").transform.Find("Num_2_3").GetComponent<TouchGridObject>();
    multipleTouchGridArr[51] = transform.Find("MultipleNumberBoard").transform.Find("Num_5_6").GetComponent<TouchGridObject>();
    multipleTouchGridArr[52] = transform.Find("MultipleNumberBoard").transform.Find("Num_8_9").GetComponent<TouchGridObject>();
    multipleTouchGridArr[53] = transform.Find("MultipleNumberBoard").transform.Find("Num_11_12").GetComponent<TouchGridObject>();
    multipleTouchGridArr[54] = transform.Find("MultipleNumberBoard").transform.Find("Num_14_15").GetComponent<TouchGridObject>();
    multipleTouchGridArr[55] = transform.Find("MultipleNumberBoard").transform.Find("Num_17_18").GetComponent<TouchGridObject>();
    multipleTouchGridArr[56] = transform.Find("MultipleNumberBoard").transform.Find("Num_20_21").GetComponent<TouchGridObject>();
    multipleTouchGridArr[57] = transform.Find("MultipleNumberBoard").transform.Find("Num_23_24").GetComponent<TouchGridObject>();
    multipleTouchGridArr[58] = transform.Find("MultipleNumberBoard").transform.Find("Num_26_27").GetComponent<TouchGridObject>();
    multipleTouchGridArr[59] = transform.Find("MultipleNumberBoard").transform.Find("Num_29_30").GetComponent<TouchGridObject>();
    multipleTouchGridArr[60] = transform.Find("MultipleNumberBoard").transform.Find("Num_32_33").GetComponent<TouchGridObject>();
    multipleTouchGridArr[61] = transform.Find("MultipleNumberBoard").transform.Find("Num_35_36").GetComponent<TouchGridObject>();
    // Indices 62 to 83 are four-number cells: 62 to 72 start from 1 and 73 to 83 from 2. For
    // example, index 62 holds "Num_1_4_2_5".
    multipleTouchGridArr[62] = transform.Find("MultipleNumberBoard").transform.Find("Num_1_4_2_5").GetComponent<TouchGridObject>();
    multipleTouchGridArr[63] = transform.Find("MultipleNumberBoard").transform.Find("Num_4_7_5_8").GetComponent<TouchGridObject>();
    multipleTouchGridArr[64] = transform.Find("MultipleNumberBoard").transform.Find("Num_7_10_8_11").GetComponent<TouchGridObject>();
    multipleTouchGridArr[65] = transform.Find("MultipleNumberBoard").transform.Find("Num_10_13_11_14").GetComponent<TouchGridObject>();
    multipleTouchGridArr[66] = transform.Find("MultipleNumberBoard").transform.Find("Num_13_16_14_17").GetComponent<TouchGridObject>();
    multipleTouchGridArr[67] = transform.Find("MultipleNumberBoard").transform.Find("Num_16_19_17_20").GetComponent<TouchGridObject>();
    multipleTouchGridArr[68] = transform.Find("MultipleNumberBoard").transform.Find("Num_19_22_20_23").GetComponent<TouchGridObject>();
    multipleTouchGridArr[69] = transform.Find("MultipleNumberBoard").transform.Find("Num_22_25_23_26").GetComponent<TouchGridObject>();
    multipleTouchGridArr[70] = transform.Find("MultipleNumberBoard").transform.Find("Num_25_28_26_29").GetComponent<TouchGridObject>();
    multipleTouchGridArr[71] = transform.Find("MultipleNumberBoard").transform.Find("Num_28_31_29_32").GetComponent<TouchGridObject>();
    multipleTouchGridArr[72] = transform.Find("MultipleNumberBoard").transform.Find("Num_31_34_32_35").GetComponent<TouchGridObject>();
    multipleTouchGridArr[73] = transform.Find("MultipleNumberBoard").transform.Find("Num_2_5_3_6").GetComponent<TouchGridObject>();
    multipleTouchGridArr[74] = transform.Find("MultipleNumberBoard").transform.Find("Num_5_8_6_9").GetComponent<TouchGridObject>();
    multipleTouchGridArr[75] = transform.Find("MultipleNumberBoard").transform.Find("Num_8_11_9_12").GetComponent<TouchGridObject>();
    multipleTouchGridArr[76] = transform.Find("MultipleNumberBoard").transform.Find("Num_11_14_12_15").GetComponent<TouchGridObject>();
    multipleTouchGridArr[77] = transform.Find("MultipleNumberBoard").transform.Find("Num_14_17_15_18").GetComponent<TouchGridObject>();
    multipleTouchGridArr[78] = transform.Find("MultipleNumberBoard").transform.Find("Num_17_20_18_21").GetComponent<TouchGridObject>();
    multipleTouchGridArr[79] = transform.Find("MultipleNumberBoard").transform.Find("Num_20_23_21_24").GetComponent<TouchGridObject>();
    multipleTouchGridArr[80] = transform.Find("MultipleNumberBoard").transform.Find("Num_23_26_24_27").GetComponent<TouchGridObject>();
    multipleTouchGridArr[81] = transform.Find("MultipleNumberBoard").transform.Find("Num_26_29_27_30").GetComponent<TouchGridObject>();
    multipleTouchGridArr[82] = transform.Find("MultipleNumberBoard").transform.Find("Num_29_32_30_33").GetComponent<TouchGridObject>();
    // The last write uses index 83, so all 84 slots of the default array are filled when every
    // lookup succeeds.
    multipleTouchGridArr[83] = transform.Find("MultipleNumberBoard").transform.Find("Num_32_35_33_36").GetComponent<TouchGridObject>();
  }
}
