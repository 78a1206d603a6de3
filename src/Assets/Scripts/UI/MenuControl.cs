/*
 * Drives menu navigation as a stack of panes, where the top pane is the one on screen. ShowPane,
 * GoBack and GoBackTo change the stack and hide the current pane; when that pane reports it is
 * hidden, the new top pane is shown. The static inputEnabled flag is cleared when a pane starts
 * hiding and set again once a pane has shown, and menu buttons read it to drop touches during
 * transitions. The controller also carries the player's picks through chapter, game mode, map and
 * car, and starts a race from them once funds allow.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuControl : MonoBehaviour, IEscapeBackable
{
    /// <summary>
    /// Set in Awake, so other menu scripts can reach this controller.
    /// </summary>
    public static MenuControl instance;

    /// <summary>
    /// Used to pause input at pane transition time.
    /// </summary>
    public static bool inputEnabled;

    Pane currentPane;

    /// <summary>
    /// Start pushes mainPane first. GoBack and GoBackTo pop only while more than one pane is
    /// stacked; at the last pane they open or close the exit window instead.
    /// </summary>
    Stack<Pane> paneStack = new Stack<Pane>();

    #region panes

    public MainPane mainPane = null;
    public ChapterPane chapterPane = null;
    public GameModePane gameModePane = null;
    public MapPane mapPane = null;
    public CarDetailsPane carDetailsPane = null;
    public ResultsPane resultsPane = null;
    public MapRewardsPane mapRewardsPane = null;
    public ShopPane shopPane = null;
    public OptionsPane optionsPane = null;
	public AchievementsPane achievPane = null;
    public GaragePane garagePane = null;
	
    /// <summary>
    /// Maps each PaneType to its pane. ShowPane and GoBackTo look panes up here, and a type not
    /// listed makes the indexer throw KeyNotFoundException.
    /// </summary>
    public Dictionary<PaneType, Pane> panes;
    public PlayerInfoBar playerInfoBar;

    #endregion // panes

    #region Datas

    CarDataManager carDatas;
    ChapterDataManager chapterDatas;

    /// <summary>
    /// Filled in as the player moves from chapter to game mode to map to car; GoRace builds the
    /// race from chosenMap and chosenCar.
    /// </summary>
    CarData chosenCar;
    ChapterData chosenChapter;
    GameModeData chosenGameMode;
    MapData chosenMap;

    #endregion // Datas

    public Window exitWindow;
    public Window galleryWindow;

    public MusicController musicController;

    public LevelUpWindow levelUpWindow;


    /// <summary>
    /// Builds the pane table and runs Init on each listed pane before Start stacks or shows any of
    /// them, then restores the last car and the default chapter.
    /// </summary>
    void Awake()
    {
        instance = this;
        Global.Init();
        inputEnabled = true;

        DataManager database = DataManager.Instance;

        #region CarDatabase
        carDatas = database.carDataManager;
        #endregion // CarDatabase

        chapterDatas = database.chapterDataManager;

        #region PaneDictionary
        panes = new Dictionary<PaneType, Pane>()
        {
            {PaneType.Main, mainPane},
            {PaneType.CarDetails, carDetailsPane},
            {PaneType.ChooseMap, mapPane},
            {PaneType.ChooseMode, gameModePane},
            {PaneType.ChooseChapter, chapterPane},
            {PaneType.Results, resultsPane},
            {PaneType.Rewards, mapRewardsPane},
            {PaneType.Shop, shopPane},
            {PaneType.Options, optionsPane},
			{PaneType.Achievements, achievPane},
            {PaneType.Garage, garagePane},
        };

        foreach (var pane in panes)
        {
            pane.Value.Init();
        }
        #endregion // PaneDictionary

        ChooseLastCar();
        ChooseLastChapter();

        // Sets the global time scale to normal speed and stops the screen from dimming while the
        // menu runs.
        Time.timeScale = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

	/// <summary>
	/// Unity runs Start after Awake, so panes are initialised by the time the stack is built and
	/// shown.
	/// </summary>
	void Start ()
    {
        Global.LateInit();

        paneStack.Push(mainPane);
        playerInfoBar.Init();

        // After a finished race, the game mode and results panes are stacked above main.
        // ShowTopPane then opens results, and backing out leads to the game mode pane.
        if (RaceData.IsCurrentFinished() && !RaceData.IsDebug())
        {
            StartFromRaceResults();
            RatingManager.TryShowing();
        }
        ShowTopPane();

        EscapeButtonHandler.Register(this);

        levelUpWindow.Init();
        // Removed again in OnDestroy.
        PlayerData.ChangedEvent += PlayerDataChanged;
    }

    /// <summary>
    /// chosenGameMode comes from the race map's parent, while gameModePane loads chosenChapter as
    /// restored in Awake.
    /// </summary>
    public void StartFromRaceResults()
    {
        RaceData r = RaceData.current;

        chosenGameMode = r.map.parent;
        paneStack.Push(gameModePane);
        gameModePane.Load(chosenChapter, true);
        paneStack.Push(resultsPane);
    }

	#region MenuNavigate
	/// <summary>
	/// Does nothing when the requested pane is already on top. Otherwise, with canBackToPrevious
	/// false the current pane is popped first so Back skips it. The new pane is pushed unless it is
	/// already on top, the bottom bar is set for it and the current pane is hidden; the new pane
	/// appears later, when PaneHidden calls ShowTopPane. Example: the stack Main, ChooseChapter
	/// with a false flag becomes Main, ChooseMode.
	/// </summary>
	public void ShowPane(PaneType paneToShow, bool canBackToPrevious = true)
    {
        Pane currentPane = paneStack.Peek();

        Pane newPane = panes[paneToShow];
        

        if (currentPane != newPane)
        {
            if (!canBackToPrevious)
            {
                paneStack.Pop();
            }

            if (paneStack.Peek().type != paneToShow)
            {
                paneStack.Push(newPane);
            }


            ToggleBottomBar(newPane.hasBottomBar);
            currentPane.Hide();
        }
    }

    /// <summary>
    /// Calls Show or Hide only when the bar's state must change, so repeating the same value does
    /// nothing.
    /// </summary>
    public void ToggleBottomBar(bool shouldShow)
    {
        if(shouldShow && !playerInfoBar.isShowing)
        {
            playerInfoBar.Show();
        }
        else if(!shouldShow && playerInfoBar.isShowing)
        {
            playerInfoBar.Hide();
        }
    }

    /// <summary>
    /// With more than one pane stacked, the top is popped and hidden only if it allows hiding;
    /// otherwise it is asked to PrepareToHide and the stack stays as it is. At the last pane the
    /// call toggles the exit window.
    /// </summary>
    public void GoBack()
    {
        if (paneStack.Count > 1)
        {
            Pane currentPane = paneStack.Peek();

            if (currentPane.CanHide())
            {
                paneStack.Pop();
                currentPane.Hide();
            }
            else currentPane.PrepareToHide();
        }
        else
        {
            if (!IsExitWindowVisible())
            {
                ShowExitWindow();
            }
			else HideExitWindow();
        }
    }

    /// <summary>
    /// Swaps the top pane for the given one instead of popping down to it, so the panes beneath
    /// stay. For example, Main, ChooseMode, Results going back to ChooseMap gives Main, ChooseMode,
    /// ChooseMap.
    /// </summary>
    public void GoBackTo(PaneType paneToBackTo)
    {
        if (paneStack.Count > 1)
        {
            Pane currentPane = paneStack.Peek();

            if (currentPane.CanHide())
            {
                paneStack.Pop();
                paneStack.Push(panes[paneToBackTo]);
                currentPane.Hide();
            }
            else currentPane.PrepareToHide();
        }
        else
        {
            if (!IsExitWindowVisible())
            {
                ShowExitWindow();
            }
			else HideExitWindow();
        }
    }

    /// <summary>
    /// Needs a non-empty stack, since Stack.Peek throws InvalidOperationException when empty.
    /// </summary>
    public void ShowTopPane()
    {
        Pane newPane = paneStack.Peek();

        newPane.Show();
        ToggleBottomBar(newPane.hasBottomBar);
    }

    /// <summary>
    /// Checks for an empty stack before refreshing the top pane.
    /// </summary>
    public void RefreshCurrentPane()
    {
        if (paneStack.Count > 0) paneStack.Peek().Refresh();
    }

    public PaneType GetCurrentPaneType()
    {
        return paneStack.Peek().type;
    }

    #endregion // MenuNavigate

    #region BasePaneFunctions

    /// <summary>
    /// Input stays off from the moment a pane starts hiding until the next pane reports that it has
    /// shown.
    /// </summary>
    public void PaneWillHide(Pane pane)
    {
        inputEnabled = false;
    }

    /// <summary>
    /// Once the old pane is hidden, the new top pane is shown; this completes every ShowPane,
    /// GoBack and GoBackTo.
    /// </summary>
    public void PaneHidden(Pane pane)
    {
        ShowTopPane();
    }

    public void PaneShown(Pane pane)
    {
        inputEnabled = true;
    }

    #endregion // BasePaneFunctions

    #region MainPaneFunctions

    /// <summary>
    /// Ignored while the exit window is open. With a chapter already chosen it goes straight to
    /// game modes, otherwise to chapter selection.
    /// </summary>
    public void ShowSinglePlayer()
    {
        if (!IsExitWindowVisible())
        {
            if (chosenChapter != null)
            {
                gameModePane.Load(chosenChapter, true);
                ShowPane(PaneType.ChooseMode, true);
            }
            else ShowPane(PaneType.ChooseChapter, true);
        }
    }

    public void ShowOptions()
    {
        ShowPane(PaneType.Options, true);

    }

    public void ShowShop()
    {
        ShowPane(PaneType.Shop, true);
    }

    #endregion // MainPaneFunctions

    #region CarDetailsPaneFunctions
    void ChooseLastCar()
    {
        chosenCar = carDatas.LastChosen;
    }

    /// <summary>
    /// Leaves chosenChapter unset when there is no default chapter.
    /// </summary>
    void ChooseLastChapter()
    {
        if (chapterDatas.HasDefaultChapter())
        {
            chosenChapter = chapterDatas.Default;
            gameModePane.Load(chosenChapter);
        }
    }

    /// <summary>
    /// Each car selector moves the selection in carDatas and reloads the details pane only if it is
    /// on top; otherwise the choice is just stored for later.
    /// </summary>
    public void ChoosePreviousCar()
    {
        chosenCar = carDatas.ChoosePrevious();

        if (GetCurrentPaneType() == PaneType.CarDetails)
        {
            carDetailsPane.LoadCarDetails(chosenCar);
        }

    }

    public void ChoosePreviousOwnedCar()
    {
        chosenCar = carDatas.ChoosePreviousOwned();

        if (GetCurrentPaneType() == PaneType.CarDetails)
        {
            carDetailsPane.LoadCarDetails(chosenCar);
        }
    }

    public void ChooseNextCar()
    {
        chosenCar = carDatas.ChooseNext();

        if (GetCurrentPaneType() == PaneType.CarDetails)
        {
            carDetailsPane.LoadCarDetails(chosenCar);
        }
    }

    public void ChooseNextOwnedCar()
    {
        chosenCar = carDatas.ChooseNextOwned();

        if (GetCurrentPaneType() == PaneType.CarDetails)
        {
            carDetailsPane.LoadCarDetails(chosenCar);
        }
    }

    #endregion // CarDetailsPaneFunctions

    #region ShopPaneFunctions
    /// <summary>
    /// Also stores the car as last chosen, and opens details in the Garage flow rather than the
    /// Race flow that MapPicked uses.
    /// </summary>
    public void ShowCarDetails(CarData car)
    {
        chosenCar = car;
        carDatas.LastChosen = car;
        carDetailsPane.LoadCarDetails(chosenCar, CarDetailFlow.Garage);
        ShowPane(PaneType.CarDetails, true);
    }
    #endregion // ShopPaneFunctions

    #region ExitWindowFunctions
    public void ShowExitWindow()
    {
        exitWindow.Show();
    }

    public void HideExitWindow()
    {
        exitWindow.Hide();
    }

    public bool IsExitWindowVisible()
    {
        return exitWindow.IsActive();
    }
    #endregion // ExitWindowFunctions

    #region GalleryWindowFunctions
    public void ShowGalleryWindow()
    {
        galleryWindow.Show();
    }

    #endregion // GalleryWindowFunctions

    #region ChapterPaneFunctions

    /// <summary>
    /// Saves the chapter as the default and replaces the chapter pane on the stack with game modes,
    /// so Back from game modes skips chapter selection.
    /// </summary>
    public void ChapterPicked(ChapterData chapterData)
    {
        chosenChapter = chapterData;
        chapterDatas.Default = chapterData;

        gameModePane.Load(chapterData, true);
        ShowPane(PaneType.ChooseMode, canBackToPrevious: false);
    }
    #endregion // ChapterPaneFunctions

    #region GameModePaneFunctions
    /// <summary>
    /// Marks the mode as no longer new before loading its maps into the map pane.
    /// </summary>
    public void GameModePicked(GameModeData gameModeData)
    {
        chosenGameMode = gameModeData;
        chosenGameMode.SetNotNew();

        mapPane.Load(gameModeData);

        ShowPane(PaneType.ChooseMap, true);
    }
    #endregion // GameModePaneFunctions

    #region MapPaneFunctions
    /// <summary>
    /// Checks funds before opening car details, and a map with no prices skips the check. When
    /// funds are short, only a confirm popup appears and the stack is left as it is.
    /// </summary>
    public void MapPicked(MapData map)
    {
        chosenMap = map;
        if (!chosenMap.costToPlay.HasNoPrices() && !PlayerData.CanSpendResources(chosenMap.costToPlay))
        {
            PopupManager.CreatePopup(PopupType.Confirm, null, null, "Race", "You don't have enough\nfunds to play this map");
        }
        else
        {
            carDetailsPane.LoadCarDetails(chosenCar, CarDetailFlow.Race);
            ShowPane(PaneType.CarDetails, true);
        }
    }
    #endregion // MapPaneFunctions

    #region MapRewardsPaneFunctions
    public void ShowRewardsForCurrentGameMode()
    {
        mapRewardsPane.Load(chosenGameMode);

        ShowPane(PaneType.Rewards, true);
    }
	#endregion // MapRewardsPaneFunctions

	#region CarDetailsPaneFunctions
	public void CarPicked(CarData car)
    {
        chosenCar = car;

        carDatas.LastChosen = car;

        GoRace();
    }

    /// <summary>
    /// Repeats the funds check. It then builds the current race from the chosen map and the chosen
    /// car's current parameters, starts loading it, fades the music and spends the cost if there is
    /// one. Finally it turns off input, so menu buttons ignore touches from then on.
    /// </summary>
    public void GoRace()
    {
        if (!chosenMap.costToPlay.HasNoPrices() && !PlayerData.CanSpendResources(chosenMap.costToPlay))
        {
            PopupManager.CreatePopup(PopupType.Confirm, null, null, "Race", "You don't have enough\nfunds to play this map");
        }
        else
        {
            RaceData.current = new RaceData(chosenMap, new RacePlayerData("Player", chosenCar.GetCurrentParams()));

            RaceLoader.LoadCurrentRace();
            musicController.FadeOut();

            if (!chosenMap.costToPlay.HasNoPrices())
            {
                PlayerData.TrySpendingResources(chosenMap.costToPlay);
            }
            inputEnabled = false;
        }
    }
    #endregion // CarDetailsPaneFunctions

    #region ResultsPanelFunctions
    /// <summary>
    /// If the chapter of the race's map can unlock any mode at the player's level, Back returns to
    /// the game mode pane beneath results. Otherwise the map pane is reloaded with chosenGameMode
    /// and takes the place of results, returning the player to map choice.
    /// </summary>
    public void LeftResults()
    {
        if (RaceData.current.map.parent.parent.CanUnlockAnyModes(PlayerData.Level))
        {
            instance.GoBack();
        }
        else
        {
            mapPane.Load(chosenGameMode);
            instance.GoBackTo(PaneType.ChooseMap);
        }
    }

    public void LevelupWindowHidden()
    {
        gameModePane.LevelupWindowHidden();
    }
    #endregion // ResultsPanelFunctions


    /// <summary>
    /// On each player data change, cars are unlocked for the player's level and the last chosen car
    /// is read again.
    /// </summary>
    void PlayerDataChanged()
    {
        carDatas.UnlockCarsByLevel(PlayerData.Level);
        ChooseLastCar();
    }

    void QuitAction()
    {
        Application.Quit();
    }

    /// <summary>
    /// Escape goes to the top pane's own handler and is dropped during pane transitions.
    /// </summary>
    public void EscapeButtonAction()
    {
        if (inputEnabled)
        {
            paneStack.Peek().EscapeButtonAction();
        }
    }

    /// <summary>
    /// On resume, refreshes the top pane unless a transition is in progress.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (!paused && inputEnabled)
        {
            RefreshCurrentPane();
        }
    }

    #region destroyer
    /// <summary>
    /// Undoes Start's registration and subscription, so neither keeps calling a destroyed menu.
    /// </summary>
    void OnDestroy()
    {
        EscapeButtonHandler.Deregister(this);
        shopPane.WillDestroy();
        PlayerData.ChangedEvent -= PlayerDataChanged;
    }
    #endregion // destroyer
}
