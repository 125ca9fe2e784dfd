using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utility.SimpleJSON;

//class definition for game server communication
public class StatTracker : MonoBehaviour
{
    private bool IsCalling = false;
    private bool uploaded = false;
    private DateTime _lastUpload;
    /// <summary>
    /// Reading the time is free, but assigning it also marks that an upload has finished, which
    /// ends the first-run exception in CheckUpload.
    /// </summary>
    private DateTime LastUpload
    {
        get
        {
            return _lastUpload;
        }
        set
        {
            _lastUpload = value;
            uploaded = true;
        }
    }

    public bool TrackStats = true;
    public Dictionary<string, int> Stats = new Dictionary<string, int>();

    [HideInInspector]
    public string PlayerToken;
    public static StatTracker instance = null;

    /// <summary>
    /// With 3, the request is sent at most three times: the first call plus two restarts.
    /// </summary>
    private int retryCount = 3;         //number of times to retry call before finishing
    private int timeoutLength = 30000;  //time elapsed between calls to retry
    private float checkInterval = 10f;  //how often do you want to try and upload stats
    /// <summary>
    /// In milliseconds. It is counted from when the last upload finished or gave up, so with 60000
    /// a new batch is sent at most about once a minute.
    /// </summary>
    private int uploadFreeze = 60000;   //interval between uploads

    //this function will be run after every checkInterval amount of seconds
    IEnumerator CheckUpload()
    {
        while (true)
        {
            #region Check Upload

            // Nothing is sent while tracking is off or no stat has been added.
            if (TrackStats && Stats.Count > 0)
            {
                //upload on first run, or when we're not waiting for a response from the server and the freeze time has passed
                if (!uploaded || (!IsCalling
                    && (DateTime.Now - LastUpload).TotalMilliseconds >= uploadFreeze))
                {
                    // Without a token, stats keep adding up and are sent together once the token
                    // is set.
                    if (PlayerToken != null)
                    {
                        string JSONString = GetStatsJSON();

                        StartCoroutine("UploadData",
                            new object[] { 
                                Endpoint.RALNONOStats,
                                System.Text.Encoding.ASCII.GetBytes(JSONString)                            
                            });

                        //clear stats
                        Stats.Clear();
                    }
                }
            }


            #endregion

            // The check runs every 10 s, so an upload can start up to 10 s after the freeze ends.
            yield return new WaitForSeconds(checkInterval);
        }
    }

    //try to upload the given data to the given endpoint url
    IEnumerator UploadData(object[] parameters)
    {
        #region UploadData

        IsCalling = true;       //keep track of whether we're waiting on a function call to respond

        int retries = 0;           //number of times 'Save' has been retried

        string url = (string)parameters[0];                 //endpoint url
        byte[] byteData = (byte[])parameters[1];    //json in raw byte format

        //construct header from content type
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");

        //call the server via post through an injected 'header' with json
        WWW www = new WWW(url, byteData, headers);
        DateTime Start = DateTime.Now;

        //wait for completion OR ELSE for timeout
        while (www.isDone == false && retries <= retryCount)
        {
            // This uses wall-clock time and is checked every 0.1 s, so a timeout is noticed within
            // about 100 ms.
            if ((DateTime.Now - Start).TotalMilliseconds >= timeoutLength)
            {
                retries++;

                if (retries < retryCount)
                {
                    //restart call
                    www.Dispose();
                    www = new WWW(url, byteData, headers);
                    Start = DateTime.Now;
                }
                else
                {
                    //apparently too many retries--
                    break;
                }
            }

            yield return new WaitForSeconds(0.1f);
        }

        // Both are set whether the call completed or ran out of retries.
        IsCalling = false;      //changed to true above once this function was called    
        LastUpload = DateTime.Now;  //used to add a freeze time between uploads
        #endregion
    }

    /// <summary>
    /// The first StatTracker to wake becomes the shared instance, and later ones destroy their game
    /// object.
    /// </summary>
    private void Awake()
    {
        #region WakeUp

        //Check if instance already exists                
        if (instance == null)
        {
            //if not, set instance to this
            instance = this;
        }
        //If instance already exists and it's not this:
        else if (instance != this)
        {
            //Destroy extra instance
            Destroy(gameObject);
        }

        //call uploading function @ interval
        StartCoroutine("CheckUpload");

        #endregion
    }

    /// <summary>
    /// Writes to the shared instance, not to this component. It throws if no StatTracker has woken
    /// yet.
    /// </summary>
    public void SetPlayerToken(string playerToken)
    {
        if (StatTracker.instance != null)
        {
            StatTracker.instance.PlayerToken = playerToken;
        }
        else
        {
            throw new Exception("Check in script execution order thet StatTracker is run before default time / all other scripts");
        }
    }

    /// <summary>
    /// Sends at once, ignoring the freeze and TrackStats; an upload in flight is left to finish. The
    /// check loop is restarted after Stats.Clear, so its immediate first pass finds nothing and
    /// starts a fresh 10 s wait.
    /// </summary>
    public void OverrideUpload()
    {
        #region OverrideUpdate

        if (PlayerToken != null && Stats.Count > 0)
        {
            IsCalling = true;
            StopCoroutine("CheckUpload");

            string JSONString = GetStatsJSON();

            //send data
            StartCoroutine("UploadData", new object[] { 
                Endpoint.RALNONOStats,
                System.Text.Encoding.ASCII.GetBytes(JSONString)                            
            });

            //clear stats
            Stats.Clear();

            //loop over
            StartCoroutine("CheckUpload");
        }

        #endregion
    }

