/*
 * Moves this touch box with the pointer over the table and turns a release over the touch grid
 * into a bet. While the button is held, the box follows the raycast hit point and shows the held
 * chip when TouchGrid reports a touched cell. After 20 held frames it shifts left and asks
 * CamHolderControl to move. On release it resets, picks a camera side and, if a cell is touched,
 * checks the chip against credits and table limits. It then either places the chip through
 * BetHistory_Control and Roulette_Control or shows a warning through NoticeSlider. Nothing runs
 * while an ad is showing.
 */
using UnityEngine;

public class TouchBoxBehaviour : MonoBehaviour
{
    Menu_Control menuCont;
    TouchGrid touchGrid;
    Roulette_Control roulette_Control;
    BetHistory_Control betHistory;
    NoticeSlider noticeSlider;
    TopBar topBar;
    CamHolderControl camHolder;
    public bool firstTouch;
    bool camFocussed;
    int touchCount;
    GameObject touchBetchip;

    void Start()
    {
        noticeSlider = GameObject.Find("Camera").transform.Find("NoticeSlider").GetComponent<NoticeSlider>();
        menuCont = GameObject.Find("Menu").GetComponent<Menu_Control>();
        touchGrid = GameObject.Find("Touch_Grid").GetComponent<TouchGrid>();
        roulette_Control = GameObject.Find("Roulette_Control").GetComponent<Roulette_Control>();
        betHistory = GameObject.Find("BetHistory_Control").GetComponent<BetHistory_Control>();
        topBar = GameObject.Find("Camera").transform.Find("TopBar").GetComponent<TopBar>();
        camHolder = GameObject.Find("CamHolder").GetComponent<CamHolderControl>();
        touchBetchip = transform.Find("TouchBetchip").gameObject;
    }

    void Update()
    {
        if(AdController.Showing == false)
        {                
            // Holding is ignored while the wheel spins or a menu is open, but the release branch
            // below is not gated this way, so a release always resets state.
            if (Input.GetMouseButton(0) && roulette_Control.isSpinning == false && roulette_Control.inMenu == false)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit depthCheck;
                // The hit result is not checked; if the ray hits nothing, depthCheck keeps its
                // default zero point.
                Physics.Raycast(ray, out depthCheck);

                // The height is fixed at 0.763 and z is offset by 0.16, placing the box just above
                // the table near the touch point.
                transform.position = new Vector3(depthCheck.point.x, 0.763f, depthCheck.point.z + 0.16f);


                // Chip deletion in the history is enabled on the first press only.
                if (firstTouch == false)
                {
                    betHistory.canDeleteChips = true;
                    firstTouch = true;
                }
                if (touchGrid.gridIsTouched == true && roulette_Control.isSpinning == false)
                {
                    touchBetchip.SetActive(true);
                }

                // touchCount counts held frames, so the shift and camera move begin on the 21st
                // frame and depend on frame rate.
                if (touchCount < 20)
                {
                    touchCount++;
                }
                else
                {
                    transform.position = new Vector3(depthCheck.point.x - 0.75f, 0.763f, depthCheck.point.z + 0.16f);

                    // camFocussed limits the camera request to once per press; the release clears
                    // it.
                    if(camFocussed == false)
                    {
                        camHolder.isClicking = true;
                        camHolder.camUpOrDown = true;
                        camFocussed = true;
                    }
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                touchBetchip.SetActive(false);
                touchCount = 0;
                camHolder.camUpOrDown = false;
                camFocussed = false;

                // The camera side follows the sign of its local x: positive sets isRightOrLeft to
                // false, and zero or negative sets it to true.
                if (camHolder.transform.localPosition.x > 0)
                {
                    camHolder.isRightOrLeft = false;
                }
                else
                {
                    camHolder.isRightOrLeft = true;
                }
                transform.position = new Vector3(0, 0.61f, 0);
                if (touchGrid.gridIsTouched == true && roulette_Control.isSpinning == false)
                {
                    string warning = "";
                    bool canSendNotice = false;
                    topBar.canShowBetNum = true;
                    topBar.canShowWinNum = true;
                    Debug.Log(roulette_Control.betNum + roulette_Control.betObj.betAmmount + " and " + roulette_Control.maxBet);
                    // Order of checks: credits for this chip (earlier chips are already taken out of
                    // creditsNum), then the table maximum for the total, then the table minimum for
                    // this one chip; the first check that fails sets the warning.
                    if (roulette_Control.creditsNum >= roulette_Control.betObj.betAmmount)
                    {
                        // Example: betNum 90, a chip of 20 and maxBet 100 give 110, which is over
                        // the limit, so MaximumBetForTable is shown and nothing is placed.
                        if (roulette_Control.betNum + roulette_Control.betObj.betAmmount <= roulette_Control.maxBet)
                        {
                            if (roulette_Control.betObj.betAmmount >= roulette_Control.minBet)
                            {
                                // On success, the chosen cell counts the chip and adds its amount,
                                // the bet is recorded in the history, the chip moves to the board
                                // and the rebet button is turned off.
                                touchGrid.betBtnChosen.chipCount++;
                                touchGrid.betBtnChosen.totalBetAmm += roulette_Control.betObj.betAmmount;
                                betHistory.AddToHistory(touchGrid.betBtnChosen.GetComponent<TouchGridObject>(),roulette_Control.betObj.betAmmount);
                                roulette_Control.MoveBetChipToBoard(touchGrid.betBtnChosen.GetComponent<TouchGridObject>());
                                menuCont.SetButtonActiveInactive(menuCont.rebetBtn, false);
                            }
                            else
                            {
                                warning = "MinimumBetForTable";
                                canSendNotice = true;
                            }
                        }
                        else
                        {
                            warning = "MaximumBetForTable";
                            canSendNotice = true;
                        }
                    }
                    else
                    {
                        warning = "Insufficient credits";
                        canSendNotice = true;
                    }

                    // A new slide starts only when none is showing and there is a warning;
                    // otherwise the text is replaced, which passes an empty string after a
                    // successful bet.
                    if (noticeSlider.isShowing == false && canSendNotice == true)
                    {
                        StartCoroutine(noticeSlider.ShowSliderNotice(warning));
                    }
                    else
                    {
                        noticeSlider.SetText(warning);
                    }

                    // The whoosh plays on every release over the grid, whether the chip was placed
                    // or refused.
                    if (PlayerPrefs.GetInt("Sound") == 0)
                    {
                        roulette_Control.audioSource1.clip = roulette_Control.chipWhoosh;
                        roulette_Control.audioSource1.Play();
                    }

                    touchGrid.ResetAllNumbers();
                }
            }
        }
    }
}
