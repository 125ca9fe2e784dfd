/*
 * Drives one pickable card in a bonus pick game. While idle, CheckMovement and DoMove call each
 * other through EnumeratorManager callbacks: a random wait, then a rotation to a random angle,
 * then a new wait. This continues until StopMovement is set, after which the card rotates back to
 * StartRotation. PlayAnim takes the next pick index from BonusGameController and chooses win or
 * lose from GameController's BonusPicks. Update then steps through the frames and, on the last
 * one, shows the result text and reopens picking.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BonusSymbol : MonoBehaviour
{
    public RectTransform RotateTransform;
    public Button ClickButton;
    public BonusText BonusTextObject;
    public BonusFrames Frames;
    public int SymbolLevel; // 0 win, 1 lose
    public bool IsAnimating = false;
    public float ElapsedTime = 0f;
    public int Frame = 0;
    public Image SymbolImage;
    public int AnimType = 0;

    public Vector3 MinRotation;
    public Vector3 MaxRotation;
    public Vector3 StartRotation;


    public float MinWait;
    public float MaxWait;
    public float RotateSpeed = 1f;
    public bool StopMovement = false;

    [SerializeField]
    public UnityEvent FlippedEvent;

    [SerializeField]
    public UnityEvent SelectedAllEvent;

    private bool Clicked = false;
    /// <summary>
    /// Holds 5 until PlayAnim assigns the real pick index.
    /// </summary>
    private int BonusIndex = 5;

    // Use this for initialization
    void Start()
    {
        ClickButton = GetComponent<Button>();
        RectTransform RectTrans = GetComponent<RectTransform>();
        // Captured once as the rest pose that every return rotation aims for.
        StartRotation = RectTrans.rotation.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsAnimating)
        {
            // Frame index comes from elapsed time, e.g. 0.12 s with an FpsRatio of 0.05 gives
            // round(2.4) = 2. The animation ends once the index reaches the last frame, so 8
            // frames end at index 7.
            Frame = Mathf.RoundToInt(ElapsedTime / ReelOptions.Instance.FpsRatio);
            if (Frame >= (Frames.Sprites[SymbolLevel].Length - 1))
            {
                IsAnimating = false;
                if (FlippedEvent != null)
                {
                    FlippedEvent.Invoke();
                }
                if (SymbolLevel == 0)
                {
                    BonusTextObject.SetWin((float)GameController.instance.BonusPicks[BonusIndex]);
                }
                else
                {
                    BonusTextObject.SetLose();
                }
                BonusTextObject.GetComponent<PingPongScaler>().ScaleUp(null);
                // Picking is reopened only after the flip has finished.
                BonusGameController.Instance.CanPlayPick = true;

                // Fires on the last allowed pick, e.g. with MaxSelection 5 the picks use indices 0
                // to 4 and index 4 raises SelectedAllEvent.
                if ((BonusIndex + 1) == BonusGameController.Instance.MaxSelection)
                {
                    if (SelectedAllEvent != null)
                    {
                        SelectedAllEvent.Invoke();
                    }
                }
            }
            // These lines still run on the frame that ends the animation, so the final sprite is
            // drawn.
            ElapsedTime += Time.deltaTime;
            SymbolImage.sprite = Frames.Sprites[SymbolLevel][Frame];
        }
    }

    /// <summary>
    /// The level set here is replaced in PlayAnim by the value from BonusPicks.
    /// </summary>
    public void SetSymbol(bool IsWinningSymbol)
    {
        Clicked = false;
        ClickButton.interactable = true;
        if (IsWinningSymbol)
        {
            SymbolLevel = 0;
        }
        else
        {
            SymbolLevel = 1;
        }
        Frame = 0;
        SymbolImage.sprite = Frames.IdleFrame;
    }

    public void Reset()
    {
        Frame = 0;
        SymbolImage.sprite = Frames.IdleFrame;
        ClickButton.interactable = true;
    }

    public void PlayAnim()
    {
        // The shared counter is advanced before the check below, so a pick beyond the limit still
        // consumes an index.
        BonusIndex = BonusGameController.Instance.CardSelected;
        BonusGameController.Instance.CardSelected++;

        ClickButton.interactable = false;
        StopMovement = true;
        // At the limit the card is only disabled and stopped, with no animation or sound.
        if (BonusIndex == BonusGameController.Instance.MaxSelection)
        {
            return;
        }

        // A positive pick value counts as a win, while zero or less counts as a loss.
        if (GameController.instance.BonusPicks[BonusIndex] > 0)
        {
            SymbolLevel = 0;
            SoundController.instance.BonusWin();
        }
        else
        {
            SymbolLevel = 1;
            SoundController.instance.BonusLose();
        }


        EnumeratorManager.instance.AddRotateRectTransform(
            RotateTransform, null, StartRotation, 0.5f, false, false, true, true
            );
        ElapsedTime = 0f;
        IsAnimating = true;
    }

    public void StartRandomMovement()
    {
        CheckMovement(null);
    }

    public void CheckMovement(object sender)
    {
        // A random wait between MinWait and MaxWait is drawn on each pass of the idle loop.
        float WaitTime = Random.Range(MinWait, MaxWait);
        if (!StopMovement)
        {
            UnityAction<object> MoveFunc = DoMove;
            EnumeratorManager.instance.AddDelayCallback(RotateTransform, WaitTime, MoveFunc);
        }
        else
        {
            EnumeratorManager.instance.AddRotateRectTransform(
                RotateTransform, null, StartRotation, 0.5f, false, false, true, true
            );
        }
    }

    public void DoMove(object sender)
    {
        float RandX = Random.Range(MinRotation.x, MaxRotation.x);
        float RandY = Random.Range(MinRotation.y, MaxRotation.y);
        float RandZ = Random.Range(MinRotation.z, MaxRotation.z);

        // Passing CheckMovement as the completion callback closes the idle loop, so another wait
        // is scheduled after each rotation.
        UnityAction<object> MoveFunc = CheckMovement;

        if (!StopMovement)
        {
            EnumeratorManager.instance.AddRotateRectTransform(
            RotateTransform, null, new Vector3(RandX, RandY, RandZ), RotateSpeed, false, false, true, true, MoveFunc
            );
        }
        else
        {

            EnumeratorManager.instance.AddRotateRectTransform(
                RotateTransform, null, StartRotation, 0.5f, false, false, true, true
            );
        }
    }
}
