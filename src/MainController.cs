/*
 * Scene entry point that wires the game, map, data, window and ad controllers together through
 * their events and callbacks, then starts a game. Awake does the wiring and Start initializes the
 * map. A game begins either through StartMainController, or through FirstStepStartMainController
 * followed by SecondStepStartMainController, which together run the same steps. The menu and
 * application-quit handlers route restart, load and save requests to the game controller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MainController : MonoBehaviour 
{
	public GameController gameController;
	public MapController mapCointroller;
	public DataController dataController;
	public WindowsController windowsController;
	public InterstitialController interstitialController;

	public Languages Language = Languages.MULTI;
	public Translator translator;

	/// <summary>
	/// Set in Awake, so it is null until this object has awoken, and a second instance would
	/// replace it.
	/// </summary>
	public static MainController Instance;

	private void Awake()
	{
		Instance = this;
		// StaticData is initialized once per run; later scene loads reuse it.
		if (!StaticData.loaded)
		{
			StaticData.Init();
		}
		this.windowsController.Init(gameController, this.PlaySoundTap, this.PlayEvolve, this.PlaySound, this.ShowTable,this.dataController.GetInfoAboutCountry);
		this.mapCointroller.ChangeCountryEvent += this.dataController.CountryChanged;
		this.mapCointroller.ChangeCountryEvent += this.gameController.ChangeNewCountryForInfect;
		this.gameController.RefreshAllEvent += this.dataController.RefreshData;
		this.gameController.IWantPlaySound += this.PlaySound;
		this.gameController.CoinsChangedEvent += this.dataController.CoinsChangedEventHandler;
		this.gameController.WinEvent += this.windowsController.WinHanlder;
		this.gameController.LoseEvent += this.windowsController.LoseHanlder;
		// Assigned with =, replacing any earlier callback rather than adding one.
		this.interstitialController.ShowButtonWatchVideo = new Action (this.windowsController.ShowVideoWatchButton);
		// Closing the video window and starting play both restart the interstitial timer.
		this.windowsController.WindowWatchVideoClosed += this.interstitialController.GameStartedHandler;
		this.gameController.GamePlayStartedEvent += this.interstitialController.GameStartedHandler;
		this.translator.Init(Language);
		this.windowsController.MenuAcceptChoosenEvent += this.MenuAcceptChoosenEventHandler;

		// Turns off three camera effects at startup; the grayscale component is fetched but left
		// as it is.
		CC_AnalogTV analogCamera = Camera.main.GetComponent<CC_AnalogTV>();
		CC_HueSaturationValue darkCamera = Camera.main.GetComponent<CC_HueSaturationValue>();
		CC_Grayscale grayCamera = Camera.main.GetComponent<CC_Grayscale>();
		CC_Vibrance vibranceCamera = Camera.main.GetComponent<CC_Vibrance>();

		analogCamera.enabled = false;
		darkCamera.enabled = false;
		vibranceCamera.enabled = false;
	}

	private void Start()
	{
		this.mapCointroller.Init();
	}

	public void FirstStepStartMainController()
	{
		List<CountryMap> countries = this.mapCointroller.GetCountries();
		this.gameController.Init();
		this.gameController.SetCountryList(countries);
		this.gameController.SetAirportsList(this.mapCointroller.GetAirports());
		this.gameController.SetShipPortsList(this.mapCointroller.GetShipPorts());
	}

	public void SecondStepStartMainController()
	{
		// Loading happens after the lists are set and before StartFunctionaling, so the saved
		// state is applied to the prepared map; the mailbox is restored only in the non-virus
		// mode.
		if (StaticData.loadedGame)
		{
			this.gameController.LoadGame(SavesController.current.GetSaveGameString());
			StaticData.newGame = false;
			if (!StaticData.isVirusGame)
			{
				this.windowsController.MailBox.LoadMailBox(SavesController.current.GetMailBoxString());
			}
		}
		this.windowsController.ShowNeedInterface();
		this.gameController.StartFunctionaling();
		// Each call adds another GameOverEvent subscription, so starting twice makes
		// GameOverHandler run twice per game over.
		this.windowsController.GameOverEvent += this.gameController.GameOverHandler;

	}

	public void StartMainController()
	{
		List<CountryMap> countries = this.mapCointroller.GetCountries();
		this.gameController.Init();
		this.gameController.SetCountryList(countries);
		this.gameController.SetAirportsList(this.mapCointroller.GetAirports());
		this.gameController.SetShipPortsList(this.mapCointroller.GetShipPorts());

		if (StaticData.loadedGame)
		{
			this.gameController.LoadGame(SavesController.current.GetSaveGameString());
			StaticData.newGame = false;
			if (!StaticData.isVirusGame)
			{
				this.windowsController.MailBox.LoadMailBox(SavesController.current.GetMailBoxString());
			}
		}
		this.windowsController.ShowNeedInterface();
		this.gameController.StartFunctionaling();
		this.windowsController.GameOverEvent += this.gameController.GameOverHandler;
	}

	[ContextMenu("PlayAtivirus")]
	public void PlayAtivirus()
	{
		StaticData.isVirusGame = false;

	}

	[ContextMenu("PlayVirus")]
	public void PlayVirus()
	{
		StaticData.isVirusGame = true;
	}

	private void ShowTable()
	{
		this.dataController.ShowTable(this.mapCointroller.GetCountries());
	}

	public void PlaySoundTap()
	{
		this.PlaySound("tap");
	}

	public void PlayEvolve(bool value)
	{
		if (value)
		{
			this.PlaySound("EvolveVirus");
		}
		else
		{
			this.PlaySound("EvolveAntidot");
		}
	}

	public void PlaySound(string value)
	{
		if (Sounder.Instance != null)
		{
			Sounder.Instance.Play(value);
		}
	}

	/// <summary>
	/// Menu codes: 0 restarts and 1 loads, each then calling OnExit with "Game"; 2 saves and calls
	/// OnExit with "Menu"; any other value is ignored.
	/// </summary>
	private void MenuAcceptChoosenEventHandler(int value)
	{
		switch (value)
		{
		case 0:
			this.gameController.Restart();
			this.windowsController.OnExit("Game");
			break;
		case 1:
			this.gameController.Load();
			this.windowsController.OnExit("Game");
			break;
		case 2:
			this.gameController.SaveAndExit();
			this.windowsController.OnExit("Menu");
			break;
		default:
			break;
		}
	}

	private void OnApplicationQuit()
	{
		this.gameController.SaveAndExit();
	}
}
