/*
 * Holds the round state for a slot game and starts the session. On Start it applies default bet
 * values and asks the server script to log in. After each spin, ParseSpinResult copies the
 * server's reel symbols into the reel display and collects bonus pick payouts. It then updates the
 * shared balances in Common. On quit it records total play time and forces a stats upload.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

	public static GameController instance;

    [HideInInspector]
    public SpinResult SpinResult;
    [Header("Versioning")]
    public float TemplateVersioning = 1.0f;
    public float GameVersioning = 1.0f;

    public bool FixedPaylines = false;
    public bool FixedCoinSize = false;

    public int[] CoinPerLineValues;
    public int[] PaylineValues;
    public double[] CoinSizeValues;

    public bool HasBonus = false;
    public List<double> BonusPicks;
    public SlideMenu Tutorial;

    public void CheckFirstRun()
    {
        // Only the key's presence is checked, so the tutorial opens on the first launch only,
        // until player prefs are cleared.
        if (!PlayerPrefs.HasKey("FirstRun"))
        {
            PlayerPrefs.SetString("FirstRun", "true");
            Tutorial.OpenMenu();
        }
    }

    void Awake()
    {
        instance = this;    
        HasBonus = false;
    }

    void Start()
    {
        // The SetValues object is switched on just long enough to apply defaults, then hidden
        // again.
        SetValues.Instance.gameObject.SetActive(true);
        SetValues.Instance.SetDefaults();
        SetValues.Instance.gameObject.SetActive(false);
		Debug.Log ("Start Login");
		ServerInteractionAsync.instance.StartLogin ();
    }

    void OnApplicationQuit()
    {
        // Time.time is seconds since startup; Convert.ToInt32 rounds it to a whole number, e.g.
        // 125.6 becomes 126.
        StatTracker.instance.AddIntStat(Common.Stats.ror_playtime.ToString(), System.Convert.ToInt32(Time.time));
        StatTracker.instance.OverrideUpload();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

    }

    public void ParseSpinResult(SpinResult spinResult, float callDuration)
    {
        // Bonus state is reset on every spin, so a spin without attachments clears picks from the
        // previous bonus.
        HasBonus = false;

        BonusPicks.Clear();
        decimal AttachmentSum = new decimal(0.0);

        SpinResult = spinResult;

        // Display is indexed column first, then row, and copied cell by cell; FinalSymbols must
        // already be at least as large as the server's grid.
        for (int i = 0; i < SpinResult.GameResult.Display.Count; i++)
        {
            for (int j = 0; j < SpinResult.GameResult.Display[i].RowItems.Count; j++)
            {
                ReelDisplay.Instance.FinalSymbols[i][j] = SpinResult.GameResult.Display[i].RowItems[j];
            }
        }

        // Auto-spin is switched off so the bonus can be played; only the first attachment's picks
        // are read.
        if (SpinResult.HasAttachments)
        {
            HasBonus = true;
            SpinButton.Instance.AutoSpinEngaged = false;

            for (int i = 0; i < SpinResult.Attachments[0].Results.Count; i++)
            {
                BonusPicks.Add((double)SpinResult.Attachments[0].Results[i].Payout);
                AttachmentSum += SpinResult.Attachments[0].Results[i].Payout;
            }

        }

        // Example: a balance of 150 with picks paying 10 and 5 gives BalanceWithoutBonusGame 135,
        // the balance before the bonus winnings.
        Common.BalanceWithoutBonusGame = SpinResult.Balance - AttachmentSum;
        Common.Balance = SpinResult.Balance;
    }      
}
