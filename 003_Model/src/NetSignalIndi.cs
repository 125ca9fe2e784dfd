/*
 * Sends a "ping" request to Endpoint.CGE every CallInterval seconds and sets a good, medium or bad
 * signal sprite from how long it takes. MakeCalls starts one Call at a time and uses the calling
 * flag to skip a tick while a request is still open. While it waits, Call moves the indicator to a
 * worse state as time passes. A request that finishes without an error shows the state for its
 * total time, while an error, an exception or a timeout shows Bad.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine.UI;

public class NetSignalIndi : MonoBehaviour
{

    public static NetSignalIndi instance = null;

    public bool imgOrSprite;
    public SpriteRenderer netSigIndi_Sprite;
    public Image netSigIndi_Img;
    public Sprite goodSig;
    public Sprite medSig;
    public Sprite badSig;

    public float CallInterval = 5f;
    public float GoodSignalThreshold = 1500f;
    public float MediumSignalThreshold = 3500f;
    public float BadSignalThreshold = 5000f;

    /// <summary>
    /// Milliseconds after which Call stops waiting for the response.
    /// </summary>
    private int timeoutLength = 10000;
    private bool calling = false;
   
    /// <summary>
    /// Last displayed state, compared against new states while a request is pending.
    /// </summary>
    private SignalState state = SignalState.Good;

    /// <summary>
    /// Only the first instance becomes the static instance, but every instance starts its own
    /// polling loop.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        StartCoroutine(MakeCalls());
    }

    IEnumerator MakeCalls()
    {
        while (true)
        {
            // Skips this tick while an earlier request is still open, so requests never overlap.
            if (!calling)
            {
                StartCoroutine(Call());
            }
            yield return new WaitForSeconds(CallInterval);
        }
    }

    IEnumerator Call()
    {
        calling = true;
        GamePostData request = new GamePostData();
        request.Action = "ping";

        string g_PostData = request.ToJson();
        Dictionary<string, string> additionalHeaders = new Dictionary<string, string>();

        additionalHeaders.Add("content-type", "application/json");
        additionalHeaders.Add("retry-count", "0");

        var jsonResultsWWW = new WWW(Endpoint.CGE, Encoding.ASCII.GetBytes(g_PostData), additionalHeaders);
        var sentAt = DateTime.Now;

        while (!jsonResultsWWW.isDone)
        {
            var msPassed = (float)(DateTime.Now - sentAt).TotalMilliseconds;
            var nextState = GetSignalState(msPassed);
            // Changes the sprite during the wait only when the new state compares higher than the
            // current one.
            if (nextState > state)
            {
                DisplaySignal(nextState);
            }
            // After 10000 ms the loop gives up, and isDone below is then usually false, so the
            // result is Bad.
            if (msPassed >= timeoutLength)
            {
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }

        var netCallError = false;

        // netCallError ends up true only when the request finished and its error is null, meaning
        // the ping succeeded.
        if (jsonResultsWWW.isDone)
        {
            string err = null;
            try
            {
                err = jsonResultsWWW.error;
                if (err == null)
                {
                    netCallError = true;
                }
            }
            catch { }
        }

        if (!netCallError)
        {
            OverrideBadSignal();
        }
        else
        {
            // Uses the full round-trip time, so a reply that arrives faster than the previous one
            // can improve the state again.
            var msPassed = (float)(DateTime.Now - sentAt).TotalMilliseconds;
            var elapsedSignal = GetSignalState(msPassed);
            DisplaySignal(elapsedSignal);
        }

        // Cleared last so MakeCalls can start the next request on a later tick.
        calling = false;
    }

    public void DisplaySignal(SignalState State)
    {
        state = State;
        switch (state)
        {
            case SignalState.Good:
                if(!imgOrSprite){
                    netSigIndi_Img.sprite = goodSig;
                }
                if(imgOrSprite){
                    netSigIndi_Sprite.sprite = goodSig;
                }
            break;

            case SignalState.Medium:
                if(!imgOrSprite){
                    netSigIndi_Img.sprite = medSig;
                }
                if(imgOrSprite){
                    netSigIndi_Sprite.sprite = medSig;
                }   
            break;

            case SignalState.Bad:
                if(!imgOrSprite){
                    netSigIndi_Img.sprite = badSig;
                }
                if(imgOrSprite){
                    netSigIndi_Sprite.sprite = badSig;
                }
            break;
        }
    }

    /// <summary>
    /// With the default thresholds, 1000 ms gives Good, 2000 ms gives Medium (1500 to under 3500)
    /// and 4000 ms gives Bad.
    /// </summary>
    public SignalState GetSignalState(float timeElapsed)
    {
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

    /// <summary>
    /// Shows the Bad sprite whatever the current state is.
    /// </summary>
    public void OverrideBadSignal()
    {
        DisplaySignal(SignalState.Bad);
    }

}
