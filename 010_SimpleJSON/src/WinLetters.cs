/*
 * Shows a win amount as sprite digits with a plus sign in front, then plays a reveal sequence. The
 * digits either fade in at one spot or fade in and then travel segment by segment along a list of
 * payline objects. On arrival, MoveDone vibrates, plays a coin sound, refreshes the HUD win,
 * spawns a coin, and starts the background spinning and fading in. Once the background is shown,
 * the letters and background fade out, and when that background fade ends the payline may be
 * notified. The showing flag controls how long the background spins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class WinLetters : MonoBehaviour
{
    [Header("Sprites")]
    public Sprite WinLetter0;
    public Sprite WinLetter1;
    public Sprite WinLetter2;
    public Sprite WinLetter3;
    public Sprite WinLetter4;
    public Sprite WinLetter5;
    public Sprite WinLetter6;
    public Sprite WinLetter7;
    public Sprite WinLetter8;
    public Sprite WinLetter9;
    public Sprite WinLetterPlus;

    public List<SpriteRenderer> Letters;
    public SpriteRenderer BG;
    public Transform Holder;
    public float letterDifference = 0.1f;

    public GameObject CoinPrefab;
    public Payline MyPayline;


    public bool showing = false;
    /// <summary>
    /// The "+"-prefixed text from the last SetNumber call; the show methods use its length to
    /// decide how many letters to fade in.
    /// </summary>
    public string numberstring;

    private List<PaylineObject> positions;
    /// <summary>
    /// Index of the payline segment the text is currently moving along.
    /// </summary>
    private int position = 0;
    private float speed = 0f;
    private float textSpeed = 0f;

    /// <summary>
    /// Controls whether BgHideDone notifies MyPayline.
    /// </summary>
    private bool triggerActionDone = false;

    private void Start()
    {
        // Fills the letter sprites for 123 without enabling them.
        SetNumber(123);
    }

    /// <summary>
    /// All letters are disabled first. A string longer than the number of letter slots leaves them
    /// disabled and the holder unmoved. Otherwise the holder shifts right by one spacing per unused
    /// slot. With 5 letters, 123 becomes "+123" (4 characters), giving an x offset of 1 × 0.1 =
    /// 0.1.
    /// </summary>
    public void SetNumber(int number)
    {
        for (int i = 0; i < Letters.Count; i++)
        {
            Letters[i].enabled = false;
        }

        numberstring = "+" + number.ToString();
        if (numberstring.Length > Letters.Count)
        {
            return;
        }
        float xoffset = (Letters.Count - numberstring.Length) * letterDifference;
        Holder.localPosition = new Vector3(xoffset, 0, 0);

        for (int i = 0; i < numberstring.Length; i++)
        {
            // Sprites are assigned here, but the letters stay disabled until a show method enables
            // them.
            Letters[i].sprite = GetSprite(numberstring[i]);
        }
    }

    /// <summary>
    /// Any non-digit character, such as the '-' of a negative number, maps to the plus sprite.
    /// </summary>
    private Sprite GetSprite(char letter)
    {
        switch (letter)
        {
            case '0':
                return WinLetter0;

            case '1':
                return WinLetter1;

            case '2':
                return WinLetter2;

            case '3':
                return WinLetter3;

            case '4':
                return WinLetter4;

            case '5':
                return WinLetter5;

            case '6':
                return WinLetter6;

            case '7':
                return WinLetter7;

            case '8':
                return WinLetter8;

            case '9':
                return WinLetter9;

            default:
                return WinLetterPlus;
        }
    }

    public void ShowAtPosition(Vector3? position, int number, float speed, bool triggerActionDone = true)
    {
        this.triggerActionDone = triggerActionDone;

        showing = true;
        this.speed = speed;
        SetNumber(number);

        if (position.HasValue)
        {
            transform.position = position.Value;
        }

        // This length check repeats the one in SetNumber. An over-long number fades in no letters,
        // but the arrival sequence still runs.
        for (int i = 0; numberstring.Length <= Letters.Count && i < numberstring.Length; i++)
        {
            Letters[i].color = Common.Invisible;
            Letters[i].enabled = true;
            EnumeratorManager.instance.AddColorSpriteRenderer(Letters[i], null, Common.Visible, speed);
        }

        // With no path to follow, the arrival sequence starts immediately.
        MoveDone();
    }

    /// <summary>
    /// Relies on numberstring from an earlier SetNumber call. Movement is given twice the fade
    /// speed value.
    /// </summary>
    public void SlideAlongRoute(ref List<PaylineObject> positions, float speed)
    {
        triggerActionDone = true;
        showing = true;
        this.positions = positions;
        this.speed = speed;
        textSpeed = speed * 2;
        for (int i = 0; numberstring.Length <= Letters.Count && i < numberstring.Length; i++)
        {
            Letters[i].color = Common.Invisible;
            Letters[i].enabled = true;
            EnumeratorManager.instance.AddColorSpriteRenderer(Letters[i], null, Common.Visible, speed);
        }

        // The text jumps to the first segment's start, raised by the offset and turned to the
        // segment's angle, then moves to that segment's end. NextMove chains each later segment
        // from there.
        position = 0;
        PaylineObject paylineObj = positions[position];
        transform.position = GetPathPositionWithOffset(paylineObj.PaylineBegin.transform.position);
        transform.eulerAngles = GetEulerAngle(paylineObj);

        EnumeratorManager.instance.AddMoveTransform(transform, null, GetPathPositionWithOffset(paylineObj.PaylineEnd.transform.position), textSpeed, false, false, false, NextMove);
    }

    public Vector3 GetEulerAngle(PaylineObject paylineObj)
    {
        Vector3 vec = new Vector3(0, 0, paylineObj.Angle);
        return vec;
    }

    /// <summary>
    /// Raises the text by one fifth of the payline block size above the path. The without-offset
    /// variant undoes this when the coin is placed.
    /// </summary>
    public Vector3 GetPathPositionWithOffset(Vector3 position)
    {
        position.y += PaylineController.instance.Blocksize / 5;
        return position;
    }

    public Vector3 GetPathPositionWithoutOffset(Vector3 position)
    {
        position.y -= PaylineController.instance.Blocksize / 5;
        return position;
    }

    private void NextMove(object obj)
    {
        // Later segments only rotate and move to their end point, so each one continues from where
        // the previous segment stopped.
        position++;
        if (position >= positions.Count)
        {
            MoveDone();
            return;
        }

        PaylineObject paylineObj = positions[position];
        transform.eulerAngles = GetEulerAngle(paylineObj);
        EnumeratorManager.instance.AddMoveTransform(transform, null, GetPathPositionWithOffset(paylineObj.PaylineEnd.transform.position), textSpeed, false, false, false, NextMove);
    }

    private void MoveDone()
    {
        Common.Vibrate();
        SoundController.instance.Coin(0.5f);
        HudController.instance.UpdateWin();
        BG.color = Common.Invisible;
        BG.enabled = true;
        // The background spins about z, with speed as the rotation amount, until BgHideDone sets
        // showing to false.
        EnumeratorManager.instance.AddRotateTransformWhile(BG.transform, () => showing, new Vector3(0, 0, speed));
        // The coin is placed on the path itself, below the raised text.
        Instantiate(CoinPrefab, GetPathPositionWithoutOffset(transform.position), CoinPrefab.transform.rotation);
        EnumeratorManager.instance.AddColorSpriteRenderer(BG, null, Common.Visible, speed, false, false, false, BgShowDone);
    }

    private void BgShowDone(object obj)
    {
        // Only the letters enabled for the current number fade out, and each one is disabled in
        // FadeLetterDone.
        for (int i = 0; i < Letters.Count; i++)
        {
            if (Letters[i].enabled)
            {
                EnumeratorManager.instance.AddWaitBeforeExecute(1);
                EnumeratorManager.instance.AddColorSpriteRenderer(Letters[i], null, Common.Invisible, speed, false, false, false, FadeLetterDone);
            }
        }
        EnumeratorManager.instance.AddWaitBeforeExecute(1);
        EnumeratorManager.instance.AddColorSpriteRenderer(BG, null, Common.Invisible, speed, false, false, false, BgHideDone);
    }

    private void BgHideDone(object obj)
    {
        // Clearing this flag ends the background spin started in MoveDone.
        showing = false;
        BG.enabled = false;

        if (triggerActionDone)
        {
            MyPayline.ShowLinesWinDone();
        }
    }

    private void FadeLetterDone(object obj)
    {
        SpriteRenderer letter = (SpriteRenderer)obj;
        letter.enabled = false;
    }
}
