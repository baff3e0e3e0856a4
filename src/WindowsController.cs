/*
 * Drives the game scene's windows for whichever side StaticData.isVirusGame selects, passing
 * purchases, speed changes and game-over to the GameController. Init must run before anything
 * else: it stores the sound, table and country-info callbacks and wires window and controller
 * events. ShowNeedInterface then chains the name window, the tutorial and the bonus dialog through
 * WinClosedEvent handlers, with startWindowsShowed and bonusWanted holding the bonus until both
 * the start windows and NewGameStarted are done. The paused and lastSpeed fields let the continue
 * and video windows restore the speed in force before a pause.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The game scene's interface: shows the virus or the antidote side, opens its windows and joins
/// them to the GameController that MainController hands over in Init.
/// </summary>
public class WindowsController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and again in Init; OnDestroy clears it only while it still points here, so
	/// another controller's registration is kept.
	/// </summary>
	public static WindowsController Instance;

	public GameController gameController;

	public MainPanelWindow VirusPanel;
	public MainPanelWindow AntidotPanel;
	public WorldWindow VirusWorld;
	public WorldWindow AntidotWorld;
	public DiseaseWindow VirusDisease;
	public DiseaseWindow AntidotDisease;
	public MailBoxWindow MailBox;
	public GameObject MailBoxButton;
	public MessageWindow Message;
	public MenuWindow Menu;
	public MenuDialogWindow BonusDialog;
	public VirusInputNameWindow VirusNameWindow;
	public TutorialWindow VirusTutorial;
	public TutorialWindow AntidotTutorial;
	public PauseWithContinueWindow ContinueWindow;
	public WatchVideoWindow WatchVideo;

	public event EmptyEvent WindowWatchVideoClosed;
	public event IntEvent MenuAcceptChoosenEvent;
	public event BoolBoolActionEvent GameOverEvent;

	/// <summary>
	/// The callbacks from Init are called without null checks, so no button or event may reach them
	/// before Init.
	/// </summary>
	private EmptyEvent playSoundTap;
	private BoolEvent playEvolve;
	private StringEvent playSound;
	private EmptyEvent showTable;
	private Func<string> getInfoAboutCountry;

	/// <summary>
	/// Filled by GameOverEvent listeners through AddGameOverHandler and run once, when the
	/// game-over message closes.
	/// </summary>
	private EmptyEvent gameOverHandlers;
	/// <summary>
	/// Makes GameOver act once; later win or lose calls return at once.
	/// </summary>
	private bool gameIsOver = false;
	private bool paused = false;
	/// <summary>
	/// Last nonzero speed, resumed when the continue window closes after a pause.
	/// </summary>
	private int lastSpeed = 1;
	private bool startWindowsShowed = false;
	private bool bonusWanted = false;
	private bool videoWindowOpened = false;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void Init(GameController gc, EmptyEvent playSoundTap, BoolEvent playEvolve, StringEvent playSound, EmptyEvent showTable, Func<string> getInfoAboutCountry)
	{
		Instance = this;
		this.gameController = gc;
		this.playSoundTap = playSoundTap;
		this.playEvolve = playEvolve;
		this.playSound = playSound;
		this.showTable = showTable;
		this.getInfoAboutCountry = getInfoAboutCountry;

		MailBox.Init(gc.GetRandomInfectedCountry, playSound);
		gc.GetSaveStringMailBox = MailBox.GetSaveStringMailBox;

		VirusWorld.IWantCountriesInfo += showTable;
		// Both sides may share one world window; a second subscription would run showTable twice
		// per request.
		if (AntidotWorld != VirusWorld)
			AntidotWorld.IWantCountriesInfo += showTable;

		VirusDisease.ModificationBuyedEvent += ModificationBuyed;
		AntidotDisease.ModificationBuyedEvent += ModificationBuyed;
		// VirusDisease gets two handlers: each purchase goes to the controller, and in antidote
		// games it also reaches the mail box.
		VirusDisease.ModificationBuyedEvent += VirusModificationBuyed;

		Menu.AcceptedEvent += MenuAccepted;
		ContinueWindow.WinStartCloseEvent += ContinueClosing;

		gc.NewGameStarted += NewGameStartedHandler;
		gc.RefreshAllEvent += RefreshWindows;
	}

	/// <summary>
	/// Shows the interface of the side being played, then the virus name window (new virus game; a
	/// new antidote game's virus takes an earlier virus's name),
	/// the tutorial (first game of the side) and the bonus dialog (at NewGameStarted), one after
	/// another.
	/// </summary>
	public void ShowNeedInterface()
	{
		bool isVirus = StaticData.isVirusGame;

		VirusPanel.gameObject.SetActive(isVirus);
		AntidotPanel.gameObject.SetActive(!isVirus);
		NowPanel().VisibleButtonWatchVideo(false);
		NowPanel().ChangeTimesImageSelect(1);

		VirusDisease.isVirus = true;
		AntidotDisease.isVirus = false;
		// The other side is set first, so when both sides share one world window its buttons end
		// on the current side.
		SetButtonsSide((isVirus ? AntidotWorld : VirusWorld).Buttons, !isVirus);
		SetButtonsSide(NowWorld().Buttons, isVirus);
		if (MailBoxButton != null)
			MailBoxButton.SetActive(!isVirus);

		// Every window starts hidden; only the start chain below opens any.
		VirusWorld.gameObject.SetActive(false);
		AntidotWorld.gameObject.SetActive(false);
		VirusDisease.gameObject.SetActive(false);
		AntidotDisease.gameObject.SetActive(false);
		MailBox.gameObject.SetActive(false);
		Message.gameObject.SetActive(false);
		Menu.gameObject.SetActive(false);
		BonusDialog.gameObject.SetActive(false);
		VirusNameWindow.gameObject.SetActive(false);
		VirusTutorial.gameObject.SetActive(false);
		AntidotTutorial.gameObject.SetActive(false);
		ContinueWindow.gameObject.SetActive(false);
		WatchVideo.gameObject.SetActive(false);

		if (isVirus && StaticData.newGame)
		{
			// A random name stands until the player's input is read on close.
			StaticData.NowVirus.NameVirus = SavesController.current.GetRandomNameVirus(false);
			// VirusNameClosed unsubscribes, so the chain runs once per show.
			VirusNameWindow.WinClosedEvent += VirusNameClosed;
			VirusNameWindow.ShowWindows();
		}
		else
		{
			if (StaticData.newGame)
				StaticData.NowVirus.NameVirus = SavesController.current.GetRandomNameVirus(true);
			ShowTutorial();
		}
	}

	private void VirusNameClosed()
	{
		VirusNameWindow.WinClosedEvent -= VirusNameClosed;
		string name = VirusNameWindow.GetTextInput().Trim();
		// Blank or whitespace-only input gets a fresh random name.
		if (name == string.Empty)
		{
			name = SavesController.current.GetRandomNameVirus(false);
		}
		StaticData.NowVirus.NameVirus = name;
		SavesController.current.UpdateVirusNames(name);
		ShowTutorial();
	}

	private void ShowTutorial()
	{
		bool isVirus = StaticData.isVirusGame;
		bool showed = isVirus ? SavesController.current.TutorialVirus_isShowed() : SavesController.current.TutorialAntidote_isShowed();
		if (showed)
		{
			StartWindowsShowed();
			return;
		}
		// The tutorial is marked as seen as it opens, before the player closes it.
		if (isVirus)
			SavesController.current.TutorialVirus_nowShowed();
		else
			SavesController.current.TutorialAntidote_nowShowed();

		TutorialWindow tutorial = isVirus ? VirusTutorial : AntidotTutorial;
		tutorial.WinClosedEvent += TutorialClosed;
		tutorial.ShowWindows();
	}

	private void TutorialClosed()
	{
		// Both are unsubscribed since only one was used and either may have fired.
		VirusTutorial.WinClosedEvent -= TutorialClosed;
		AntidotTutorial.WinClosedEvent -= TutorialClosed;
		StartWindowsShowed();
	}

	private void StartWindowsShowed()
	{
		// If NewGameStarted came first, bonusWanted is already true and the bonus opens now;
		// otherwise NewGameStartedHandler opens it later.
		startWindowsShowed = true;
		if (bonusWanted)
			ShowBonus();
	}

	private void NewGameStartedHandler()
	{
		bonusWanted = true;
		if (startWindowsShowed)
			ShowBonus();
	}

	private void ShowBonus()
	{
		// Cleared first, so a single request shows the dialog at most once.
		bonusWanted = false;
		// Today's bonus already taken and the country hint already seen: the dialog would do nothing.
		if (PlayerPrefsHelper.HasKey("DailyBonus") && PlayerPrefsHelper.GetInt("DailyBonus", 0) == (int)DateTime.Today.ToOADate() && PlayerPrefs.HasKey("StartGameTutorialFirst"))
			return;
		playSound("bonus");
		BonusDialog.ShowWindows();
	}

	private void ModificationBuyed(Modification mod)
	{
		gameController.ModificationBuyed(mod);
		playEvolve(mod.isVirus);
	}

	private void VirusModificationBuyed(Modification mod)
	{
		if (!StaticData.isVirusGame)
			MailBox.VirusBoughtSymptomHandler(mod);
	}

	private void MenuAccepted(int value)
	{
		if (MenuAcceptChoosenEvent != null)
			MenuAcceptChoosenEvent(value);
	}

	private void RefreshWindows()
	{
		WorldWindow world = NowWorld();
		// Only an open world window is refreshed; the table is rebuilt only while its second tab
		// is shown.
		if (world.isActive)
		{
			world.RefreshInfo();
			if (world.Tabs.Count > 1 && world.Tabs[1].activeSelf)
				showTable();
		}
	}

	#region Buttons of the scene

	public void ShowDiseaseWindow()
	{
		playSoundTap();
		(StaticData.isVirusGame ? VirusDisease : AntidotDisease).ShowWindows();
	}

	public void ShowWorldWindow()
	{
		playSoundTap();
		WorldWindow world = NowWorld();
		world.ShowWindows();
		world.OpenOverall();
		world.RefreshInfo();
	}

	public void ShowMenuWindow()
	{
		playSoundTap();
		Menu.ShowWindows();
	}

	public void ShowMailBox()
	{
		playSoundTap();
		MailBox.ShowWindows();
	}

	public void ShowInfoAboutCountry()
	{
		string text = getInfoAboutCountry();
		// No text means nothing opens and no tap sound plays.
		if (string.IsNullOrEmpty(text))
			return;
		playSoundTap();
		Message.ShowWindows(text, Kostil.MessageType.MessageTypeInfo);
	}

	public void ShowWatchVideoWindow()
	{
		playSoundTap();
		NowPanel().VisibleButtonWatchVideo(false);
		// SetSpeed instead of ChangeSpeed pauses without opening the continue window over the
		// video window; paused stays true for WatchVideoClosed.
		SetSpeed(0);
		WatchVideo.MessagePanel.SetActive(true);
		// Removing before adding keeps a single subscription when the window is opened again.
		WatchVideo.WinClosedEvent -= WatchVideoClosed;
		WatchVideo.WinClosedEvent += WatchVideoClosed;
		WatchVideo.ShowWindow(Translator.Trans("WatchVideo"));
		// Update watches the message panel while this is set.
		videoWindowOpened = true;
	}

	#endregion

	public void ShowVideoWatchButton()
	{
		NowPanel().VisibleButtonWatchVideo(true);
	}

	private void Update()
	{
		// Accept and Cancel of the video window hide its panel: the window is done then.
		if (videoWindowOpened && !WatchVideo.MessagePanel.activeSelf)
		{
			videoWindowOpened = false;
			WatchVideo.CloseWindows();
		}
	}

	private void WatchVideoClosed()
	{
		WatchVideo.WinClosedEvent -= WatchVideoClosed;
		videoWindowOpened = false;
		// Still paused (no video was shown): the continue window resumes the game.
		if (paused && !ContinueWindow.isActive)
			ContinueWindow.ShowWindows();
		// Listeners hear of the close after the pause is handled.
		if (WindowWatchVideoClosed != null)
			WindowWatchVideoClosed();
	}

	public void WinHanlder(int value)
	{
		GameOver(true, value);
	}

	public void LoseHanlder(int value)
	{
		GameOver(false, value);
	}

	private void GameOver(bool isWin, int value)
	{
		if (gameIsOver)
			return;
		gameIsOver = true;

		// A virus win with value 2 builds the key WinVirus2, translated for the message.
		string key = (isWin ? "Win" : "Lose") + (StaticData.isVirusGame ? "Virus" : "Antidot") + value;
		Message.WinClosedEvent += GameOverMessageClosed;
		Message.ShowWindows(Translator.Trans(key), isWin ? Kostil.MessageType.MessageTypeWin : Kostil.MessageType.MessageTypeLose);
		playSound(isWin ? "Win" : "Lose");

		// Listeners get the side, the result and AddGameOverHandler, to queue work for when the
		// message closes.
		if (GameOverEvent != null)
			GameOverEvent(StaticData.isVirusGame, isWin, AddGameOverHandler);
	}

	private void AddGameOverHandler(EmptyEvent handler)
	{
		gameOverHandlers += handler;
	}

	private void GameOverMessageClosed()
	{
		Message.WinClosedEvent -= GameOverMessageClosed;
		if (gameOverHandlers != null)
			gameOverHandlers();
		// Cleared after running, so queued handlers run once.
		gameOverHandlers = null;
	}

	/// <summary>
	/// 0 pauses the game and shows the continue window, which resumes the last speed when it
	/// closes; 1, 3 and 5 run the game at that speed.
	/// </summary>
	public void ChangeSpeed(int value)
	{
		// SetSpeed runs first, so with a nonzero speed paused is already false when closing the
		// window reaches ContinueClosing, which then does nothing.
		SetSpeed(value);
		if (value == 0)
		{
			if (!ContinueWindow.isActive)
				ContinueWindow.ShowWindows();
		}
		else if (ContinueWindow.isActive)
		{
			ContinueWindow.CloseWindows();
		}
	}

	private void SetSpeed(int value)
	{
		paused = value == 0;
		// Zero never overwrites lastSpeed, so a pause at speed 3 resumes at 3.
		if (value != 0)
			lastSpeed = value;
		gameController.ChangeSpeed(value);
		NowPanel().ChangeTimesImageSelect(value);
	}

	private void ContinueClosing()
	{
		// A close caused by a nonzero ChangeSpeed finds paused false and keeps that speed.
		if (paused)
			SetSpeed(lastSpeed);
	}

	public void OnExit(string scene)
	{
		// Time.timeScale is global, so it is reset to 1 before the next scene loads.
		Time.timeScale = 1f;
		StaticData.nowTimeScale = 1f;
		CustomLevelLoader.LoadLevel(scene.ToLower());
	}

	private MainPanelWindow NowPanel()
	{
		return StaticData.isVirusGame ? VirusPanel : AntidotPanel;
	}

	private WorldWindow NowWorld()
	{
		return StaticData.isVirusGame ? VirusWorld : AntidotWorld;
	}

	/// <summary>
	/// Marks each disease button with the side it belongs to.
	/// </summary>
	private void SetButtonsSide(List<DiseaseButton> buttons, bool isVirus)
	{
		foreach (DiseaseButton button in buttons)
		{
			button.isVirus = isVirus;
		}
	}
}
