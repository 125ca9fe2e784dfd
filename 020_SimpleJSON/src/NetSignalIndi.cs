using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

///<summary>
/// Network signal indicator and timeout alert
///</summary>
public class NetSignalIndi : MonoBehaviour {

    /// <summary> Whether the indicator is shown with a SpriteRenderer (true) or with UI Images (false) </summary>
    public bool imgOrSprite;
    public SpriteRenderer netSigIndi_Sprite;
    public Image netSigIndi_Img;
    public Image netSigIndi_Img2;
    public Sprite goodSig;
    public Sprite medSig;
    public Sprite badSig;

    /// <summary> Interval between calls to the game server </summary>
    public float CallInterval = 5f;
    /// <summary> Threshold in milliseconds for having a good internet connection </summary>
    public float GoodSignalThreshold = 1500f;
    /// <summary> Threshold in milliseconds for having a medium internet connection </summary>
    public float MediumSignalThreshold = 3500f;
    /// <summary> Threshold in milliseconds for having a bad internet connection </summary>
    public float BadSignalThreshold = 5000f;
    /// <summary> The number of milliseconds to wait for a call before giving up on it.</summary>
    private int timeoutLength = 10000;
    /// <summary> Whether or not a coroutine is currently in progress trying to talk to the game server </summary>
    private bool calling = false;
    /// <summary> The current state of the network signal (Good, Medium, Bad) </summary>
    private SignalState state = SignalState.Good;
    /// <summary> Singleton boilerplate pattern for easier referencing throughout the game </summary>
    public static NetSignalIndi instance = null;



    private void Awake() {
        if(instance == null) {
            instance = this;
        }
        StartCoroutine(MakeCalls());
    }


    /// <summary> While this coroutine is enabled, it will continue to attempt communicating with the game server </summary>
    private IEnumerator MakeCalls() {
        // The loop only tests enabled at each wake-up; a disabled component stops starting calls
        // after its current wait, and the calling flag keeps a slow call from overlapping a new
        // one.
        while (enabled) {
            if (!calling) {
                StartCoroutine(Call());
            }
            yield return new WaitForSeconds(CallInterval);
        }
    }

    /// <summary> This coroutine will attempt to talk to the game server </summary>
    private IEnumerator Call() {
        calling = true;

        GamePostData data = new GamePostData();
        data.Action = "ping";
        var json = data.ToJson();

        var headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        headers.Add("retry-count", "0");

        var www = new WWW(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(json), headers);

        // Elapsed time is wall-clock time from just after the request is created, so it includes
        // the 0.1 s polling granularity; a 1400 ms reply may be read as up to 1500 ms.
        DateTime callTime = System.DateTime.Now;
        float elapsedMilliseconds = 0;
        SignalState newState;

        while (!www.isDone) {
            elapsedMilliseconds = (float) (System.DateTime.Now - callTime).TotalMilliseconds;
            newState = GetSignalState(elapsedMilliseconds);

            // While waiting, the icon only ever gets worse (Good < Medium < Bad), so a slow call
            // shows Medium then Bad live without flickering back to a better state mid-call.
            if (newState > state) {
                DisplaySignal(newState);
            }

            // After 10000 ms the loop stops waiting; the request is left unfinished, isDone stays
            // false and the call is treated as failed.
            if (elapsedMilliseconds >= timeoutLength) {
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }

        bool callSucceeded = false;
        if (www.isDone) {
            string error = null;
            try {
                // Reading error inside try means any exception from it also leaves callSucceeded
                // false, so it falls through to the bad signal.
                error = www.error;
                if (error == null) {
                    callSucceeded = true;
                }
            } catch {
            }
        }

        // a call that failed or timed out counts as a bad signal
        if (!callSucceeded) {
            OverrideBadSignal();
        } else {
            // On success the state is recomputed from the final time and applied even if better,
            // which is the only way the icon recovers, e.g. a 900 ms reply after a previous Bad
            // shows Good.
            elapsedMilliseconds = (float)(System.DateTime.Now - callTime).TotalMilliseconds;
            SignalState overridenState = GetSignalState(elapsedMilliseconds);
            DisplaySignal(overridenState);
        }
        // Cleared last so the next MakeCalls tick can start a new call only after this one is
        // fully resolved.
        calling = false;
    }


    /// <summary>
    /// Check or alter signal strength between the3 states Good, Medium, and Bad immediately
    /// </summary>
    public void DisplaySignal(SignalState State) {
        // The state is stored before the switch, so an unknown value is remembered but changes no
        // sprite.
        state = State;
        switch (state) {
            case SignalState.Good:
                // In image mode both Image fields must be assigned; in sprite mode only the
                // SpriteRenderer is used.
                if (!imgOrSprite) {
                    netSigIndi_Img.sprite = goodSig;
                    netSigIndi_Img2.sprite = goodSig;
                } else {
                    netSigIndi_Sprite.sprite = goodSig;
                }
                break;
            case SignalState.Medium:
                if (!imgOrSprite) {
                    netSigIndi_Img.sprite = medSig;
                    netSigIndi_Img2.sprite = medSig;
                } else {
                    netSigIndi_Sprite.sprite = medSig;
                }
                break;
            case SignalState.Bad:
                if (!imgOrSprite) {
                    netSigIndi_Img.sprite = badSig;
                    netSigIndi_Img2.sprite = badSig;
                } else {
                    netSigIndi_Sprite.sprite = badSig;
                }
                break;
        }
    }

    /// <summary>  Find out what the signal state is without displaying it </summary>
	public SignalState GetSignalState(float timeElapsed) {
        // BadSignalThreshold is never read here; anything at or above MediumSignalThreshold is
        // Bad, e.g. 1500 ms gives Medium and 3500 ms gives Bad.
        if(timeElapsed < GoodSignalThreshold) {
            return SignalState.Good;
        }else if(timeElapsed >= GoodSignalThreshold && timeElapsed < MediumSignalThreshold) {
            return SignalState.Medium;
        }else {
            return SignalState.Bad;
        }
    }

    /// <summary> Immediately give the signal a bad rating </summary>
    public void OverrideBadSignal() {
        DisplaySignal(SignalState.Bad);
    }

}
