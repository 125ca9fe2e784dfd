using UnityEngine;

/// <summary>
/// The glow round each seat of the table: all seats while a seat is picked, then the seats in play.
/// </summary>
public class GlowController : MonoBehaviour
{
    public static GlowController instance;

    /// <summary>
    /// The glow of seat 0, 1 and 2.
    /// </summary>
    public GameObject[] SeatGlows = new GameObject[3];

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Only the chosen seat glows.
    /// </summary>
    public void SeatPicked(int pos)
    {
        for (int i = 0; i < SeatGlows.Length; i++)
        {
            SeatGlows[i].SetActive(i == pos);
        }
    }

    /// <summary>
    /// Lights the seats of these players as well; with none given, every seat.
    /// </summary>
    public void GlowPlayers(params Common.Players[] players)
    {
        if (players.Length == 0)
        {
            foreach (GameObject glow in SeatGlows)
            {
                glow.SetActive(true);
            }
        }
        foreach (Common.Players player in players)
        {
            SeatGlows[Common.GetPlayerPosition(player)].SetActive(true);
        }
    }
}