    #region AddIntStat
    /// <summary>
    /// Values for the same key are summed with unchecked int addition, so a sum past int.MaxValue
    /// wraps negative. Calls are ignored while tracking is off.
    /// </summary>
    public void AddIntStat(string key, int value) {
        if (TrackStats){
            int oldValue = 0;
            if (Stats.TryGetValue(key, out oldValue)){
                oldValue += value;
                Stats[key] = oldValue;
            }
            else{
                Stats.Add(key, value);
            }   
        }     
    }
    #endregion

    /// <summary>
    /// Produces e.g. { "Action": "AddIntStat", "PlayerId": ..., "GameId": ..., "Stats": [ { "Key":
    /// "music_on", "Value": "1" } ] }.
    /// </summary>
    public string GetStatsJSON() {
        #region GetJSON
        Utility.SimpleJSON.JSONNode N;
        N = new Utility.SimpleJSON.JSONClass();

        N.Add("Action", "AddIntStat");
        N.Add("PlayerId", PlayerToken);
        N.Add("GameId", GameSettings.Instance.GameId);

        //this gets the accumulated dictionaries used for stat tracking
        Utility.SimpleJSON.JSONArray TrackedStatsArray =
            new Utility.SimpleJSON.JSONArray();
        foreach (KeyValuePair<string, int> KVP in Stats)
        {
            Utility.SimpleJSON.JSONNode statsNode =
               new Utility.SimpleJSON.JSONClass();

            statsNode.Add("Key", KVP.Key);
            // The server receives each count as a string, not as a number.
            statsNode.Add("Value", KVP.Value.ToString());

            TrackedStatsArray.Add(statsNode);
        }
        N.Add("Stats", TrackedStatsArray);

        return N.ToJSON(0);
        #endregion
    }
}

//class definition for game sound handling
public class SoundController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component has started.
    /// </summary>
    public static SoundController Instance;

    public AudioSource DragFlip;
    public AudioSource SpinStart;
    public AudioSource ReelStop1;
    public AudioSource NormalWinSound;
    public AudioSource LaserShot;
    public AudioSource MusicSource;
    public AudioSource Explode;
    public AudioSource Flyby;
    public AudioSource BigWin;
    public AudioSource Clicky;
    public AudioSource ScatterWin;

    /// <summary>
    /// These flags are independent: SoundOn gates the effects only, and MusicOn controls
    /// MusicSource.
    /// </summary>
    public bool SoundOn = true;
    public bool MusicOn = true;

    public void PlayScatterWin()
    {
        if (SoundOn)
        {
            ScatterWin.Play();
        }
    }

    public void PlayBigWin()
    {
        if (SoundOn)
        {
            BigWin.Play();
        }
    }

    public void PlayClick()
    {
        if (SoundOn)
        {
            Clicky.Play();
        }
    }

    public void PlayExplode()
    {
        if (SoundOn)
        {
            Explode.Play();
        }
    }

    public void PlayFlyBy()
    {
        if (SoundOn)
        {
            Flyby.Play();
        }
    }

    public void PlayLaser()
    {
        if (SoundOn)
        {
            LaserShot.Play();
        }
    }

    public void PlayDragFlip()
    {
        if (SoundOn)
        {
            DragFlip.Play();
        }
    }

    public void PlayReelStop()
    {
        if (SoundOn)
        {
            ReelStop1.Play();
        }
    }

    public void PlayNormalWin()
    {
        if (SoundOn)
        {
            NormalWinSound.Play();
        }
    }

    public void PlaySpinStart()
    {
        if (SoundOn)
        {
            SpinStart.Play();
        }
    }

    /// <summary>
    /// The stat logged is the state being switched to, so "music_off" is counted while music is
    /// still on.
    /// </summary>
    public void ToggleMusic()
    {
        StatTracker.instance.AddIntStat("wsm_togglemusic", 1);

        if (MusicOn)
        {
            StatTracker.instance.AddIntStat("music_off", 1);
        }
        else
        {
            StatTracker.instance.AddIntStat("music_on", 1);
        }

        MusicOn = !MusicOn;


        // Stored as "True" or "False", which bool.Parse in Start reads back.
        PlayerPrefs.SetString("MusicOn", MusicOn.ToString());

        if (MusicOn)
        {
            MusicSource.Play();
        }
        else
        {
            MusicSource.Stop();
        }

    }


    public void ToggleSound()
    {

        StatTracker.instance.AddIntStat("wsm_togglesound", 1);

        if (SoundOn)
        {
            StatTracker.instance.AddIntStat("sound_off", 1);
        }
        else
        {
            StatTracker.instance.AddIntStat("sound_on", 1);
        }

        // Only gates future Play calls, so effects already playing finish.
        SoundOn = !SoundOn;

        PlayerPrefs.SetString("SoundOn", SoundOn.ToString());
    }

    /// <summary>
    /// A missing preference means on, so music starts on a first launch.
    /// </summary>
    void Start()
    {
        Instance = this;

        if (PlayerPrefs.HasKey("SoundOn"))
        {
            SoundOn = bool.Parse(PlayerPrefs.GetString("SoundOn"));
        }
        else
        {
            SoundOn = true;
        }


        if (PlayerPrefs.HasKey("MusicOn"))
        {
            MusicOn = bool.Parse(PlayerPrefs.GetString("MusicOn"));
            if (MusicOn)
            {
                MusicSource.Play();
            }
        }
        else
        {
            MusicOn = true;
            MusicSource.Play();
        }
        
    }

    void Update()
    {

    }

}
