/*
 * Shows a network signal icon based on how long a ping request to the game endpoint takes to
 * complete. Awake starts an endless loop that launches a ping every CallInterval seconds, but only
 * when the calling flag shows no earlier ping still running. While a ping is pending, the icon may
 * only be moved to states greater than the current one as time passes. Once the ping finishes, the
 * final elapsed time sets the icon outright. An error or a timeout forces the bad icon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class NetSignalIndi : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake is stored here, but every instance still starts its own ping
    /// loop in Awake.
    /// </summary>
    public static NetSignalIndi instance = null;

    public Image netSigIndi;
    public Sprite goodSig;
    public Sprite medSig;
    public Sprite badSig;

    public float CallInterval = 5;
    public float GoodSignalThreshold = 1500;
    public float MediumSignalThreshold = 3500;
    public float BadSignalThreshold = 5000;
    /// <summary>
    /// Milliseconds a ping may stay pending before the wait loop gives up and the ping counts as
    /// failed.
    /// </summary>
    private int timeoutLength = 10000;

    private bool calling = false;

    private SignalState state = SignalState.Good;

    void Awake()
    {
        if (instance == null)
            instance = this;
        StartCoroutine(MakeCalls());
    }

    IEnumerator MakeCalls()
    {
        while (true)
        {
            if(!calling)
                StartCoroutine(Call());
            yield return new WaitForSeconds(CallInterval);
        }
    }

    IEnumerator Call()
    {
        calling = true;
        GamePostData gpd = new GamePostData();
        gpd.Action = "ping";
        string args = gpd.ToJson();

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        headers.Add("retry-count", 0.ToString());

        WWW web = new WWW(Endpoint.CGE, Encoding.ASCII.GetBytes(args), headers);

        DateTime nowTime = DateTime.Now;
        float timeElapsed = 0;
        SignalState thisSignal;

        while (!web.isDone)
        {
            timeElapsed = (float)(DateTime.Now - nowTime).TotalMilliseconds;
            thisSignal = GetSignalState(timeElapsed);
            // While waiting, a new state is shown only if it compares greater than the current
            // one, so a slow request can move the icon but never set it back mid-request.
            if (thisSignal > state)
                DisplaySignal(thisSignal);
            if (timeElapsed >= timeoutLength)
                break;
            yield return new WaitForSeconds(.1f); //in s
        }

        bool success = false;
        // A loop that exited through the timeout leaves isDone false, so success stays false and
        // the bad icon is shown.
        if (web.isDone)
        {
            string val = null;
            // Reading error inside try means any exception counts as failure, as does a non-null
            // error string.
            try
            {
                val = web.error;
                if (val == null)
                    success = true;
            }
            catch { }
        }

        if (!success)
        {
            OverrideBadSignal();
        }
        else
        {
            // Elapsed time is measured again on completion and applied unconditionally, so a quick
            // reply restores a better icon even after an earlier slow ping worsened it.
            timeElapsed = (float)(DateTime.Now - nowTime).TotalMilliseconds;
            thisSignal = GetSignalState(timeElapsed);
            DisplaySignal(thisSignal);
        }

        // Cleared only after the result is shown, so MakeCalls never starts overlapping pings.
        calling = false;
    }

    /// <summary>
    /// Stores the state as well as swapping the sprite, so later in-flight comparisons in Call
    /// measure against it.
    /// </summary>
    public void DisplaySignal(SignalState State)
    {
        state = State;
        switch (state)
        {
            case SignalState.Good:
                netSigIndi.sprite = goodSig;
                break;
            case SignalState.Medium:
                netSigIndi.sprite = medSig;
                break;
            case SignalState.Bad:
                netSigIndi.sprite = badSig;
                break;
        }
    }

    /// <summary>
    /// Maps elapsed milliseconds to a state using half-open ranges: with the defaults, 1499 ms is
    /// Good, 1500 to 3499 ms is Medium, and 3500 ms or more is Bad.
    /// </summary>
    public SignalState GetSignalState(float timeElapsed)
    {
        if (timeElapsed < GoodSignalThreshold)
            return SignalState.Good;
        else if (timeElapsed >= GoodSignalThreshold && timeElapsed < MediumSignalThreshold)
            return SignalState.Medium;
        else
            return SignalState.Bad;
    }

    public void OverrideBadSignal()
    {
        DisplaySignal(SignalState.Bad);
    }
}
