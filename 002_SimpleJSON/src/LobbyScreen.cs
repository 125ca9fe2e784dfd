using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The multiplayer tables (lobbies) and their seats. A tap on an open seat joins that table in that
/// seat; Play Now goes back to the table to take any seat at a table the server picks.
/// </summary>
public class LobbyScreen : MonoBehaviour
{
    public static LobbyScreen instance;

    public GameObject Panel;
    public Transform Rows;

    /// <summary>
    /// One row: a Text "Name" and the Buttons "Seat0" to "Seat2".
    /// </summary>
    public GameObject RowTemplate;
    public Sprite SeatOpen;
    public Sprite SeatTaken;

    private readonly List<GameObject> rows = new List<GameObject>();

    void Awake()
    {
        instance = this;
        // The game opened again starts with this panel closed, though a static keeps the flag
        Common.PlayerInLobby = false;
    }

    public void Show()
    {
        StatTracker.instance.AddIntStat(Common.Stats.bjg_lob.ToString(), 1);
        Common.PlayerInLobby = true;
        Panel.SetActive(true);
        Fill();
    }

    public void RefreshDone()
    {
        Fill();
    }

    public void Refresh()
    {
        ServerInteractionAsync.instance.GetLobbies(Common.GetLobbyOrigin.Refresh);
    }

    public void PlayNow()
    {
        Common.Lobby = null;
        Hide();
        UIController.instance.RegisterPlayerDone();
    }

    private void Hide()
    {
        Panel.SetActive(false);
        Common.PlayerInLobby = false;
    }

    private void Fill()
    {
        foreach (GameObject row in rows)
        {
            Destroy(row);
        }
        rows.Clear();
        foreach (Model.LobbyResponseItem lobby in GameController.instance.LobbyResponse.Lobbies)
        {
            GameObject row = Instantiate(RowTemplate, Rows);
            row.name = lobby.Name;
            row.SetActive(true);
            row.transform.Find("Name").GetComponent<Text>().text = lobby.Name;
            for (int pos = 0; pos < 3; pos++)
            {
                Button seat = row.transform.Find("Seat" + pos).GetComponent<Button>();
                bool open = lobby.OpenPositions.Contains(pos);
                seat.GetComponent<Image>().sprite = open ? SeatOpen : SeatTaken;
                seat.interactable = open;
                Model.LobbyResponseItem chosen = lobby;
                int chosenPos = pos;
                seat.onClick.AddListener(() => SeatPressed(chosen, chosenPos));
            }
            rows.Add(row);
        }
    }

    private void SeatPressed(Model.LobbyResponseItem lobby, int pos)
    {
        Hide();
        Common.Lobby = lobby;
        GameController.instance.SeatPicked(pos);
    }
}
