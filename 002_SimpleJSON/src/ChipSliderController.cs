using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chip slider at the player's seat and the chips on the table. A swipe on the slider chip changes
/// its value, a tap on the bet circle places it and an upward swipe throws it; the chips of the other
/// two seats are stacked at their bet circles.
/// </summary>
public class ChipSliderController : MonoBehaviour
{
    public static ChipSliderController instance;

    [Header("Slider")]
    public ChipController Chip;
    public GameObject Slider;
    public GameObject SpawnPoint;
    public GameObject[] SliderPoints = new GameObject[3];
    public int ChipIndex;

    [Header("Bets")]
    public GameObject Bets;
    public GameObject[] BetPoints = new GameObject[3];
    public float ChipHeight = 0.02f;
    public List<GameObject> PlayerBets = new List<GameObject>();
    private List<GameObject> ExternalPlayer1Bets = new List<GameObject>();
    private List<GameObject> ExternalPlayer2Bets = new List<GameObject>();

    [Header("Movement")]
    public float ThrowMaxLeft = 0.3f;
    public float ThrowMaxRight = 0.3f;
    public float ThrowSpeed = 2f;
    public float RespawnSpeed = 4f;
    public float PlaceSpeed = 4f;

    public double PlayerBetAmount;
    public double ExternalPlayer1BetAmount;
    public double ExternalPlayer2BetAmount;
    public double PlayerAmountBeforeDouble;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The top of the player's stack of chips at its bet circle, where the next chip goes.
    /// </summary>
    public Vector3 HighestPoint(Common.Players player)
    {
        return BetPoints[Common.GetPlayerPosition(player)].transform.position + Vector3.up * ChipHeight * GetBets(player).Count;
    }

    public void PlaceBet()
    {
        if (CanBet())
        {
            PlayerBetAmount += Chip.value;
            Chip.Place();
            UIController.instance.SetBet(PlayerBetAmount);
        }
    }

    public void ThrowBet()
    {
        if (CanBet())
        {
            PlayerBetAmount += Chip.value;
            Chip.Throw();
            UIController.instance.SetBet(PlayerBetAmount);
        }
    }

    /// <summary>
    /// Bets are taken only while betting, and only as far as the balance and the table's maximum go.
    /// </summary>
    private bool CanBet()
    {
        return GameController.instance.State == Common.State.Betting && Common.CanMoveOnWithoutPlay()
            && GameController.instance.CanPlayerAfford(PlayerBetAmount + Chip.value)
            && GameController.instance.LowerThanMaxBet(PlayerBetAmount + Chip.value);
    }

    /// <summary>
    /// A swipe to the left brings the next higher chip value, to the right the next lower one.
    /// </summary>
    public void SwipeLeft()
    {
        ChangeChip(1);
    }

    public void SwipeRight()
    {
        ChangeChip(-1);
    }

    private void ChangeChip(int step)
    {
        ChipIndex = Mathf.Clamp(ChipIndex + step, 0, Common.CoinSizes.Count - 1);
        Chip.UpdateChipDisplay();
    }

    public void SeatPicked(int pos)
    {
        Slider.transform.position = SliderPoints[pos].transform.position;
        Slider.transform.rotation = SliderPoints[pos].transform.rotation;
        Chip.UpdateChipDisplay();
        Chip.SetActive(true);
    }

    public void Hide()
    {
        Chip.SetActive(false);
    }

    /// <summary>
    /// The computer players' bets (single player): a chip value of the table times one to three, within
    /// the table's limits.
    /// </summary>
    public void GetExternalPlayerBets()
    {
        ExternalPlayer1BetAmount = RandomBet();
        ExternalPlayer2BetAmount = RandomBet();
    }

    private double RandomBet()
    {
        double bet = Common.CoinSizes[Common.RandomBetween(0, Mathf.Min(3, Common.CoinSizes.Count))] * Common.RandomBetween(1, 4);
        return System.Math.Max(Common.MinBet, System.Math.Min(Common.MaxBet, bet));
    }

    /// <summary>
    /// Stacks amount at the player's bet circle in as few chips as the coin sizes allow, largest first.
    /// </summary>
    public void NeatlyPlaceBet(Common.Players player, double amount)
    {
        List<GameObject> bets = GetBets(player);
        for (int i = Common.CoinSizes.Count - 1; i >= 0; i--)
        {
            while (amount >= Common.CoinSizes[i] - 0.001)
            {
                Vector3 pos = HighestPoint(player);
                GameObject chip = Instantiate(Chip.spawnChip, pos, Quaternion.Euler(270f, 270f, 0f));
                chip.transform.parent = Bets.transform;
                chip.GetComponent<ChipObject>().SetChip(i);
                bets.Add(chip);
                amount -= Common.CoinSizes[i];
            }
        }
    }

    /// <summary>
    /// Takes every chip off the table. The player's bet amount is kept, so it can be bet again.
    /// </summary>
    public void ClearBets()
    {
        foreach (List<GameObject> bets in new[] { PlayerBets, ExternalPlayer1Bets, ExternalPlayer2Bets })
        {
            foreach (GameObject chip in bets)
            {
                Destroy(chip);
            }
            bets.Clear();
        }
    }

    private List<GameObject> GetBets(Common.Players player)
    {
        switch (player)
        {
            case Common.Players.ExternalPlayer1:
                return ExternalPlayer1Bets;
            case Common.Players.ExternalPlayer2:
                return ExternalPlayer2Bets;
            default:
                return PlayerBets;
        }
    }
}
