using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;

/// <summary>
/// Handles the sprite display for the network signal strength indicator.
/// </summary>
public class NetSignalIndi : MonoBehaviour {

    /// <summary>
    /// The first instance is kept. Later ones still run their own ping loop.
    /// </summary>
    public static NetSignalIndi instance = null;

    //Sprite Display and other GameObject references
    public SpriteRenderer netSigIndi;

    //Alternate sprites to be toggled upon various actions
    public Sprite goodSig;
    public Sprite medSig;
    public Sprite badSig;

    #region Time-based fields

    //Times
    public float waitForSeconds = 5f;       //How long to wait between queries
    public int timeoutLength = 10000;       //How long it will wait for a response
    
    //Flags


    private bool isCalling;

    //Server call
    private WWW serviceCall;
    
    //Timer used to determine latency
    private Stopwatch timer;
    #endregion

    private DateTime startTime;

    // Use this for initialization
    void Awake () {

        if (instance == null)
        {
            instance = this;
        }

        // Each ping cycle waits waitForSeconds, then sends. The next cycle starts only from
        // ShowSig or on timeout.
        StartCoroutine(MakeCall());
    }

    //Check every frame to see if the service call has returned the request or if it has timed out, stop it if so and display the corresponding sprite
    void Update()
    {
        if ( isCalling )
        {
            // Elapsed time is shown while waiting, so the icon drops from good to medium to bad as
            // the reply stays pending.
            long currTime = (long)((DateTime.Now - startTime).TotalMilliseconds);
            DisplaySignal((float)currTime);
                

            //If service call has returned in time, clear the calling flag and call Show Signal
            if (serviceCall.isDone && currTime < timeoutLength)
            {
                isCalling = false;
                ShowSig();
            }

            //If sevice call waits longer than timeout, clear the calling flag and show a bad signal
            if (currTime >= timeoutLength)
            {
                isCalling = false;
                // 5000 maps to the bad sprite in DisplaySignal.
                DisplaySignal(5000);
                StartCoroutine(MakeCall());
            }
        }
    }

    private IEnumerator MakeCall()
    {
        yield return new WaitForSeconds(waitForSeconds);
        startTime = DateTime.Now;
        timer = new Stopwatch();
        timer.Start();

        var data = new GamePostData();
        data.Action = "ping";
        string json = data.ToJson();

        Dictionary<string, string> requestHeader = new Dictionary<string, string>();
        requestHeader.Add("content-type", "application/json");
        requestHeader.Add("retry-count", "0");
        // The body is ASCII-encoded. Any non-ASCII characters in the JSON would be replaced.
        serviceCall = new WWW(Endpoint.CGE, Encoding.ASCII.GetBytes(json), requestHeader);

        //Set calling flag to true
        isCalling = true;
    }

    //Stops timer, displays timer that occured
    private void ShowSig()
    {
        //uses stopwatch, timer to determe how long the call took in milli seconds
        timer.Stop();
        var result = (float)timer.ElapsedMilliseconds;
        // An errored reply counts as a bad signal, however fast it came back.
        if (serviceCall.error == null)
        {
            DisplaySignal(result);
        } else
        {
            DisplaySignal(5000);
        }

        //Restart the ping cycle
        StartCoroutine(MakeCall());
    }

    //Determines what sprite to display based on input time
    public void DisplaySignal ( float timeElapsed )
    {
        // Thresholds in milliseconds: under 1500 is good, 1500 up to under 5000 is medium, 5000 or
        // more is bad.
        if (timeElapsed < 1500)
        {
            netSigIndi.sprite = goodSig;
        } else if ( timeElapsed < 5000 )
        {
            netSigIndi.sprite = medSig;
        } else
        {
            netSigIndi.sprite = badSig;
        }
    }
}
