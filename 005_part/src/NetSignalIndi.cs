using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Pings the server every CallInterval seconds and shows signal strength from the round-trip time.
/// </summary>
public class NetSignalIndi : MonoBehaviour
{
    public static NetSignalIndi instance = null;

    public bool imgOrSprite; //true = sprite, false = image
    public SpriteRenderer netSigIndi_Sprite; //Network Signal Indicator Sprite
    public Image netSigIndi_Img; //Network Signal Indicator Image
    public Sprite goodSig; //Network Signal is strong
    public Sprite medSig; //Network Signal is ok
    public Sprite badSig; //Network Signal is weak

    public float CallInterval = 5f; //How long we wait between network calls
    public float GoodSignalThreshold = 1500f; //The threshold for when we express a good network connection in ms
    public float MediumSignalThreshold = 3500f; //The threshold for when we express a fair network connection in ms
    public float BadSignalThreshold = 5000f; //The threshold for when we express a bad network connection in ms
    private int timeoutLength = 10000; //If a call takes this long in ms, it times-out and we display the Bad Signal state
    private bool calling = false; //Are we making a network call
    private SignalState state = SignalState.Good;

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        // Each instance starts its own ping loop, even when it does not become the static
        // instance.
        StartCoroutine(MakeCalls());
    }

    private IEnumerator MakeCalls()
    {
        while(true)
        {
            // This skips a tick while a ping is still in flight, so at most one call runs at a
            // time.
            if(!calling)
            {
                StartCoroutine(Call());
            }
            yield return new WaitForSeconds(CallInterval);
        }
    }

    private IEnumerator Call()
    {
        calling = true;
        GamePostData gamePostData = new GamePostData();
        gamePostData.Action = "ping";
        string jsonData = gamePostData.ToJson();
        Dictionary<string, string> headerData = new Dictionary<string, string>();
        headerData.Add("content-type", "application/json");
        headerData.Add("retry-count", "0");
        WWW httpInfo = new WWW(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonData), headerData);
        DateTime timeStart = DateTime.Now;

        // While waiting, the indicator only worsens, since a higher SignalState means a weaker
        // signal. It is reset to the true value when the call finishes.
        while(!httpInfo.isDone)
        {
            float timeElapsed = (float)(DateTime.Now - timeStart).TotalMilliseconds;
            SignalState curState = GetSignalState(timeElapsed);
            //Not a precise way to determine a bad connection but gets the job done
            if(curState > state)
            {
                DisplaySignal(curState);
            }
            // After timeoutLength ms (10 s), the call is abandoned and shown as bad.
            if(timeElapsed >= timeoutLength)
            {
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }

        bool worked = false;
        if(httpInfo.isDone)
        {
            string err = null;
            try
            {
                // Reading error is wrapped so that an exception counts as a failed ping.
                err = httpInfo.error;
                if(err == null)
                {
                    worked = true;
                }
            }
            catch
            {

            }
        }

        if(!worked)
        {
            OverrideBadSignal();
        }
        else
        {
            float timeElapsed = (float)(DateTime.Now - timeStart).TotalMilliseconds;
            SignalState curState = GetSignalState(timeElapsed);
            DisplaySignal(curState);
        }
        calling = false;
    }

    public void DisplaySignal(SignalState State)
    {
        state = State;
        switch(state)
        {
            case SignalState.Good:
            {
                if(!imgOrSprite) { netSigIndi_Img.sprite = goodSig; }
                else            { netSigIndi_Sprite.sprite = goodSig; }                
                break;
            }
            case SignalState.Medium:
            {
                if(!imgOrSprite) { netSigIndi_Img.sprite = medSig; }
                else             { netSigIndi_Sprite.sprite = medSig; }
                break;
            }
            case SignalState.Bad:
            {
                if(!imgOrSprite) { netSigIndi_Img.sprite = badSig; }
                else             { netSigIndi_Sprite.sprite = badSig; }
                break;
            }
        }
    }

    /// <summary>
    /// Times below GoodSignalThreshold are Good, those below MediumSignalThreshold are Medium, and
    /// the rest are Bad. For example, 2000 ms is Medium.
    /// </summary>
    public SignalState GetSignalState(float timeElapsed)
    {
        if(timeElapsed < GoodSignalThreshold)
        {
            return SignalState.Good;
        }
        else if(timeElapsed >= GoodSignalThreshold && timeElapsed < MediumSignalThreshold)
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
