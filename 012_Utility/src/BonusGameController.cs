/*
 * Runs one bonus round in timed stages. StartBonusGame opens the menu, zeroes the hidden total and
 * redeals the cards. EndBonusGame waits FinalWinShowDelay and then calls ShowFinal, which totals
 * GameController's BonusPicks and shows them. ShowFinal waits EndShowDelay and then calls
 * CloseBonusGames.
 */
using UnityEngine;

public class BonusGameController : MonoBehaviour {
    public static BonusGameController Instance;
    public int CardSelected = 0;
    public int MaxSelection = 4;
    public SlideMenu BonusGame;
    public CardDeal BonusCards;
    public PingPongScaler TotalWinScaler;
    public BonusText TotalWinText;
    public GameObject TotalWinBoard;
    public float FinalWinShowDelay = 1.0f;
    public float EndShowDelay = 4.0f;
    public bool CanPlayPick = true;

    // Use this for initialization
    void Start () {
        // Instance is set only here, so anything reaching it before Start runs gets null.
        Instance = this;
    }

    // Update is called once per frame
    void Update () {
        
    }

    public void StartBonusGame()
    {
        BonusGame.OpenMenu();
        TotalWinText.SetNumberWin(0f);
        TotalWinBoard.SetActive(false);
        CardSelected = 0;
        BonusCards.Reset();
        BonusCards.DealCards();
    }

    public void EndBonusGame()
    {
        EnumeratorManager.instance.AddDelayCallback(gameObject, FinalWinShowDelay, ShowFinal);
    }

    public void ShowFinal(object sender)
    {
        SoundController.instance.BonusDone();

        // Picks are summed as a double; for example, 2.5 and 4 give 6.5, which becomes a float for
        // display.
        double TotalWin = 0;
        for(int i = 0; i < GameController.instance.BonusPicks.Count; i++)
        {
            TotalWin += GameController.instance.BonusPicks[i];
        }

        TotalWinBoard.SetActive(true);
        TotalWinText.SetNumberWin((float)TotalWin);
        TotalWinScaler.ScaleUp(null);

        EnumeratorManager.instance.AddDelayCallback(gameObject, EndShowDelay, CloseBonusGames);
    }

    public void CloseBonusGames(object sender)
    {
        // HasBonus is cleared before the menu closes.
        GameController.instance.HasBonus = false;
        BonusGame.CloseMenu();
    }
}
