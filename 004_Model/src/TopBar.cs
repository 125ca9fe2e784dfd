/*
 * Every frame copies credits, win and bet from Roulette_Control into three TextMesh labels. The
 * win and bet labels update only while their flags are set; otherwise they keep their last text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBar : MonoBehaviour
{
    Roulette_Control rouletteCont;
    TextMesh credits_Num;
    TextMesh win_Num;
    TextMesh bet_Num;
    public bool canShowBetNum;
    public bool canShowWinNum;

    void Start()
    {
        rouletteCont = GameObject.Find("Roulette_Control").GetComponent<Roulette_Control>();
        credits_Num = transform.Find("Credits_Num").GetComponent<TextMesh>();
        win_Num = transform.Find("Win_Num").GetComponent<TextMesh>();
        bet_Num = transform.Find("Bet_Num").GetComponent<TextMesh>();
    }

    private void Update()
    {
        // F2 gives two decimals, so 12.5 shows as 12.50.
        credits_Num.text = rouletteCont.creditsNum.ToString("F2");
        if(canShowWinNum == true)
        {
            win_Num.text = rouletteCont.winNum.ToString("F2");
        }
        if(canShowBetNum == true)
        {
            bet_Num.text = rouletteCont.betNum.ToString("F2");
        }
    }
}
