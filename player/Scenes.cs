// The scenes the editor would have saved, built in code and registered in build order: 0 "start"
// (what lives across scenes), 1 "menu", 2 "game"; and the prefabs Resources.Load finds. Each
// builder is a straight list: objects with their components, the inspector fields the game reads,
// and every Button wired to the game method it is for. No game decisions are made here.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
	// BannerController.Show, the inspector switch of the promo banner: off unless a test
	// sets it or the environment has PROMO_BANNER=1.
	public static bool PromoBanner = Environment.GetEnvironmentVariable("PROMO_BANNER") == "1";

	public static void Register()
	{
		Engine.RegisterPrefab("Prefab/MusicTrack", MusicTrack);
		Engine.RegisterPrefab("Prefab/popup", Popup);
		Engine.RegisterPrefab("Prefab/airplane", Airplane);
		Engine.RegisterPrefab("Prefab/ship", Ship);
		Engine.RegisterPrefab("Prefab/ItemMailBox", ItemMailBox);
		Engine.RegisterPrefab("Prefab/PointInfected", () => Point("PointInfected"));
		Engine.RegisterPrefab("Prefab/PointInfected2", () => Point("PointInfected2"));
		Engine.RegisterScene("start", StartScene);
		Engine.RegisterScene("menu", MenuScene);
		Engine.RegisterScene("game", GameScene);
	}

	#region Prefabs

	static GameObject MusicTrack()
	{
		return Obj("MusicTrack", null, typeof(AudioSource), typeof(CustomMusicSource));
	}

	static GameObject Popup()
	{
		GameObject go = Ui("popup", null, typeof(Image), typeof(Popup));
		go.GetComponent<Popup>().part = Add<ParticleSystem>("part", go.transform);
		return go;
	}

	static GameObject Airplane()
	{
		GameObject go = Obj("airplane", null, typeof(SpriteRenderer), typeof(airplane));
		go.GetComponent<airplane>().particles = Arr(Add<ParticleSystem>("Trail", go.transform));
		return go;
	}

	static GameObject Ship()
	{
		GameObject go = Obj("ship", null, typeof(SpriteRenderer), typeof(ship));
		go.GetComponent<ship>().particles = Arr(Add<ParticleSystem>("Wake", go.transform));
		return go;
	}

	static GameObject ItemMailBox()
	{
		GameObject go = Ui("ItemMailBox", null, typeof(CanvasGroup), typeof(MailBoxItem));
		MailBoxItem item = go.GetComponent<MailBoxItem>();
		item.From = TransTxt("From", go.transform);
		item.Date = Txt("Date", go.transform);
		item.Message = TransTxt("Message", go.transform);
		item.NonReaded = Img("Unread", go.transform);
		return go;
	}

	static GameObject Point(string name)
	{
		GameObject go = Ui(name, null, typeof(Image), typeof(PointInfected));
		go.GetComponent<Image>().raycastTarget = false;
		Place(go, 0, 0, 0.06f, 0.06f);
		return go;
	}

	#endregion

	#region Scene 0: start

	static void StartScene()
	{
		GameObject saves = Obj("SavesController", null, typeof(SavesController));
		Obj("Store", null, typeof(DDDStoreManager));
		// Children of the kept saves object: the sounds pool stays with it, the music player detaches itself.
		Sounder sounder = Add<Sounder>("Sounder", saves.transform);
		for (int i = 1; i <= sounder.SourcesCount; i++)
			Add<AudioSource>("Source" + i, sounder.transform).playOnAwake = false;
		MusicPlayer music = Add<MusicPlayer>("MusicPlayer", saves.transform);
		music.TrackPrefab = Resources.Load<GameObject>("Prefab/MusicTrack");
		// The track waits on the app's pause while the game menu pauses.
		music.OnPauseWait = true;

		GameObject offer = Ui("SpecialOfferWindow", null, typeof(Canvas));
		GameObject panel = Panel("SpecialOfferPanel", offer.transform, false);
		SpecialOfferWindow window = Add<SpecialOfferWindow>(offer);
		Set(window, "panel", panel);
		Txt("OfferText", panel.transform, "Special offer: every mode");
		Btn("OfferBuy", panel.transform, "Buy", window.OnBuyButtonClick);
		Btn("OfferClose", panel.transform, "Close", window.OnCloseButtonClick);

		Obj("OSXHandler", null, typeof(OSXHandler));
		SceneManager.LoadScene("menu");
	}

	#endregion

	#region Scene 1: menu

	static void MenuScene()
	{
		Camera("Main Camera");
		MenuController menu = Add<MenuController>("MenuController", null);
		menu.translator = Add<Translator>(menu.gameObject);
		Obj("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));

		GameObject canvas = Ui("MenuCanvas", null, typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
		Transform ui = canvas.transform;
		Add<MissingImageColor>(Img("Background", ui).gameObject);
		CanvasTweenAlfa fade = Add<CanvasTweenAlfa>(Ui("Title", ui));
		fade.From = 0f;
		fade.To = 1f;
		Add<LocalizeUIText>(Txt("TitleText", fade.transform, "Title").gameObject);
		CanvasTweenPosition slide = Add<CanvasTweenPosition>(fade.gameObject);
		slide.RePosition = CanvasTweenPosition.PositionStyle.anchor;
		slide.From = new Vector3(0f, 400f, 0f);
		slide.To = new Vector3(0f, 300f, 0f);
		Ui("BannerScript", ui, typeof(BannerScript));

		NewMainMenuController panels = Add<NewMainMenuController>("NewMainMenuController", null);
		MenuWindowsController windows = Add<MenuWindowsController>("MenuWindowsController", null);
		menu.menuWindowsController = windows;
		ShopController shop = Add<ShopController>("ShopController", null);

		// Main panel (also the menu's main window).
		GameObject main = Ui("MainPanel", ui, typeof(CanvasGroup), typeof(MenuMainWindow));
		MenuMainWindow mainWindow = main.GetComponent<MenuMainWindow>();
		mainWindow.PlayButton = Btn("Play", main.transform, "Play", panels.OpenGameParameters).image;
		Btn("Shop", main.transform, "Shop", panels.OpenShop, shop.checkItems);
		Btn("Settings", main.transform, "Settings", windows.ShowMenuSettingWindow);
		Btn("Exit", main.transform, "Exit", mainWindow.OnBackClick);

		GameObject shopPanel = ShopUi(shop, ui);
		Btn("ShopClose", shopPanel.transform, "Close", panels.CloseShop);

		// Settings window.
		GameObject settings = Panel("SettingsPanel", ui, false, typeof(CanvasGroup), typeof(MenuSettingWindow));
		MenuSettingWindow settingWindow = settings.GetComponent<MenuSettingWindow>();
		settingWindow.Music = Btn("Music", settings.transform, "Music", settingWindow.FastMusicChange);
		settingWindow.Sound = Btn("Sound", settings.transform, "Sound", settingWindow.FastSoundChange);
		settingWindow.MusicSlider = AddUi<Slider>("MusicSlider", settings.transform);
		settingWindow.MusicSlider.onValueChanged.AddListener(settingWindow.setMusicValue);
		settingWindow.SoundSlider = AddUi<Slider>("SoundSlider", settings.transform);
		settingWindow.SoundSlider.onValueChanged.AddListener(settingWindow.setSoundValue);
		Btn("SettingsClose", settings.transform, "Back", settingWindow.CloseWindows);

		// Mode panel: picture, name, description, lock; the six modes; Next.
		GameObject modes = Panel("GameModePanel", ui, false);
		Sprite[] pictures = new Sprite[6];
		for (int i = 0; i < 6; i++)
			pictures[i] = Blank("Mode" + i);
		Image picture = Img("ModeImage", modes.transform, pictures[0]);
		Add<AspectRatioFitter>(picture.gameObject);
		Add<AspectRatioHelper>(picture.gameObject);
		Text modeName = Txt("ModeName", modes.transform);
		Text modeDesc = Txt("ModeDesc", modes.transform);
		Image locked = Img("ModeLocked", modes.transform);
		CheckItem check = Add<CheckItem>(picture.gameObject);
		check.Sprites = pictures;
		check.curImage = picture;
		check.LockImage = locked;
		Add<Button>(picture.gameObject).onClick.AddListener(check.CheckVirus);
		GameObject[] modeObjects = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			int mode = i;
			Button b = Btn("Mode" + i, modes.transform, null, () => panels.SetModeNumber(mode));
			modeObjects[i] = b.gameObject;
			Txt("Mode" + i + "Text", b.transform);
			TranslateModes names = Add<TranslateModes>(b.gameObject);
			names.Key = "Mode" + i + "Name";
			names.DescKey = "Mode" + i + "Desc";
			names.NameValue = "Mode " + i;
			if (i >= 2)
			{
				CheckModeLocked lockCheck = Add<CheckModeLocked>(b.gameObject);
				lockCheck.ItemNumber = i < 4 ? 0 : 1;
				lockCheck.ImageLocked = Img("Mode" + i + "Lock", b.transform).gameObject;
			}
		}
		Btn("Next", modes.transform, "Next", panels.SetLevelModeOpen);
		Btn("ModeBack", modes.transform, "Back", panels.SetGameModeClose);

		// Difficulty panel.
		GameObject level = Panel("LevelPanel", ui, false);
		for (int i = 0; i < 3; i++)
		{
			int value = i;
			Btn("Difficulty" + i, level.transform, "Difficulty" + i, () => panels.ChangeDifficult(value));
		}
		Btn("LevelBack", level.transform, "Back", panels.SetLevelModeClose);

		// New or load (with a saved game): a window of MenuWindowsController, whose load goes through
		// MenuController.StartHiding.
		GameObject newLoad = Panel("NewLoadPanel", ui, false, typeof(CanvasGroup), typeof(MenuNewLoadWindow));
		MenuNewLoadWindow newLoadWindow = newLoad.GetComponent<MenuNewLoadWindow>();
		newLoadWindow.VirusImg = Img("VirusImg", newLoad.transform);
		newLoadWindow.AntidoteImg = Img("AntidoteImg", newLoad.transform);
		newLoadWindow.VirusImg2 = Img("VirusImg2", newLoad.transform);
		newLoadWindow.AntidoteImg2 = Img("AntidoteImg2", newLoad.transform);
		Btn("New", newLoad.transform, "New game", windows.StartPlayVirus);
		Btn("Load", newLoad.transform, "Load game", windows.StartPlayLoad);
		Btn("NewLoadBack", newLoad.transform, "Back", panels.OpenMainPanel);

		// Exit window: the "please rate" panel the first time, then the quit panel.
		GameObject exit = Panel("ExitWindow", ui, false, typeof(CanvasGroup), typeof(MenuExitWindow));
		MenuExitWindow exitWindow = exit.GetComponent<MenuExitWindow>();
		exitWindow.PleasePanel = Ui("PleasePanel", exit.transform);
		Txt("PleaseText", exitWindow.PleasePanel.transform, "Please rate the game");
		Btn("Vote", exitWindow.PleasePanel.transform, "Rate", () => exitWindow.CloseWindowWithQuitApplication(true));
		Btn("PleaseQuit", exitWindow.PleasePanel.transform, "Quit", () => exitWindow.CloseWindowWithQuitApplication(false));
		Btn("PleaseCancel", exitWindow.PleasePanel.transform, "Cancel", exitWindow.CloseWindows);
		exitWindow.QuitPanel = Ui("QuitPanel", exit.transform);
		Txt("QuitQuestion", exitWindow.QuitPanel.transform, "Quit the game?");
		Btn("Quit", exitWindow.QuitPanel.transform, "Quit", () => exitWindow.CloseWindowWithQuitApplication(false));
		Btn("QuitCancel", exitWindow.QuitPanel.transform, "Cancel", exitWindow.CloseWindows);

		panels.MainPanel = windows.MainPanel = shop.MainPanel = main;
		panels.ShopPanel = windows.ShopPanel = shopPanel;
		panels.SettingsPanel = windows.SettingsPanel = settings;
		panels.SetGameModePanel = windows.SetGameModePanel = modes;
		panels.SetLevelModePanel = windows.SetLevelModePanel = level;
		panels.NewGameLoadPanel = windows.NewGameLoadPanel = newLoad;
		panels.PandemiaImage = windows.PandemiaImage = picture;
		panels.PandemiaNameText = windows.PandemiaNameText = modeName;
		panels.PandemiaDescText = windows.PandemiaDescText = modeDesc;
		panels.LockedPandemia = windows.LockedPandemia = locked.gameObject;
		panels.PandemiaObjects = windows.PandemiaObjects = modeObjects;
		panels.PandemiaSprites = windows.PandemiaSprites = pictures;
		windows.menuMainWindows = mainWindow;
		windows.menuSettingWindow = settingWindow;
		windows.menuNewLoadWindow = newLoadWindow;
		windows.menuExitWindow = exitWindow;
		shop.LockImage = locked.gameObject;
		// Every menu button also plays the tap sound.
		foreach (Button button in canvas.GetComponentsInChildren<Button>(true))
			button.onClick.AddListener(menu.PlaySoundTap);

		// Promo banner (off unless Show is set): countdown, then the menu.
		BannerController banner = Add<BannerController>("BannerController", null);
		banner.localInterface = canvas;
		banner.bannerPanel = Obj("BannerPanel", banner.transform);
		banner.bannerPanel.SetActive(false);
		GameObject bannerBuy = NBtn("BannerBuy", banner.bannerPanel.transform, "Buy", banner.BuyINAPPItemsCombo2);
		banner.button = Add<UITexture>(bannerBuy);
		banner.text1 = Add<UILabel>("BannerCountdown", banner.bannerPanel.transform);
		banner.spinner = Obj("BannerSpinner", banner.bannerPanel.transform, typeof(UISprite));
		// The no-network popup closes on a tap (closeNetFail, the popup's exit).
		banner.noNet = NBtn("BannerNoNet", banner.bannerPanel.transform, "No network", banner.closeNetFail);
		Add<TweenScale>(banner.noNet);
		banner.blackScreen = Obj("BannerBlack", banner.bannerPanel.transform, typeof(UISprite), typeof(TweenAlpha));
		banner.spinner.SetActive(false);
		banner.noNet.SetActive(false);
		banner.blackScreen.SetActive(false);
		banner.Show = PromoBanner;
		banner.INAPP_ID = "modes_bundle";
		banner.waitingTimeInSecond = 1f;

		// NMenu and its NGUI template, hidden beside the game's own menus (CustomUI).
		NMenu nmenu = Add<NMenu>("NMenu", null);
		nmenu.CustomUI = true;
		// Escape would quit at once from the template; the game's own exit window asks first.
		nmenu.UseKeyboardEvents = false;
		nmenu.ShowExitButton = true;
		Template template = NguiTemplate(nmenu.gameObject);
		nmenu.TemplateRoot = template.Root;
		nmenu.TemplateWidget = template.Widget;
		nmenu.UserWidget = template.User;
		nmenu.BannerSetter = template.Banner;
		Transform t = template.Widget.transform;
		Add<LocalizedUILabel>("NTitle", t).text = "Title";
		nmenu.playButton = NBtn("NPlay", t, "Play", nmenu.OnPlayButton_Click);
		nmenu.settingsButton = NBtn("NSettings", t, "Settings", nmenu.OnSettingsButton_Click);
		nmenu.exitButton = NBtn("NExit", t, "Exit", nmenu.OnExitButton_Click);
		nmenu.backButton = NBtn("NBack", t, "Back", nmenu.OnBackButton_Click);
		GameObject nloading = Ui("NLoadingLabel", t, typeof(Text), typeof(NULoadingLabel));
		nloading.GetComponent<Text>().text = "Loading";
		nmenu.LoadingLabel = nloading;
		nmenu.LoadingIndicator = Obj("NLoadingIndicator", t, typeof(UISprite));
		Add<LoadingIndicator>(nmenu.LoadingIndicator).speed = 180f;
		GameObject nsettings = Obj("NSettingsPanel", t, typeof(UIWidget));
		nmenu.SettingsPanel = nsettings;
		UIButtonActivate hide = Add<UIButtonActivate>(nmenu.backButton);
		hide.target = nsettings;
		hide.state = false;
		Transform s = nsettings.transform;
		nmenu.soundEnabledButton = NBtn("NSoundOn", s, "Sound on", nmenu.OnSoundEnabledButton_Click);
		nmenu.soundDisabledButton = NBtn("NSoundOff", s, "Sound off", nmenu.OnSoundDisabledButton_Click);
		nmenu.musicEnabledButton = NBtn("NMusicOn", s, "Music on", nmenu.OnMusicEnabledButton_Click);
		nmenu.musicDisabledButton = NBtn("NMusicOff", s, "Music off", nmenu.OnMusicDisabledButton_Click);

		// The game's settings window also holds GameSettingPanel and the language list. The panel's
		// music slider is also the music volume bar (so both keep one value), placed first so that
		// the bar is set up before the panel fills the slider.
		UISlider music = Add<UISlider>("GSMusicSlider", settings.transform);
		music.foregroundWidget = Add<UIWidget>("GSMusicFill", music.transform);
		EventDelegate.Add(music.onChange, Add<MusicVolumeBar>(music.gameObject).OnValueChange);
		GameSettingPanel gameSettings = Add<GameSettingPanel>("GameSettingPanel", settings.transform);
		Transform g = gameSettings.transform;
		gameSettings.SoundEnable = NBtn("GSSoundOn", g, "Sound on", gameSettings.SoundButtonClick);
		gameSettings.SoundDisable = NBtn("GSSoundOff", g, "Sound off", gameSettings.SoundButtonClick);
		gameSettings.MusicEnable = NBtn("GSMusicOn", g, "Music on", gameSettings.MusicButtonClick);
		gameSettings.MusicDisable = NBtn("GSMusicOff", g, "Music off", gameSettings.MusicButtonClick);
		gameSettings.Music = music;
		EventDelegate.Add(music.onChange, gameSettings.SetMusicVolume);
		gameSettings.Sound = Add<UISlider>("GSSoundSlider", g);
		EventDelegate.Add(gameSettings.Sound.onChange, gameSettings.SetSoundVolume);

		Add<LanguageSelection>("Language", settings.transform);

		Obj("DebugConsole", null, typeof(CreateUIPanel));
		Obj("MenuMusicSource", null, typeof(AudioSource), typeof(MMusic));
	}

	#endregion

	#region Scene 2: game

	// Modification ids per tab: 0-19 on the virus side; the antidote counters the same ids, with its
	// funding (20) beside the resistances.
	static readonly string[] VirusTabs = { "Transmission", "Symptoms", "Abilities" };
	static readonly string[] AntidoteTabs = { "Research", "Treatment", "Prevention" };
	static readonly int[][] VirusIds = { new[] { 0, 1, 2, 3, 12 }, new[] { 4, 5, 7, 8, 9, 10, 11 }, new[] { 6, 13, 14, 15, 16, 17, 18, 19 } };
	static readonly int[][] AntidoteIds = { VirusIds[0], VirusIds[1], new[] { 6, 13, 14, 15, 16, 17, 18, 19, 20 } };

	static void GameScene()
	{
		Camera("Main Camera", typeof(CC_HueSaturationValue), typeof(CC_Grayscale), typeof(CC_Vibrance), typeof(CameraMoveScale));
		Obj("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
		MainController main = Add<MainController>("MainController", null);
		main.translator = Add<Translator>(main.gameObject);
		GameController game = Add<GameController>("GameController", null);
		DataController data = Add<DataController>("DataController", null);
		WindowsController wins = Add<WindowsController>("WindowsController", null);
		InterstitialController inter = Add<InterstitialController>("InterstitialController", null);
		inter.timeWhenShowButton = 3f;
		AirportsController airports = Add<AirportsController>("AirportsController", null);
		airports.StartCount = 10;
		airports.TimeToNextSpawn = 3f;
		ShipPortsController ships = Add<ShipPortsController>("ShipPortsController", null);
		ships.StartCount = 6;
		ships.TimeToNextSpawn = 4f;
		PopupController popups = Add<PopupController>("PopupController", null);
		popups.startcount = 10;
		NewsController news = Add<NewsController>("NewsController", null);
		AIController ai = Add<AIController>("AIController", null);
		ShopController shop = Add<ShopController>("ShopController", null);
		Sounder sounder = Add<Sounder>("GameSounder", null);
		main.gameController = game;
		main.dataController = data;
		main.windowsController = wins;
		main.interstitialController = inter;
		wins.gameController = game;
		game.airportsController = airports;
		game.shipPortsController = ships;
		game.popupController = popups;
		game.newsController = news;
		game.aiController = ai;
		game.shopController = shop.gameObject;
		news.gameController = game;

		// The map: ocean, a country per data row, the containers.
		MapController map = AddUi<MapController>("Map", null);
		main.mapCointroller = map;
		map.ocean = Add<OceanScript>(Place(Ui("Ocean", map.transform, typeof(Image)), 0f, 0f, 18f, 10f).gameObject);
		// The map's raycast targets (ocean and countries) carry the tag CameraMoveScale drags by.
		map.ocean.tag = "Map";
		Countries(map);
		map.ForPointsContainer = Ui("ForPoints", map.transform).transform;
		map.ForSelectingContainer = Ui("ForSelecting", map.transform).transform;
		map.ForAirportContainer = Ui("ForAirports", map.transform).transform;
		map.ForShipPortContainer = Ui("ForShipPorts", map.transform).transform;
		airports.ForAirPlanesContainer = Ui("ForAirplanes", map.transform).transform;
		ships.ForShipsContainer = Ui("ForShips", map.transform).transform;
		popups.ForPopupContainer = Ui("ForPopups", map.transform).transform;
		map.PointPrefs = Arr(Resources.Load<GameObject>("Prefab/PointInfected"), Resources.Load<GameObject>("Prefab/PointInfected2"));
		popups.autoclicker = Add<AutoClicker>("AutoClicker", map.transform);
		popups.autoclicker.particles = Arr(Add<ParticleSystem>("AutoClickerParticles", popups.autoclicker.transform));

		GameObject canvas = Ui("GameCanvas", null, typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
		Transform ui = canvas.transform;
		GameObject mainUI = Ui("MainUI", ui);
		map.MainUI = game.MainUI = mainUI;
		Transform m = mainUI.transform;

		// The two side panels (one shows): same names in both.
		wins.VirusPanel = data.VirusPanel = SidePanel("VirusPanel", m, wins, game, true);
		wins.AntidotPanel = data.AntidotPanel = SidePanel("AntidotePanel", m, wins, game, false);
		game.DiseaseButton = wins.VirusPanel.transform.Find("Disease").GetComponent<Button>();
		game.WorldButton = wins.VirusPanel.transform.Find("World").GetComponent<Button>();
		wins.MailBoxButton = wins.AntidotPanel.transform.Find("MailBox").gameObject;
		// The news bar runs beside the main interface: news may start while that is still hidden.
		NewsText newsText = Add<NewsText>(Txt("News", Ui("NewsBar", ui).transform).gameObject);
		news.newsTexts.Add(newsText);

		// Windows (beside the main interface: they show over it).
		WorldWindow world = World(ui, data);
		wins.VirusWorld = wins.AntidotWorld = world;
		wins.VirusDisease = ai.VirusDisease = Disease("Virus", ui, true, VirusTabs, VirusIds);
		wins.AntidotDisease = ai.AntidoteDisease = Disease("Antidote", ui, false, AntidoteTabs, AntidoteIds);

		MailBoxWindow mail = Window<MailBoxWindow>("MailBoxWindow", ui);
		mail.Container = Ui("MailContainer", mail.transform).transform;
		GameObject item = Resources.Load<GameObject>("Prefab/ItemMailBox");
		for (int i = 0; i < 21; i++)
		{
			GameObject copy = UnityEngine.Object.Instantiate(item);
			copy.name = "Mail" + i;
			copy.transform.SetParent(mail.Container, false);
			mail.NotBadResizeList.Add(copy.GetComponent<MailBoxItem>());
		}
		mail.CountText = wins.AntidotPanel.transform.Find("MailBox/MailCount").GetComponent<CountMessageText>();
		Btn("MailClose", mail.transform, "Close", mail.CloseWindows);
		wins.MailBox = mail;

		MessageWindow message = Window<MessageWindow>("MessageWindow", ui);
		message.Icon = Img("MessageIcon", message.transform);
		message.MesText = Txt("MessageText", message.transform);
		message.close = Btn("MessageClose", message.transform, "OK", message.CloseWindows);
		wins.Message = message;

		MenuWindow menu = Window<MenuWindow>("MenuWindow", ui);
		GameObject menuButtons = Ui("MenuButtons", menu.transform, typeof(CanvasGroup));
		menu.groupbuttons = menuButtons.GetComponent<CanvasGroup>();
		Transform mb = menuButtons.transform;
		Btn("Restart", mb, "Restart", menu.OnRestartClick);
		menu.LoadButton = Btn("LoadGame", mb, "Load", menu.OnLoadClick);
		Btn("SaveExit", mb, "Save and exit", menu.OnSaveAndExitClick);
		menu.MusicBtn = Btn("MenuMusic", mb, "Music", menu.FastChangeMusic);
		menu.SoundBtn = Btn("MenuSound", mb, "Sound", menu.FastChangeSound);
		Btn("MenuClose", mb, "Continue", menu.CloseWindows);
		menu.dialog = Dialog<MenuDialogWindow>("MenuDialog", menu.transform, "");
		menu.dialog.gameObject.SetActive(false);
		Btn("DialogYes", menu.dialog.transform, "Yes", menu.dialog.OnAcceptClick);
		Btn("DialogNo", menu.dialog.transform, "No", menu.dialog.OnCancelClick);
		wins.Menu = menu;

		MenuDialogWindow bonus = Dialog<MenuDialogWindow>("BonusDialog", ui, "DailyBonus");
		bonus.soundBonus = sounder;
		Btn("BonusTake", bonus.transform, "Take", bonus.ToBonus);
		Btn("BonusClose", bonus.transform, "Close", bonus.OnCancelClick);
		wins.BonusDialog = bonus;
		DailyBonus daily = Add<DailyBonus>(Ui("DailyBonus", ui));
		daily.ContainerDaily = Panel("DailyContainer", daily.transform, false);
		Txt("DailyText", daily.ContainerDaily.transform, "+20 DNA");
		Btn("DailyTake", daily.ContainerDaily.transform, "Take", bonus.OnCanceBonus, daily.CloseDaily);

		VirusInputNameWindow virusName = Dialog<VirusInputNameWindow>("VirusNameWindow", ui, "VirusName");
		AddUi<InputField>("VirusNameInput", virusName.transform).textComponent = Txt("VirusNameInputText", virusName.transform);
		Btn("VirusNameOK", virusName.transform, "OK", virusName.OnAcceptClick);
		wins.VirusNameWindow = virusName;

		wins.VirusTutorial = wins.AntidotTutorial = Tutorial(ui);

		PauseWithContinueWindow pause = Window<PauseWithContinueWindow>("ContinueWindow", ui);
		Button resume = Btn("Continue", pause.transform, "Continue", pause.OnUpButton);
		pause.button = Add<DiseaseButton>(resume.gameObject);
		wins.ContinueWindow = pause;

		WatchVideoWindow video = Dialog<WatchVideoWindow>("WatchVideoWindow", ui, "WatchVideo");
		video.MessagePanel = Ui("WatchVideoPanel", video.transform);
		Btn("VideoAccept", video.MessagePanel.transform, "Watch", video.Accept);
		Btn("VideoCancel", video.MessagePanel.transform, "Cancel", video.Cancel);
		wins.WatchVideo = video;

		TutorChooseCountry hint = Add<TutorChooseCountry>(Ui("TutorChooseCountry", m));
		hint.soundTap = sounder;
		hint.ContainerTutor = Panel("ChooseCountryHint", hint.transform, false);
		Txt("ChooseCountryText", hint.ContainerTutor.transform, "Choose a country");

		ShopUi(shop, ui);
		shop.MainPanel = mainUI;

		// The loading screen.
		GameObject loading = Ui("LoadingScreen", ui, typeof(Image));
		map.LoadingImage = game.LoadingImage = loading;
		Transform l = loading.transform;
		GameObject title = Txt("LoadingTitle", l, "PleaseWaitLoading").gameObject;
		Add<TransScriptNew>(title);
		Add<NULoadingLabel>(title);
		map.LoadingHeader = Txt("LoadingHeader", l);
		map.LoadingText = game.LoadingText = Txt("LoadingText", l);
		map.LoadingText2 = Txt("LoadingText2", l);
		map.LoadingSlider = AddUi<Slider>("LoadingSlider", l);
		map.LoadingSlider2 = AddUi<Slider>("LoadingSlider2", l);
		AnimateTrick trick = Add<AnimateTrick>(Img("LoadingVirus", l).gameObject);
		trick.texture.AddRange(Arr(Blank("Virus0"), Blank("Virus1"), Blank("Virus2")));
		trick.timer = 0.25f;
		Add<LoadingIndicator>(trick.gameObject).speed = 180f;

		// NGameMenu and its NGUI template, hidden beside the game's own menus (CustomUI); it resumes
		// by itself when the application comes back.
		NGameMenu ngame = Add<NGameMenu>("NGameMenu", null);
		ngame.CustomUI = true;
		ngame.AutoResume = true;
		Template template = NguiTemplate(ngame.gameObject);
		ngame.TemplateRoot = template.Root;
		ngame.TemplateWidget = template.Widget;
		ngame.UserWidget = template.User;
		ngame.BannerSetter = template.Banner;
		Transform t = template.Widget.transform;
		ngame.pauseButton = NBtn("NPause", t, "Pause", ngame.OnPauseButton_Click);
		ngame.menuButton = NBtn("NMenuButton", t, "Menu", ngame.OnMenuButton_Click);
		ngame.restartButton = NBtn("NRestart", t, "Restart", ngame.OnRestartButton_Click);
		ngame.playBackButton = NBtn("NResume", t, "Resume", ngame.OnPlayBackButton_Click);
		ngame.nextLevelButton = NBtn("NNextLevel", t, "Next level", ngame.OnNextLevelButton_Click);
		ngame.loadingLabel = Label("NLoadingLabel", t, "Loading");
		ngame.loadingLabel.SetActive(false);
		ngame.winLabel = Label("NWinLabel", t, "You win");
		ngame.lossLabel = Label("NLossLabel", t, "You lose");
		ngame.controlWidget = Obj("NControls", t, typeof(UIWidget));
		ngame.notifyWidget = Obj("NNotify", t, typeof(UIWidget));
		ngame.buttonBGSprite = Obj("NButtonBG", t, typeof(UISprite));

		Decor();
	}

	// A country per row of Data/CountriesInfo, in a grid over the map; each one's sprite is its own
	// region of one shared map texture, sized so that the 2800 points share out among all of them.
	static void Countries(MapController map)
	{
		List<string> names = new List<string>();
		foreach (string row in Resources.Load<TextAsset>("Data/CountriesInfo").text.Replace("\r\n", "+").Split('+'))
			names.Add(row.Split(';')[0]);
		int n = names.Count;
		int cols = Mathf.CeilToInt(Mathf.Sqrt(n * 16f / 9f));
		int rows = Mathf.CeilToInt(n / (float)cols);
		float w = 16f / cols, h = 9f / rows;
		Texture2D texture = new Texture2D(1024, 1024);
		float tw = 1024f / cols, th = 1024f / rows;
		float share = Mathf.Sqrt(Mathf.Clamp01((1f / n - 0.0045f) * cols * rows));
		List<Transform> ports = new List<Transform>();
		for (int i = 0; i < n; i++)
		{
			int c = i % cols, r = i / cols;
			Sprite sprite = Sprite.Create(texture, new Rect(c * tw, r * th, tw * share, th * share), new Vector2(0.5f, 0.5f));
			sprite.name = names[i];
			Image country = Img(names[i], map.transform, sprite);
			Place(country.gameObject, -8f + w * (c + 0.5f), 4.5f - h * (r + 0.5f), w * 0.9f, h * 0.9f);
			country.tag = "Map";
			Add<CountryMap>(country.gameObject);
			Add<CountryVisible>(country.gameObject);
			Image select = Img("Select", country.transform);
			select.color = new Color(1f, 1f, 1f, 0f);
			select.raycastTarget = false;
			Place(select.gameObject, 0f, 0f, w * 0.9f, h * 0.9f);
			if (i % 3 != 2)
				Add<Airport>(Place(Ui("Airport", country.transform, typeof(Image)), -w / 4f, h / 4f, 0.3f, 0.3f).gameObject);
			if (i % 2 == 0)
				ports.Add(Add<ShipPort>(Place(Ui("ShipPort", country.transform, typeof(Image)), w / 4f, -h / 4f, 0.3f, 0.3f).gameObject).transform);
		}
		// Ship routes: each port to the next two ports, as iTweenPaths named "from-to".
		for (int i = 0; i < ports.Count; i++)
		{
			for (int d = 1; d <= 2 && d < ports.Count; d++)
			{
				Transform from = ports[i], to = ports[(i + d) % ports.Count];
				WayShip way = Add<WayShip>("Way" + to.parent.name, from);
				way.Finish = to.parent.GetComponent<CountryMap>();
				iTweenPath path = Add<iTweenPath>(way.gameObject);
				Vector3 a = from.parent.localPosition + from.localPosition, b = to.parent.localPosition + to.localPosition;
				path.nodes.AddRange(Arr(a, (a + b) / 2f + new Vector3(0f, -0.5f, 0f), b));
				path.pathName = from.parent.name + "-" + to.parent.name;
			}
		}
	}

	static MainPanelWindow SidePanel(string name, Transform parent, WindowsController wins, GameController game, bool isVirus)
	{
		MainPanelWindow p = AddUi<MainPanelWindow>(name, parent);
		Transform t = p.transform;
		p.DnaMoneyText = Txt("DNA", t);
		p.CureText = Txt("CureText", t);
		p.CureProgress = Img("CureProgress", t);
		p.CountInfected = Txt("Infected", t);
		p.CountDead = Txt("Dead", t);
		p.Date = Txt("Date", t);
		p.CountryName = TransTxt("CountryName", t, "Мир");
		p.downBar = Bar("DownBar", t);
		p.info = Btn("Info", t, "i", wins.ShowInfoAboutCountry).gameObject;
		Add<infoCountryImg>(p.info);
		p.InfoNewCoins = AddUi<InfoAboutNewCoins>("NewCoins", t);
		p.InfoNewCoins.CoinsText = Txt("NewCoinsText", p.InfoNewCoins.transform);
		p.InfoNewCoins.CoinsText.gameObject.SetActive(false);
		p.VideoForMoney = Btn("VideoForMoney", t, "+20", wins.ShowWatchVideoWindow);
		string[] speeds = { "Pause", "Speed1", "Speed3", "Speed5" };
		for (int i = 0; i < speeds.Length; i++)
		{
			int speed = i == 0 ? 0 : i * 2 - 1;
			Button b = Btn(speeds[i], t, null, () => wins.ChangeSpeed(speed));
			p.TimesImage.Add(Img(speeds[i] + "Selected", b.transform));
		}
		Button disease = Btn("Disease", t, "Disease", wins.ShowDiseaseWindow);
		Btn("World", t, "World", wins.ShowWorldWindow);
		Btn("Menu", t, "Menu", wins.ShowMenuWindow);
		Image autoplay = Img("Autoplay", t);
		Add<Button>(autoplay.gameObject).onClick.AddListener(() => game.Autoplay(autoplay));
		Add<HoldenButton>(autoplay.gameObject);
		if (isVirus)
		{
			// Evolving opens once there are infected (BlockModifications).
			BlockModifications block = Add<BlockModifications>(disease.gameObject);
			block.ButtonMod = Add<CanvasRenderer>(disease.gameObject);
			block.TextDesease = Add<CanvasRenderer>(disease.transform.GetChild(0).gameObject);
			disease.image.enabled = false;
			disease.enabled = false;
			// Its caption stays hidden while translated (LocalizeUIText would show it).
			Text caption = disease.GetComponentInChildren<Text>();
			UnityEngine.Object.DestroyImmediate(caption.GetComponent<LocalizeUIText>());
			Add<TransScript>(caption.gameObject);
			caption.enabled = false;
		}
		else
		{
			Button mail = Btn("MailBox", t, "Mail", wins.ShowMailBox);
			Add<CountMessageText>(Txt("MailCount", mail.transform).gameObject);
		}
		return p;
	}

	static DownBar Bar(string name, Transform parent)
	{
		DownBar bar = AddUi<DownBar>(name, parent);
		bar.health = Img(name + "Healthy", bar.transform);
		bar.infected = Img(name + "Infected", bar.transform);
		return bar;
	}

	static WorldWindow World(Transform parent, DataController data)
	{
		WorldWindow world = Window<WorldWindow>("WorldWindow", parent);
		Transform w = world.transform;
		GameObject overall = Ui("WorldOverall", w);
		GameObject countries = Ui("WorldCountries", w);
		world.Tabs.AddRange(Arr(overall, countries));
		world.Buttons.Add(Add<DiseaseButton>(Btn("WorldOverallTab", w, "World", world.OpenOverall).gameObject));
		world.Buttons.Add(Add<DiseaseButton>(Btn("WorldCountriesTab", w, "Countries", world.OpenCountries).gameObject));
		Btn("WorldClose", w, "Close", world.CloseWindows);
		Transform o = overall.transform;
		world.diagram = Bar("WorldDiagram", o);
		world.TextHealthyPer = Txt("WorldHealthyPer", o);
		world.TextInfectedPer = Txt("WorldInfectedPer", o);
		world.TextDeadPer = Txt("WorldDeadPer", o);
		world.TextHealthy = Txt("WorldHealthy", o);
		world.TextInfected = Txt("WorldInfected", o);
		world.TextDead = Txt("WorldDead", o);
		// The table is filled before its tab shows, so it hangs on an always active holder.
		Transform holder = Ui("CountriesTableHolder", w).transform;
		Table table = AddUi<Table>("CountriesTable", holder);
		table.Container = Ui("TableRows", table.transform).transform;
		table.RowTemplate = Panel("TableRow", table.transform, false);
		foreach (string cell in Arr("RowName", "RowInfected", "RowDead"))
			Txt(cell, table.RowTemplate.transform);
		data.table = table;
		data.VirusTableParent = data.AntidotTableParent = holder;
		return world;
	}

	// A side's evolution window: three tabs of Modifications, three level buttons each, and the
	// selected level's name, description, price and Buy. Names start with the side ("Virus"/"Antidote").
	static DiseaseWindow Disease(string side, Transform parent, bool isVirus, string[] tabs, int[][] ids)
	{
		DiseaseWindow window = Window<DiseaseWindow>(side + "Disease", parent);
		window.isVirus = isVirus;
		Transform w = window.transform;
		for (int k = 0; k < tabs.Length; k++)
		{
			int index = k;
			GameObject tab = Ui(tabs[k], w);
			window.Tabs.Add(tab);
			window.TabButtons.Add(Add<DiseaseButton>(Btn(side + tabs[k], w, tabs[k], () => window.OpenTab(index)).gameObject));
			foreach (int id in ids[k])
			{
				Modification mod = AddUi<Modification>(side + "Mod" + id, tab.transform);
				mod.id = id;
				mod.isVirus = isVirus;
				mod.Parent = window;
				for (int level = 0; level < 3; level++)
					Add<ButtonModification>(Btn(side + "Mod" + id + "Level" + level, mod.transform, null).gameObject);
			}
		}
		window.NameText = TransTxt(side + "ModName", w);
		window.DescriptionText = TransTxt(side + "ModDesc", w);
		window.PriceText = Txt(side + "Price", w);
		window.BuyButton = Btn(side + "Buy", w, "Buy", window.Buy);
		Btn(side + "DiseaseClose", w, "Close", window.CloseWindows);
		return window;
	}

	static TutorialWindow Tutorial(Transform parent)
	{
		TutorialWindow window = Window<TutorialWindow>("TutorialWindow", parent);
		Add<Animator>(window.gameObject);
		window.Tutorial = Ui("Tutorial", window.transform);
		window.Particles.Add(Add<ParticleSystem>("TutorialParticles", window.transform));
		for (int i = 0; i < 3; i++)
		{
			int index = i;
			GameObject card = Btn("Card" + i, window.Tutorial.transform, null, () => window.PlayCard(index)).gameObject;
			Add<Animator>(card);
			setTextScript texts = Add<setTextScript>(card);
			for (int j = 0; j < 5; j++)
				texts.my.Add(Txt("Card" + i + "Text" + j, card.transform, "0"));
			TutorialCard tutorialCard = Add<TutorialCard>(card);
			tutorialCard.PlayPanel = AddUi<CanvasGroup>("Card" + i + "Play", card.transform);
			window.Cards.Add(tutorialCard);
		}
		Btn("TutorialClose", window.transform, "Close", window.CloseWindows);
		return window;
	}

	// Scene pieces drawn by sprites (background, logo, bars, indicator) and the FPS counter.
	static void Decor()
	{
		Transform d = Obj("Decor", null).transform;
		Sprite sprite = Blank("Decor", 256, 144);
		SpriteRenderer background = Add<SpriteRenderer>("Background", d);
		background.sprite = sprite;
		Add<BackgroundScaler>(background.gameObject);
		Add<OrderAndLayer>(background.gameObject).Order = -10;
		SpriteRenderer clouds = Add<SpriteRenderer>("Clouds", d);
		clouds.sprite = sprite;
		Add<Scaler>(clouds.gameObject).FillWidth = true;
		Add<SpriteRenderer>("Logo", d).sprite = sprite;
		AlignScript align = Add<AlignScript>(d.Find("Logo").gameObject);
		align.VerticalAnchor = AlignScript.VerticalAlign.Top;
		align.HorizontalAnchor = AlignScript.HorizontalAlign.Right;
		SetColor glow = Add<SetColor>("Glow", d);
		glow.sprite = sprite;
		glow.color = Color.green;
		glow.localSizeSprite = 1f;
		glow.sprits = Arr(Add<SpriteRenderer>("Glow0", glow.transform), Add<SpriteRenderer>("Glow1", glow.transform));
		glow.alpha = Arr(1f, 0.5f);
		PBar bar = Add<PBar>("ProgressBar", d);
		Add<SpriteRenderer>("_Fill", bar.transform);
		Add<SpriteRenderer>("_Back", bar.transform);
		bar.Fill = bar.Back = sprite;
		Indicator indicator = Add<Indicator>("Indicator", d);
		foreach (string part in Arr("_left", "_mid", "_right"))
			Add<SpriteRenderer>(part, indicator.transform).sprite = sprite;
		Add<TextMesh>("_textM", indicator.transform);
		Obj("PauseOverlay", d, typeof(Pause)).SetActive(false);
		Obj("FpsCounter", d, typeof(SimpleFpsCounter));
		UIViewport viewport = Add<UIViewport>("ViewportCamera", d);
		viewport.topLeft = Obj("ViewTopLeft", d).transform;
		viewport.topLeft.position = new Vector3(-8f, 4.5f, 0f);
		viewport.bottomRight = Obj("ViewBottomRight", d).transform;
		viewport.bottomRight.position = new Vector3(8f, -4.5f, 0f);
		CustomAudioSource ambience = Add<CustomAudioSource>("Ambience", d);
		ambience.AutoPlay = ambience.CustomLoop = true;
		ambience.LoopInterval = 20f;
		ambience.LoopSounds = Arr(Resources.Load<AudioClip>("Sound/virus_popup_infect"));
	}

	#endregion

	#region Shared pieces

	static Camera Camera(string name, params Type[] effects)
	{
		GameObject go = Obj(name, null, typeof(Camera), typeof(CC_AnalogTV));
		go.tag = "MainCamera";
		foreach (Type type in effects)
			Add(go, type);
		Camera cam = go.GetComponent<Camera>();
		cam.orthographicSize = 5f;
		return cam;
	}

	// A game window (WindowsGame) with its fading CanvasGroup.
	static T Window<T>(string name, Transform parent) where T : WindowsGame
	{
		return Add<T>(Ui(name, parent, typeof(CanvasGroup)));
	}

	// A dialog window with its translated message.
	static T Dialog<T>(string name, Transform parent, string key) where T : MenuDialogWindow
	{
		T dialog = Window<T>(name, parent);
		dialog.message = TransTxt(name + "Text", dialog.transform, key);
		return dialog;
	}

	// The shop: an item per store entry (price, bought and offline icons), restore with its loading
	// overlay, and the no-internet panel beside it.
	static GameObject ShopUi(ShopController shop, Transform ui)
	{
		GameObject panel = Panel("ShopPanel", ui, false);
		shop.ShopPanel = panel;
		shop.PriceItemsContainer = new GameObject[3];
		shop.PriceItems = new Text[3];
		shop.BoughtedImages = new Image[3];
		shop.NoConnectionImages = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			int item = i;
			Button buy = Btn("ShopItem" + i, panel.transform, null, () => shop.BuyItem(item));
			shop.PriceItemsContainer[i] = Ui("PriceBox" + i, buy.transform);
			shop.PriceItems[i] = Txt("Price" + i, shop.PriceItemsContainer[i].transform);
			shop.BoughtedImages[i] = Img("Bought" + i, buy.transform);
			shop.BoughtedImages[i].gameObject.SetActive(false);
			shop.NoConnectionImages[i] = Img("Offline" + i, buy.transform);
			shop.NoConnectionImages[i].gameObject.SetActive(false);
		}
		Btn("Restore", panel.transform, "Restore purchases", shop.Restore);
		shop.loading = Panel("ShopLoading", panel.transform, false, typeof(Image));
		Add<NURotator>(shop.loading).SpeedVector = new Vector3(0f, 0f, -180f);
		shop.NoInternetPanel = Panel("NoInternetPanel", ui, false);
		Txt("NoInternetText", shop.NoInternetPanel.transform, "No internet connection");
		return panel;
	}

	static GameObject Label(string name, Transform parent, string text)
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label.gameObject;
	}

	class Template
	{
		public UIRoot Root;
		public UIWidget Widget;
		public UIWidget User;
		public BannerSetup Banner;
	}

	// The template menus' NGUI layout: UIRoot > Anchor > TemplateWidget / UserWidget / BannerWidget,
	// and the BannerSetup beside the menu script.
	static Template NguiTemplate(GameObject owner)
	{
		Template t = new Template();
		t.Root = Add<UIRoot>("UIRoot", null);
		UIWidget anchor = Add<UIWidget>("Anchor", t.Root.transform);
		t.Widget = Add<UIWidget>("TemplateWidget", anchor.transform);
		t.User = Add<UIWidget>("UserWidget", anchor.transform);
		t.Banner = Add<BannerSetup>(owner);
		t.Banner.menuWidget = t.Widget;
		t.Banner.userWidget = t.User;
		t.Banner.bannerWidget = Add<UIWidget>("BannerWidget", anchor.transform);
		t.Banner.uiRoot = t.Root;
		return t;
	}

	#endregion
}
