/*
 * Shows a three-level network signal icon based on the round-trip time of a ping posted to a
 * server every few seconds. MakeCalls starts Call on each interval unless a ping is still pending.
 * Call watches the request while it runs and makes the icon worse as the wait passes each
 * threshold. It then sets the final icon from the total time, or Bad on an error or timeout. The
 * icon is drawn by a SpriteRenderer or a UI Image, depending on imgOrSprite.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NetSignalIndi : MonoBehaviour
{
    /// <summary>
    /// true writes to the SpriteRenderer, false to the Image.
    /// </summary>
    public bool imgOrSprite;
    public SpriteRenderer netSigIndi_Sprite;
    public Image netSigIndi_Img;

    public Sprite goodSig;
    public Sprite medSig;
    public Sprite badSig;

    public float CallInterval = 5;
    /// <summary>
    /// The thresholds are milliseconds of elapsed request time.
    /// </summary>
    public float GoodSignalThreshold = 1500f;
    public float MediumSignalThreshold = 3500f;
    public float BadSignalThreshold = 5000f;
    /// <summary>
    /// After 10 seconds of waiting the request is abandoned and the signal is shown as Bad.
    /// </summary>
    private int timeoutLength = 10000;

    private bool calling = false;

    private SignalState state = SignalState.Good;

    public static NetSignalIndi instance = null;

    void Awake()
    {
        // Only the first instance becomes the static reference, but every instance still starts
        // polling.
        if (instance == null)
        {
            instance = this;
        }
        StartCoroutine(MakeCalls());
    }

    private IEnumerator MakeCalls()
    {
        while (true)
        {
            // calling keeps at most one ping in flight, so a slow ping delays the next one instead
            // of stacking.
            if (!calling) StartCoroutine(Call());
            yield return new WaitForSeconds(CallInterval);
        }
    }

    private IEnumerator Call()
    {
        calling = true;
        GamePostData pd = new GamePostData();

        pd.Action = "ping";
        string json = pd.ToJson();

        Dictionary<string, string>  headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        headers.Add("retry-count", "0");

        //make the post request
        WWW www = new WWW(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(json), headers);
        DateTime sentTime = DateTime.Now;

        while (!www.isDone)
        {
            float timeElapsed = (float)(DateTime.Now - sentTime).TotalMilliseconds;

            SignalState GraphicState = GetSignalState(timeElapsed);
            // Changes only to a state that compares greater than the one shown, so while waiting
            // the icon can get worse but never better.
            if (GraphicState > state)
            {
                DisplaySignal(GraphicState);
            }

            if (timeElapsed < timeoutLength)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else break;
        }

        bool success = false;
        string error = null;
        // After a timeout isDone is false, so success stays false.
        if (www.isDone)
        {
            error = null;
            try
            {
                error = www.error;
                // If there is no error, set it to success.
                if (error == null)
                {
                    success = true;
                }
            }
            // If there is an error, it will be captured here.
            // Therefore, success will remain set to false.
            catch
            {
            }
        }
        if (!success)
        {
            OverrideBadSignal();
        }
        else
        {
            // Measured again after completion, so a fast reply can bring the icon back to Good.
            float timeElapsed = (float)(DateTime.Now - sentTime).TotalMilliseconds;
            //display the appropriate signal
            SignalState GraphicState = GetSignalState(timeElapsed);

            DisplaySignal(GraphicState);
        }
        calling = false;
    }

    public void DisplaySignal(SignalState State)
    {
        state = State;
        switch (state)
        {
            case (SignalState.Good):
                if (!imgOrSprite)
                {
                    netSigIndi_Img.sprite = goodSig;
                }
                else
                {
                    netSigIndi_Sprite.sprite = goodSig;
                }
                break;
            case (SignalState.Medium):
                 if (!imgOrSprite)
                {
                    netSigIndi_Img.sprite = medSig;
                }
                else
                {
                    netSigIndi_Sprite.sprite = medSig;
                }
                break;
            case (SignalState.Bad):
                if (!imgOrSprite)
                {
                    netSigIndi_Img.sprite = badSig;
                }
                else
                {
                    netSigIndi_Sprite.sprite = badSig;
                }
                break;

        }
    }

    public SignalState GetSignalState(float timeElapsed)
    {
        // For example, 1200 ms is Good, 2000 is Medium, and 3500 or more is Bad.
        if (timeElapsed < GoodSignalThreshold)
        {
            return SignalState.Good;
        }
        else if (timeElapsed >= GoodSignalThreshold && timeElapsed < MediumSignalThreshold)
        {
            return SignalState.Medium;
        }
        else
        {
            return SignalState.Bad;
        }
    }

    public void OverrideBadSignal()
    {
        DisplaySignal(SignalState.Bad);
    }

}
