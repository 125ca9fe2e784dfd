/*
 * Runs a swipeable paytable made of one initial page and a run of symbol pages, with a row of dot
 * markers that shows the current page. Show opens on page 0 and fades in the frame, markers and
 * page content. Hide fades everything out and finishes in HideDone, which reports to UIController.
 * Left, Right and horizontal drags change Position straight away. The new page's content only
 * appears after HideSlide's fade-out, when TransitionFadeOutDone switches pages and calls
 * UpdateSlide and UpdatePositionMarkers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PaytableController : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Static handle set in Awake; if more than one instance wakes, the last one overwrites it.
    /// </summary>
    public static PaytableController instance;

    public PaytableManager Manager;

    [Header("Position Markers")]
    public GameObject PositionMarkerPrefab;
    public Sprite PositionOn;
    public Sprite PositionOff;

    [Header("Content")]
    public RectTransform PositionContainer;
    public Image PaytableOverlay;
    public Image ExitBtn;
    public Image Panel;
    public Image LeftButton;
    public Image RightButton;
    public Text Disclaimer;

    [Header("Initial Page Content")]
    public GameObject InitialPage;
    public Image WildSymbol;
    public Text WildDescription;
    public Shadow WildDescriptionShadow;
    public SymbolPaymentUI ScatterSymbol;
    public Image Paylines;
    public Image ScatterAction;

    [Header("Symbol Page Content")]
    public GameObject SymbolPage;
    public GameObject SymbolDisplayPrefab;
    public SymbolPaymentUI[] Symbols;

    public bool PaytableShowing = false;
    public float ShowSpeed = 3.0f;

    /// <summary>
    /// Set on pointer down and cleared on pointer up or after a swipe fires, so one press turns at
    /// most one page.
    /// </summary>
    public bool Dragging = false;
    /// <summary>
    /// Fraction of the screen width a drag must cover before it turns a page.
    /// </summary>
    public float DragRequired = 0.1f;

    /// <summary>
    /// 0 is the initial page and 1..Slides are symbol pages, so Slides is the highest valid
    /// Position, not a page count.
    /// </summary>
    public int Position = 0;
    public int Slides = 0;
    /// <summary>
    /// One marker per Position, in order, so marker i lights when Position equals i.
    /// </summary>
    private List<Image> PositionMarkers = new List<Image>();

    void Awake()
    {
        instance = this;
        // Slides is the last position: slide 0, then one slide per four payments; 9 payments give
        // 3, and 8 give 2.
        Slides = Mathf.CeilToInt(Manager.SymbolPayments.Length / 4f);
        // Runs Slides + 1 times so that the initial page gets a marker as well as each symbol
        // page.
        for (int i = 0; i <= Slides; i++)
        {
            GameObject marker = Instantiate(PositionMarkerPrefab);
            marker.transform.SetParent(PositionContainer);
            // SetParent keeps the world transform by default, which can change local scale, so the
            // scale is reset to 1.
            marker.transform.localScale = new Vector3(1, 1, 1);
            PositionMarkers.Add(marker.GetComponent<Image>());
        }
        UpdatePositionMarkers();

        // The description starts at zero visibility so that the first fade-in in UpdateSlide
        // starts from hidden.
        WildDescription.color = Common.CustomVisibility(Manager.SymbolCountTextColour, 0.0f);
        WildDescriptionShadow.effectColor = Manager.SymbolCountShadowColour;
    }

    private void UpdatePositionMarkers()
    {
        for (int i = 0; i < PositionMarkers.Count; i++)
        {
            if (i == Position)
            {
                PositionMarkers[i].sprite = PositionOn;
            }
            else
            {
                PositionMarkers[i].sprite = PositionOff;
            }
        }
    }

    /// <summary>
    /// Fills and fades in the content for the current Position. It expects the matching page to be
    /// active already, which Show and TransitionFadeOutDone ensure.
    /// </summary>
    private void UpdateSlide()
    {
        if (Position == 0)
        {
            ScatterSymbol.SetSymbol(ReelManager.instance.GetSymbolSprite(ReelManager.instance.ScatterSymbol));
            ScatterSymbol.SetScatterPayment(Manager.ScatterPayments);

            WildSymbol.sprite = ReelManager.instance.GetSymbolSprite(ReelManager.instance.WildSymbol);

            ScatterSymbol.FadeIn(ShowSpeed);
            EnumeratorManager.instance.AddColorImage(WildSymbol, null, Color.white, ShowSpeed);
            EnumeratorManager.instance.AddColorImage(Paylines, null, Color.white, ShowSpeed);
            EnumeratorManager.instance.AddColorImage(ScatterAction, null, Color.white, ShowSpeed);
            // Text fades to its own colour at full visibility, which keeps its tint, while images
            // fade to plain white.
            EnumeratorManager.instance.AddColorText(WildDescription, null, Common.CustomVisibility(WildDescription.color, 1.0f), ShowSpeed);
        }
        else
        {
            // Each symbol page shows four payments: with 9 payments and Position 3, Index is 8 and
            // IndexEnd is min(12, 9) = 9, so only Symbols[0] is filled.
            int Index = (Position - 1) * 4;
            int IndexEnd = Mathf.Min(Index + 4, Manager.SymbolPayments.Length);

            // k counts display slots, so Symbols needs at least four entries for a full page.
            // Slots past the last payment get no fade-in and stay as HideSlide left them.
            for (int j = Index, k = 0; j < IndexEnd; j++, k++)
            {
                SymbolPayment payment = Manager.SymbolPayments[j];

                Sprite Sprite = ReelManager.instance.GetSymbolSprite(payment.Symbol);
                Symbols[k].SetSymbol(Sprite);

                Symbols[k].SetPayment(payment);
                
                Symbols[k].FadeIn(ShowSpeed);
            }
        }
    }

    public void Show()
    {
        SoundController.instance.Click();

        // Opening always resets to the initial page, whatever page was last viewed.
        Position = 0;
        UpdateSlide();
        UpdatePositionMarkers();

        PaytableShowing = true;
        // The overlay is enabled before its fade-in starts; HideDone disables it again once the
        // hide fade ends.
        PaytableOverlay.enabled = true;

        // Pages are switched directly here because nothing is visible yet, so no fade-out wait is
        // needed.
        InitialPage.SetActive(true);
        SymbolPage.SetActive(false);

        EnumeratorManager.instance.AddColorImage(PaytableOverlay, null, Color.white, ShowSpeed);
        EnumeratorManager.instance.AddColorImage(ExitBtn, null, Color.white, ShowSpeed);
        EnumeratorManager.instance.AddColorImage(Panel, null, Color.white, ShowSpeed);
        EnumeratorManager.instance.AddColorImage(LeftButton, null, Color.white, ShowSpeed);
        EnumeratorManager.instance.AddColorImage(RightButton, null, Color.white, ShowSpeed);
        EnumeratorManager.instance.AddColorText(Disclaimer, null, Common.CustomVisibility(Disclaimer.color, 1.0f), ShowSpeed);
        for (int i = 0; i < PositionMarkers.Count; i++)
        {
            EnumeratorManager.instance.AddColorImage(PositionMarkers[i], null, Color.white, ShowSpeed);
        }
    }

    public void Hide()
    {
        SoundController.instance.Click();

        EnumeratorManager.instance.AddColorImage(PaytableOverlay, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorImage(ExitBtn, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorImage(LeftButton, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorImage(RightButton, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorText(Disclaimer, null, Common.CustomVisibility(Disclaimer.color, 0.0f), ShowSpeed);
        // Only the Panel fade carries the HideDone callback, so the closed state is committed when
        // the panel finishes fading.
        EnumeratorManager.instance.AddColorImage(Panel, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed, false, false, false, HideDone);
        for (int i = 0; i < PositionMarkers.Count; i++)
        {
            EnumeratorManager.instance.AddColorImage(PositionMarkers[i], null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
        }

        // Fades out the page content without scheduling a page switch, since the paytable is
        // closing.
        HideSlide(false);
    }

    /// <summary>
    /// Completion callback of the Panel fade-out; clears the showing flag and hands control back to
    /// UIController.
    /// </summary>
    private void HideDone(object obj)
    {
        PaytableShowing = false;
        PaytableOverlay.enabled = false;
        UIController.instance.PaytableHideDone();
    }

    public void Left()
    {
        SoundController.instance.Click();
        // Wraps from the initial page to the last symbol page; e.g. with Slides 3, going left from
        // 0 gives 3.
        Position--;
        if (Position < 0)
        {
            Position = Slides;
        }
        // Position is already updated, but the marker and page content only change after the
        // fade-out callback.
        HideSlide();
    }

    public void Right()
    {
        SoundController.instance.Click();
        Position++;
        if (Position > Slides)
        {
            Position = 0;
        }
        HideSlide();
    }

    /// <summary>
    /// Fades out the content of both pages, whichever one is visible. When Transition is true it
    /// then schedules TransitionFadeOutDone to run after ShowSpeed.
    /// </summary>
    private void HideSlide(bool Transition = true)
    {
        ScatterSymbol.FadeOut(ShowSpeed);
        EnumeratorManager.instance.AddColorImage(WildSymbol, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorImage(Paylines, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorImage(ScatterAction, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorText(WildDescription, null, Common.CustomVisibility(WildDescription.color, 0.0f), ShowSpeed);

        for (int i = 0; i < Symbols.Length; i++)
        {
            Symbols[i].FadeOut(ShowSpeed);
        }

        if (Transition)
        {
            EnumeratorManager.instance.AddTimeSimulateCallback(this.gameObject, ShowSpeed, TransitionFadeOutDone);
        }
    }

    /// <summary>
    /// Runs once the fade-out has finished: activates the page for the new Position, then fills it
    /// and moves the marker.
    /// </summary>
    private void TransitionFadeOutDone(object obj)
    {
        if (Position == 0)
        {
            InitialPage.SetActive(true);
            SymbolPage.SetActive(false);
        }
        else
        {
            InitialPage.SetActive(false);
            SymbolPage.SetActive(true);
        }

        UpdateSlide();
        UpdatePositionMarkers();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (Dragging)
        {
            // Press position minus current position, so dragging the finger left gives a positive
            // x and moves Right.
            Vector2 distance = eventData.pressPosition - eventData.position;
            // With DragRequired 0.1 on a 1080-pixel-wide screen, the drag must pass 108 pixels
            // either way.
            float DragValueRequired = Screen.width * DragRequired;
            if(distance.x > DragValueRequired)
            {
                Right();
                // Cleared so that continuing the same drag cannot turn another page until a new
                // pointer down.
                Dragging = false;
            }
            else if(distance.x < -DragValueRequired)
            {
                Left();
                Dragging = false;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Dragging = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Dragging = false;
    }
}
