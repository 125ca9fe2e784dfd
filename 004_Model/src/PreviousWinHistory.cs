/*
 * Keeps a row of up to eleven past-result markers under this object and moves a separate indicator
 * between table positions. SetNewWin clones the marker prefab, labels and colours it, pushes it to
 * the front of winHistoryArr and lays the row out again. SetPrevWinIndiStartAndEnd picks the
 * indicator's next target from the stage counter winIndiSet and arms Update, which slides the
 * indicator there. On arrival, Update either starts the second leg of the move or plays the hit
 * sound. Each outside call therefore gives two legs: up to a fixed point and then down onto the
 * passed object, or, on the next call, up and then to a second fixed point.
 */
using UnityEngine;

public class PreviousWinHistory : MonoBehaviour
{
    public Color black;
    public Color red;
    public Color green;
    public GameObject prevWinObj;
    /// <summary>
    /// Euler angles of 63 degrees about x, given to every new marker in place of the prefab's
    /// rotation.
    /// </summary>
    Vector3 winRotation;
    BetHistory_Control betHistory;
    Roulette_Control rouletteCont;
    GameObject prevWinIndi;
    bool waitCanMoveIndi;
    public int betAmm;

    [HideInInspector] public Transform endMarker;
    /// <summary>
    /// The newest marker sits at index 0 and the oldest at index 10; the oldest is destroyed when a
    /// new entry arrives with all eleven slots filled.
    /// </summary>
    GameObject[] winHistoryArr = new GameObject[11];
    Transform startMarker;
    public float speed = 1f;
    float journeyLength;
    float startTime;
    /// <summary>
    /// Stage counter that cycles 0 to 3; stages 0 and 2 are started by outside calls, and stages 1
    /// and 3 are chained from Update.
    /// </summary>
    int winIndiSet;
    public bool turnOn;
    Transform endPosHold;

    void Start()
    {
        betHistory = GameObject.Find("BetHistory_Control").GetComponent<BetHistory_Control>();
        rouletteCont = GameObject.Find("Roulette_Control").GetComponent<Roulette_Control>();
        prevWinIndi = transform.Find("PrevWinIndicator").gameObject;
        endMarker = transform.Find("PrevWinEndMarker");
        winRotation = new Vector3(63, 0, 0);
    }

    private void Update()
    {
        if (turnOn)
        {
            // Random.Range with int bounds excludes the upper bound, so this test entry is a
            // number from 0 to 36, always shown black.
            int randNum = Random.Range(0, 37);
            SetNewWin(randNum, "Black");
            turnOn = false;
        }
        if (waitCanMoveIndi == true)
        {
            // startMarker is the indicator's own transform, so the lerp start moves with it every
            // frame and the indicator closes a growing share of the remaining distance; a
            // fracJourney past 1 is clamped by Lerp.
            float distCovered = ((Time.time - startTime) * speed);
            float fracJourney = distCovered / journeyLength;

            prevWinIndi.transform.position = Vector3.Lerp(startMarker.position, new Vector3(endMarker.position.x, endMarker.position.y, endMarker.position.z), fracJourney);

            // Unity's Vector3 == compares approximately, so this fires once the clamped lerp lands
            // on the target.
            if (prevWinIndi.transform.position == new Vector3(endMarker.position.x, endMarker.position.y, endMarker.position.z))
            {
                waitCanMoveIndi = false;
                // winIndiSet has already been advanced, so 1 or 3 here means an upward leg just
                // ended and the follow-up leg starts toward endPosHold; 0 or 2 means a full
                // two-leg move has ended.
                if (winIndiSet != 0 && winIndiSet != 2)
                {
                    SetPrevWinIndiStartAndEnd(endPosHold);
                }
                else
                {
                    if (winIndiSet == 2 || winIndiSet == 0)
                    {
                        // A stored Sound value of 0 means sound on, and GetInt returns 0 for a
                        // missing key, so sound plays by default.
                        if (PlayerPrefs.GetInt("Sound") == 0)
                        {
                            rouletteCont.audioSource1.clip = rouletteCont.ballHit1;
                            rouletteCont.audioSource1.Play();
                        }
                    }
                }
            }
        }
    }

    public void SetPrevWinIndiStartAndEnd(Transform winTouchObj)
    {
        // Kept so that the second leg chained from Update can reuse the same target.
        endPosHold = winTouchObj;
        switch (winIndiSet)
        {
            case 0:
                if (PlayerPrefs.GetInt("Sound") == 0)
                {
                    rouletteCont.audioSource1.clip = rouletteCont.menuClose;
                    rouletteCont.audioSource1.Play();
                }
                startMarker = prevWinIndi.transform;
                endMarker.position = new Vector3(0, 3.507f, -6.038f);
                break;
            case 1:
                startMarker = prevWinIndi.transform;
                endMarker.position = new Vector3(winTouchObj.position.x, 1.089f, winTouchObj.position.z);
                break;
            case 2:
                if (PlayerPrefs.GetInt("Sound") == 0)
                {
                    rouletteCont.audioSource1.clip = rouletteCont.menuClose;
                    rouletteCont.audioSource1.Play();
                }
                startMarker = prevWinIndi.transform;
                endMarker.position = new Vector3(0, 3.507f, -6.038f);
                break;
            case 3:
                startMarker = prevWinIndi.transform;
                endMarker.position = new Vector3(5.72f, 1.092f, -2);
                break;
        }
        // The counter is advanced before the next leg is measured and wraps from 4 to 0, so the
        // stages run 0, 1, 2, 3 in turn.
        winIndiSet++;

        startTime = Time.time;
        journeyLength = Vector3.Distance(startMarker.position, endMarker.position);
        if (winIndiSet == 4)
        {
            winIndiSet = 0;
        }
        waitCanMoveIndi = true;
    }

    public void SetNewWin(int winNum, string winColor)
    {
        GameObject prevWin = Instantiate(prevWinObj, transform.position, prevWinObj.transform.rotation);
        prevWin.name = "PreviousWin";
        prevWin.transform.parent = transform;
        prevWin.transform.rotation = Quaternion.Euler(winRotation);
        prevWin.transform.Find("Txt").GetComponent<TextMesh>().text = winNum.ToString();
        switch (winColor)
        {
            case "Black":
                prevWin.GetComponent<SpriteRenderer>().color = black;
                break;
            case "Red":
                prevWin.GetComponent<SpriteRenderer>().color = red;
                break;
            case "Green":
                prevWin.GetComponent<SpriteRenderer>().color = green;
                break;
        }

        // Slot 10 is overwritten by the shift below, so its object is destroyed first rather than
        // left in the scene.
        if (winHistoryArr[10] != null)
        {
            Destroy(winHistoryArr[10].gameObject);
        }
        for (int h = 10; h > -1; h--)
        {
            if (h > 0)
            {
                winHistoryArr[h] = winHistoryArr[h - 1];
            }
            else
            {
                winHistoryArr[h] = prevWin;
            }
        }
        float moveAmm = -3;
        // Slots are spaced 0.6 apart starting at x = -3, so index 0 sits at -3 and index 10 at 3;
        // empty slots still advance the spacing.
        for (int h = 0; h < 11; h++)
        {
            if (winHistoryArr[h] != null)
            {
                winHistoryArr[h].transform.localPosition = new Vector3(moveAmm, 0.09f, 0.182f);
            }
            moveAmm += 0.6f;
        }
    }
}
