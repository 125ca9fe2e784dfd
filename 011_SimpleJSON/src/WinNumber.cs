/*
 * Shows a win amount as a row of digit sprites over a spinning background, fades it in, holds it,
 * fades it out and destroys its own GameObject. Show stores the raw amount and divides it by
 * Common.CoinValue when Common.CurrencyDisplay is off. It then rebuilds the digits with SetNumber
 * and starts the fades and rotation through EnumeratorManager. When the background's fade-in
 * completes it calls ShowDone, which schedules Hide after ShowTime. Hide fades everything out, and
 * the background's fade-out calls HideDone, which stops the rotation, invokes the optional
 * callback and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class WinNumber : MonoBehaviour
{
    public RectTransform Me;
    public RectTransform NumberContainer;
    public RectTransform RemovedNumberContainer;
    public Image SpinBg;
    public float ShowSpeed = 3;
    public float SpinSpeed = 3;
    public GameObject WinNumberImagePrefab;
    public Sprite[] Characters;
    public Sprite Point;
    /// <summary>
    /// This is the condition that keeps the background rotating; only HideDone sets it false.
    /// </summary>
    bool Showing = true;
    float ShowTime = 0;

    List<Image> WinCharacterInstances = new List<Image>();

    TargetedEvent HideCallback;

    /// <summary>
    /// The amount is kept before any coin conversion, so ChangeCurrency can convert again from the
    /// raw value.
    /// </summary>
    decimal CurrencyNumber;

    /// <summary>
    /// Redraws the stored amount in the current display mode and sets the digits straight to opaque
    /// white, with no fade.
    /// </summary>
    public void ChangeCurrency()
    {
        decimal currNum = CurrencyNumber;

        if (!Common.CurrencyDisplay)
            currNum /= Common.CoinValue;

        SetNumber(currNum);

        Image[] imgs = NumberContainer.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; i++)
        {
            imgs[i].color = Color.white;
        }
    }

    /// <summary>
    /// The stored callback is later invoked by HideDone with this component as its argument.
    /// </summary>
    public void Show(decimal number, Vector2 position, float ShowTime, TargetedEvent HideCallback)
    {
        this.HideCallback = HideCallback;

        Show(number, position, ShowTime);
    }

    public void Show(decimal number, Vector2 postion, float ShowTime)
    {
        CurrencyNumber = number;

        if (!Common.CurrencyDisplay)
            number /= Common.CoinValue;

        this.ShowTime = ShowTime;
        Showing = true;

        Me.anchoredPosition = postion;
        SetNumber(number);

        Image[] imgs = NumberContainer.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; i++)
        {
            EnumeratorManager.instance.AddColorImage(imgs[i],
                                                     null,
                                                     Color.white,
                                                     ShowSpeed);
        }

        // The rotation runs for as long as Showing stays true.
        EnumeratorManager.instance.AddRotateRectTransformWhile(SpinBg.rectTransform,
                                                               () => Showing,
                                                               new Vector3(0, 0, SpinSpeed));

        // The background's fade-in is the one that drives the sequence; its completion calls
        // ShowDone.
        EnumeratorManager.instance.AddColorImage(SpinBg,
                                                 null,
                                                 Color.white,
                                                 ShowSpeed,
                                                 false,
                                                 false,
                                                 false,
                                                 new UnityAction<object>(ShowDone));
    }

    void SetNumber(decimal number)
    {
        // Old digit images have their animations stopped, are made transparent and are moved under
        // RemovedNumberContainer rather than destroyed. RemoveAt together with i-- keeps the loop
        // at index 0 until the list is empty.
        for (int i = 0; i < WinCharacterInstances.Count; i++)
        {
            EnumeratorManager.instance.StopEnumsOnObject(WinCharacterInstances[i]);

            WinCharacterInstances[i].color = Common.CustomVisibility(Color.white, 0);
            WinCharacterInstances[i].transform.SetParent(RemovedNumberContainer);
            WinCharacterInstances.RemoveAt(i);
            i--;
        }


        // The invariant culture always gives a '.' separator and two decimals, so 12.5 becomes
        // "12.50".
        string amountText = number.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

        // In coin mode, whole amounts drop their decimals, so 40 becomes "40", while 12.5 stays
        // "12.50".
        if (amountText.Contains(".00") && !Common.CurrencyDisplay)
            amountText = amountText.Replace(".00", "");

        for (int i = 0; i < amountText.Length; i++)
        {
            Sprite currSpr = null;
            if (amountText[i] == '.')
            {
                currSpr = Point;
            }
            else
            {
                // Each digit character 0–9 indexes Characters directly, so Characters needs ten
                // sprites in digit order. Any character other than a digit or '.' would make the
                // conversion throw.
                currSpr = Characters[System.Convert.ToInt32(amountText.Substring(i, 1))];
            }

            var w = GameObject.Instantiate(WinNumberImagePrefab);
            w.transform.SetParent(NumberContainer);
            // SetParent keeps the world scale by default, so the local scale is reset to 1 after
            // reparenting.
            w.transform.localScale = new Vector3(1, 1, 1);

            Image img = w.GetComponent<Image>();

            WinCharacterInstances.Add(img);
            img.sprite = currSpr;
        }
    }

    /// <summary>
    /// ShowTime is how long the number is held at full opacity after the fade-in finishes.
    /// </summary>
    void ShowDone(object obj)
    {
        EnumeratorManager.instance.AddDelayCallback(this,
                 ShowTime,
                 new UnityAction<object>(Hide));
    }

    void Hide(object obj)
    {
        Image[] imgs = NumberContainer.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; i++)
        {
            EnumeratorManager.instance.AddColorImage(imgs[i],
                                                     null,
                                                     Common.CustomVisibility(Color.white, 0),
                                                     ShowSpeed);
        }

        // The background's fade-out is the one that triggers HideDone and the object's removal.
        EnumeratorManager.instance.AddColorImage(SpinBg,
                                                 null,
                                                 Common.CustomVisibility(Color.white, 0),
                                                 ShowSpeed,
                                                 false,
                                                 false,
                                                 false,
                                                 new UnityAction<object>(HideDone));
    }

    /// <summary>
    /// Stops all animations and makes everything transparent at once. It does not run HideDone, so
    /// the object is not destroyed and no callback is invoked.
    /// </summary>
    public void HideInstant()
    {
        Image[] imgs = NumberContainer.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; i++)
        {
            EnumeratorManager.instance.StopEnumsOnObject(imgs[i]);
            imgs[i].color = Common.CustomVisibility(Color.white, 0);
        }

        EnumeratorManager.instance.StopEnumsOnObject(SpinBg);
        SpinBg.color = Common.CustomVisibility(Color.white, 0);
    }

    void HideDone(object obj)
    {
        Showing = false;
        EnumeratorManager.instance.StopEnumsOnObject(SpinBg);

        if (HideCallback != null)
            HideCallback.Invoke(this);

        // Destroying the GameObject ends this component along with its digit images.
        Destroy(this.gameObject);
    }

}
