/*
 * Repeatedly pings the game endpoint and shows the round-trip time as a good, medium or bad
 * sprite. MakeCall waits waitForSeconds and then posts a ping, and Update polls it every frame
 * while showing the live elapsed time. A finished call goes to ShowSig, which shows the measured
 * time or bad on error, while a timeout shows bad. Each path starts the next MakeCall, so only one
 * ping is in flight at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class NetSignalIndi : MonoBehaviour
{

    public static NetSignalIndi instance = null;

    public float waitForSeconds = 5f;
    /// <summary>
    /// In milliseconds; a call still running at this age is abandoned and shown as bad.
    /// </summary>
    public int timeoutLength = 10000;

    public Image netSigIndi;
    public Sprite goodSig, medSig, badSig;

    private bool isCalling;
    private WWW serviceCall;
    private Stopwatch timer;
    private DateTime startTime;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // The loop starts on every instance, even one that did not become instance.
        StartCoroutine(MakeCall());
    }

    void Update()
    {

        if (isCalling)
        {
            long timeElapsed = (long)(DateTime.Now - startTime).TotalMilliseconds;

            DisplaySignal(timeElapsed);

            // A call that finishes at or past the timeout goes down the timeout path below
            // instead.
            if (serviceCall.isDone && timeElapsed < timeoutLength)
            {
                isCalling = false;
                ShowSig();
            }

            if (timeElapsed >= timeoutLength)
            {
                isCalling = false;

                // 5000 falls in the bad range.
                DisplaySignal(5000);

                StartCoroutine(MakeCall());
            }
        }
    }

    IEnumerator MakeCall()
    {
        yield return new WaitForSeconds(waitForSeconds);
        
        startTime = DateTime.Now;
        timer = new Stopwatch();
        timer.Start();

        var gameData = new GamePostData();
        gameData.Action = "ping";
        var json = gameData.ToJson();

        var headers = new Dictionary<string, string>();

        headers.Add("content-type", "application/json");
        headers.Add("retry-count","0");

        // startTime drives the live display in Update, while the Stopwatch gives ShowSig the final
        // reading.
        serviceCall = new WWW(Endpoint.CGE, Encoding.ASCII.GetBytes(json), headers);

        isCalling = true;
    }

    void ShowSig()
    {
        timer.Stop();
        float timeElapsed = (float)timer.ElapsedMilliseconds;

        if (serviceCall.error == null)
        {
            DisplaySignal(timeElapsed);
        }
        else
        {
            DisplaySignal(5000f);
        }
        StartCoroutine(MakeCall());
    }

    public void DisplaySignal(float timeElapsed)
    {
        // Times are in milliseconds: 800 gives good, 1500 and 4999 give medium, and 5000 or more
        // gives bad.
        if (timeElapsed < 1500f)
        {
            netSigIndi.sprite = goodSig;
        }
        else if (timeElapsed < 5000f)
        {
            netSigIndi.sprite = medSig;
        }
        else
        {
            netSigIndi.sprite = badSig;
        }
    }
}
