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

	public static MainController Instance;

	private void Awake()
	{
		Instance = this;
		if (!StaticData.loaded)
		{
			StaticData.Init();
		}
		this.windowsController.Init(gameController, this.PlaySoundTap, this.PlayEvolve, this.PlaySound, this.ShowTable,this.dataController.GetInfoAboutCountry);
		this.mapCointroller.ChangeCountryEvent += new CountryMapEvent(this.dataController.CountryChanged);
		this.mapCointroller.ChangeCountryEvent += new CountryMapEvent(this.gameController.ChangeNewCountryForInfect);
		this.gameController.RefreshAllEvent += new EmptyEvent(this.dataController.RefreshData);
		this.gameController.IWantPlaySound += new StringEvent(this.PlaySound);
		this.gameController.CoinsChangedEvent += new IntEvent(this.dataController.CoinsChangedEventHandler);
		this.gameController.WinEvent += new IntEvent(this.windowsController.WinHanlder);
		this.gameController.LoseEvent += new IntEvent(this.windowsController.LoseHanlder);
		this.interstitialController.ShowButtonWatchVideo = new Action (this.windowsController.ShowVideoWatchButton);
		this.windowsController.WindowWatchVideoClosed += new EmptyEvent(this.interstitialController.GameStartedHandler);
		this.gameController.GamePlayStartedEvent += new EmptyEvent(this.interstitialController.GameStartedHandler);
		this.translator.Init(Language);
		this.windowsController.MenuAcceptChoosenEvent += this.MenuAcceptChoosenEventHandler;

		CC_AnalogTV cC_AnalogTV = Camera.main.GetComponent<CC_AnalogTV>();
		CC_HueSaturationValue cC_HueSaturationValue = Camera.main.GetComponent<CC_HueSaturationValue>();
		CC_Grayscale cC_Grayscale = Camera.main.GetComponent<CC_Grayscale>();
		CC_Vibrance cC_Vibrance = Camera.main.GetComponent<CC_Vibrance>();

		cC_AnalogTV.enabled = false;
		cC_HueSaturationValue.enabled = false;
		cC_Vibrance.enabled = false;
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
		this.windowsController.GameOverEvent += new BoolBoolActionEvent(this.gameController.GameOverHandler);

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
		this.windowsController.GameOverEvent += new BoolBoolActionEvent(this.gameController.GameOverHandler);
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
