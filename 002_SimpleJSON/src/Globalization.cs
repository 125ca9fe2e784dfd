/*
 * Fills the scene's in-game and lobby Text labels with the strings for one language. On Start, the
 * Language set in the inspector picks a WordSet from the WordSets list. Each label's text is then
 * replaced with the matching string from that set. If no set matches, an exception is thrown
 * before any label changes.
 */
using static Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Globalization : MonoBehaviour
{
    public Languages Language;
    //in-game
    public Text Hit, Stand, Double, Split, Insure;
    public Text Reset, Rebet, ClearBet, Win, Bet;
    public Text Balance;
    //lobby
    public Text ChooseASeat, ChooseASeatLobby, ChooseALobby, PlayNow, ViewLobbies;
    public Text SeatOpen, SeatTaken;

    public List<WordSet> WordSets = new List<WordSet>();

    void Start()
    {
        var wordSet = GetWordSet();
        Hit.text = wordSet.Hit;
        Stand.text = wordSet.Stand;
        Double.text = wordSet.Double;
        Split.text = wordSet.Split;
        Insure.text = wordSet.Insure;
        Reset.text = wordSet.Reset;
        Rebet.text = wordSet.Rebet;
        ClearBet.text = wordSet.ClearBet;
        Win.text = wordSet.Win;
        Bet.text = wordSet.Bet;
        Balance.text = wordSet.Balance;
        ChooseASeat.text = wordSet.ChooseASeat;
        // Both seat prompts take the same ChooseASeat string, because WordSet has no separate
        // lobby entry for it.
        ChooseASeatLobby.text = wordSet.ChooseASeat;
        ChooseALobby.text = wordSet.ChooseALobby;
        PlayNow.text = wordSet.PlayNow;
        ViewLobbies.text = wordSet.ViewLobbies;
        SeatOpen.text = wordSet.SeatOpen;
        SeatTaken.text = wordSet.SeatTaken;
    }

    /// <summary>
    /// Linear search that returns the first set whose Language equals this component's, so any
    /// later duplicate set for the same language is never used. An empty list or no match throws,
    /// which aborts Start before any text is assigned.
    /// </summary>
    private WordSet GetWordSet()
    {
        foreach (var ws in WordSets)
        {
            if (ws.Language == this.Language)
                return ws;
        }
        throw new Exception("Word set not found for " + Language);
    }

}

[System.Serializable]
public class WordSet
{
    public Languages Language;
    //in-game
    public string Hit, Stand, Double, Split, Insure;
    public string Reset, Rebet, ClearBet, Win, Bet;
    public string Balance;
    //lobby
    public string ChooseASeat, ChooseALobby, PlayNow, ViewLobbies;
    public string SeatOpen, SeatTaken;
}
