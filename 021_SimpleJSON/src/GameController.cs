/*
 * Singleton that tracks which scene (splash, game or bonus game) is showing and turns server spin
 * results into block symbols and an ordered list of win actions. Each scene move saves the
 * previous scene, starts a ScrollingLayers move and sets the current scene. ScrollDone then uses
 * both scenes to choose between the tutorial, replaying actions and showing the bonus game.
 * ParseSpinResult fills TotemController's blocks, builds the actions, stores win totals in Common
 * and starts block spawning.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameController : MonoBehaviour {

	public static GameController instance;
	
	public Scene PreviousScene = Scene.Splash;
	public Scene CurrentScene = Scene.Splash;

	public SpinResult SpinResult;
	// Use this for initialization
	void Awake()
	{
		instance = this;
        // Keeps the screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

	void OnApplicationQuit()
	{
		StatTracker.instance.OverrideUpload();
	}
	
	// Use this for initialization
	void Start () {
		// Passing true skips clearing the totem and scrolling, since nothing has been shown yet at
		// startup; BonusGameController is still hidden and login still starts.
		MoveToSplash(true);
	}

	public void AdReady()
	{
		// Autospin is turned off whenever an ad is ready, but the ad is shown only when the totem
		// is idle: not playing actions, falling or spawning.
		if(HudController.instance.IsAutospin)
		{
			HudController.instance.TurnOffAutospin();
		}

		if(!TotemController.instance.PlayingActions && !TotemController.instance.Falling && !TotemController.instance.Spawning)
		{
			AdController.ShowAd();
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
	}

    public void MoveToSplash(bool initial = false)
    {
		if(!initial)
		{
			TotemController.instance.Clear();
	        ScrollingLayers.instance.MoveToSplash();
		}

		BonusGameController.instance.Hide();

		// The previous scene must be saved before the current one is overwritten, because
		// ScrollDone compares the two.
		PreviousScene = CurrentScene;
		CurrentScene = Scene.Splash;

		// Each return to the splash restarts login, so the player registers again once
		// ParameterScript allows it.
		ServerInteractionAsync.instance.StartLogin();
    }

	public void MoveToBonusGame()
	{
        ScrollingLayers.instance.MoveToBonusGame();

		PreviousScene = CurrentScene;
		CurrentScene = Scene.BonusGame;
    }

	public void MoveToGame()
	{
		ScrollingLayers.instance.MoveToGame();

        PreviousScene = CurrentScene;
		CurrentScene = Scene.Game;
	}

	//Called by ScrollingLayers class through delegate method
	public void ScrollDone()
	{
		switch(CurrentScene)
		{
			//Checks to show tutorial or delayed scatter win
			case Scene.Game:
				if(Common.IsFirstRun)
				{
					SaveData.instance.SetIsFirstRun(false);
                    MenuController.instance.Show(MenuType.Tutorial);
                }
				else
				{
					// Only a return from the bonus game replays the totem's actions; a first run
					// shows the tutorial instead.
					if(PreviousScene == Scene.BonusGame)
                    {
                        TotemController.instance.PlayActions(null);
                    }
				}
                break;
			
			//Start the bonus game animation
			case Scene.BonusGame:
				BonusGameController.instance.Show();
				break;	
		}
	}

	public void ParseSpinResult(SpinResult spinResult)
	{
		//Sets the new symbols of the blocks, tells it to fall
		SpinResult = spinResult;

		List<SlotRow> rows = SpinResult.GameResult.Display;

		for(int j = 0; j < TotemController.instance.rows; j++)
		{
			for(int i = 0; i < TotemController.instance.columns; i++)
			{
                // Display rows are read bottom-up: with 3 rows, j = 0 reads rows[2] into block row
                // 1 and j = 2 reads rows[0] into block row 3.
                int symbol = rows[TotemController.instance.rows - 1 - j].RowItems[i];

				//Sets the symbol of the blocks
				TotemController.instance.SetBlockSymbol(i, j+1, symbol);
			}
		}

		List<GameAction> actions = new List<GameAction>();

		//Winnings
		int normalWin = 0;
		// The sum is later stored as the normal winnings, and only paylines with a positive win
		// get an action.
		int sum = Enumerable.Sum(SpinResult.GameResult.PaylineWinnings);
		if(sum > 0)
		{
			for(int i = 0; i < SpinResult.GameResult.PaylineWinnings.Count; i++)
			{
				if(SpinResult.GameResult.PaylineWinnings[i] > 0)
				{
					int symbolCount = SpinResult.GameResult.SymbolCounts[i];

					normalWin += SpinResult.GameResult.PaylineWinnings[i];
					// Each win action carries its payline index and that line's symbols, limited
					// by the line's symbol count.
					actions.Add(new GameAction(ActionType.Win, SpinResult.GameResult.PaylineWinnings[i], null, i, TotemController.instance.GetPaylineSymbols(i, symbolCount)));
				}
			}
		}

		//Win Scatter(s)
		int extraWin = 0;
		if(SpinResult.GameResult.ScatterWin > 0)
		{
			List<int> scatterWins = new List<int>();
			foreach(Attachment attachment in SpinResult.Attachments)
			{
				foreach(Pick pick in attachment.Picks)
				{
					scatterWins.Add(pick.Payout);
				}
			}

			normalWin += SpinResult.GameResult.ScatterWin;
			actions.Add(new GameAction(ActionType.WinScatter, SpinResult.GameResult.ScatterWin, scatterWins, 0, TotemController.instance.GetScatterSymbols()));

			// extraWin totals only the first attachment's picks, while scatterWins gathers picks
			// from every attachment; picks paying 5 and 10 give 15.
			extraWin = SpinResult.Attachments[0].Picks.Sum(x => x.Payout);
		}

		//Total Win
		if(normalWin > 0)
		{
			// TotalWin goes to the front so it plays first; line wins 4 and 6 plus a scatter of 10
			// give 20.
			actions.Insert(0, new GameAction(ActionType.TotalWin, normalWin, null, 0, new List<SymbolIdentification>()));
		}

		//End of Actions
		actions.Add(new GameAction(ActionType.Done, 0, null, 0, null));

		TotemController.instance.Actions = actions;

		Common.TotalNormalWinnings = sum;
		// Line wins of 10, a scatter of 5 and picks of 15 give a TotalWin of 30, while
		// TotalNormalWinnings stays 10.
		Common.TotalWin = sum + spinResult.GameResult.ScatterWin + extraWin;

		// Spawning comes last so the symbols and actions are in place before the blocks appear.
		TotemController.instance.Spawn(false);
	}
}
