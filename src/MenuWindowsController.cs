/*
 * Drives the main menu: switches between its panels, opens the settings, new-or-load and exit
 * windows, chooses a game mode and difficulty, and reports the player's choice through
 * WasTapPlayEvent. Each Show method subscribes to the window's opened event, and each lifecycle
 * handler unsubscribes itself and subscribes the next stage, going opened, start-close, closed, so
 * every handler runs once per showing. CheckBuyedModes locks or unlocks modes against the store's
 * purchases, and only an unlocked mode is saved as PlayMode. Picking a difficulty loads the game
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuWindowsController : MonoBehaviour 
{
	public MenuMainWindow menuMainWindows;

	public MenuSettingWindow menuSettingWindow;

	public MenuNewLoadWindow menuNewLoadWindow;

	public MenuExitWindow menuExitWindow;

	public event IntEvent WasTapPlayEvent;
	public event EmptyEvent ClosedAllEvent;
	private EmptyEvent PlaySoundTap;

	public GameObject MainPanel;
	public GameObject ShopPanel;
	public GameObject SettingsPanel;
	public GameObject SetGameModePanel;
	public GameObject SetLevelModePanel;
	public GameObject NewGameLoadPanel;

	[Header("Pandemia options:")]
	public Image PandemiaImage;
	public Text PandemiaNameText;
	public Text PandemiaDescText;
	public GameObject LockedPandemia;
	public GameObject[] PandemiaObjects;
	public Sprite[] PandemiaSprites;

	/// <summary>
	/// Index of the mode last shown by SetModeNumber, checked again by SetLevelModeOpen.
	/// </summary>
	private int ModeNumber;

	public void Init(EmptyEvent playTapSound)
	{		
		this.PlaySoundTap = playTapSound;
	}

    public void Start() {
        this.SetGameModePanel.SetActive(false);
        this.SetLevelModePanel.SetActive(false);
        this.NewGameLoadPanel.SetActive(false);
        this.menuMainWindows.ShowWindows();
        // The guard stops a second exit request from reopening the exit window while it is already
        // active.
        this.menuMainWindows.IWantExitEvent += () =>
        {
            if (!this.menuExitWindow.gameObject.activeInHierarchy)
            {
                this.ShowMenuExitWindowWindow();
            }
        };
        this.MainPanel.SetActive(true);


    }


    /// <summary>
    /// Lifecycle chain for the main window: ShowWindows, then opened, start-close and closed, each
    /// stage moving the subscription to the next; the last stage only detaches.
    /// </summary>
    public void ShowMenuMainWindows()
	{
		this.menuMainWindows.WinOpenedEvent += this.OnOpenedMenuMainWindows;
		this.menuMainWindows.ShowWindows();
	}
	private void OnOpenedMenuMainWindows()
	{
		this.menuMainWindows.WinOpenedEvent -= this.OnOpenedMenuMainWindows;
		this.menuMainWindows.WinStartCloseEvent += this.OnStartCloseMenuMainWindows;
	}
	private void OnStartCloseMenuMainWindows()
	{
		this.menuMainWindows.WinStartCloseEvent -= this.OnStartCloseMenuMainWindows;
		this.menuMainWindows.WinClosedEvent += this.OnCloseMenuMainWindows;
	}
	private void OnCloseMenuMainWindows()
	{
		this.menuMainWindows.WinClosedEvent -= this.OnCloseMenuMainWindows;
	}

	public void ShowMenuSettingWindow()
	{
		this.menuSettingWindow.WinOpenedEvent += this.OnOpenedMenuSettingWindow;
		this.menuSettingWindow.ShowWindows();
	}
	/// <summary>
	/// The main window is hidden while settings are open and reactivated as soon as settings start
	/// closing, not when they finish.
	/// </summary>
	private void OnOpenedMenuSettingWindow()
	{
		this.menuMainWindows.gameObject.SetActive (false);
		this.menuSettingWindow.WinOpenedEvent -= this.OnOpenedMenuSettingWindow;
		this.menuSettingWindow.WinStartCloseEvent += this.OnStartCloseMenuSettingWindow;
	}
	private void OnStartCloseMenuSettingWindow()
	{
		this.menuMainWindows.gameObject.SetActive (true);
		this.menuSettingWindow.WinStartCloseEvent -= this.OnStartCloseMenuSettingWindow;
		this.menuSettingWindow.WinClosedEvent += this.OnCloseMenuSettingWindow;
	}
	private void OnCloseMenuSettingWindow()
	{
		this.menuSettingWindow.WinClosedEvent -= this.OnCloseMenuSettingWindow;
	}



	public void ShowMenuNewLoadWindow()
	{
		this.menuNewLoadWindow.WinOpenedEvent += this.OnOpenedMenuNewLoadWindow;
		this.menuNewLoadWindow.ShowWindows();
	}
	private void OnOpenedMenuNewLoadWindow()
	{
		this.menuMainWindows.gameObject.SetActive (false);
		this.menuNewLoadWindow.WinOpenedEvent -= this.OnOpenedMenuNewLoadWindow;
		this.menuNewLoadWindow.WinStartCloseEvent += this.OnStartCloseMenuNewLoadWindow;
	}
	private void OnStartCloseMenuNewLoadWindow()
	{
		this.menuMainWindows.gameObject.SetActive (true);
		this.menuNewLoadWindow.WinStartCloseEvent -= this.OnStartCloseMenuNewLoadWindow;
		this.menuNewLoadWindow.WinClosedEvent += this.OnCloseMenuNewLoadWindow;
	}
	private void OnCloseMenuNewLoadWindow()
	{
		this.menuNewLoadWindow.WinClosedEvent -= this.OnCloseMenuNewLoadWindow;
	}



	public void ShowMenuExitWindowWindow()
	{
		this.menuExitWindow.WinOpenedEvent += this.OnOpenedMenuExitWindowWindow;
		this.menuExitWindow.ShowWindows();
	}
	/// <summary>
	/// Records the showing time only on the first showing, while timeShowed is still 0, or when
	/// more than 60 seconds passed since the recorded one: after a showing at time 100, showing
	/// again at 130 keeps 100, while showing at 170 stores 170.
	/// </summary>
	private void OnOpenedMenuExitWindowWindow()
	{
		
		if (this.menuExitWindow.timeShowed == 0f || Time.time - this.menuExitWindow.timeShowed > 60f)
		{
			this.menuExitWindow.timeShowed = Time.time;
			Debug.Log ("Showed");
		}

		this.menuExitWindow.WinOpenedEvent -= this.OnOpenedMenuExitWindowWindow;
		this.menuExitWindow.WinStartCloseEvent += this.OnStartCloseMenuExitWindowWindow;
	}
	private void OnStartCloseMenuExitWindowWindow()
	{
		this.menuExitWindow.WinStartCloseEvent -= this.OnStartCloseMenuExitWindowWindow;
		this.menuExitWindow.WinClosedEvent += this.OnClosedMenuExitWindowWindow;
	}
	/// <summary>
	/// Quits only if the window's exit flag is set; with vote set too, a store page is opened
	/// first.
	/// </summary>
	private void OnClosedMenuExitWindowWindow()
	{
		this.menuExitWindow.Hide ();
		this.menuExitWindow.WinClosedEvent -= this.OnClosedMenuExitWindowWindow;
		if (this.menuExitWindow.exit)
		{
			if (this.menuExitWindow.vote)
			{
				this.GoToMarket();
			}
			Debug.Log("exit");
			Application.Quit();
		}
	}

	/// <summary>
	/// Picks the store page from the build's bundle id; an id matching no case opens nothing.
	/// </summary>
	private void GoToMarket()
	{
		switch(AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().bundle)
		{
			case "mobi.zensaria.VirusPlague2TheAntidotempubs":
				Application.OpenURL("https://itunes.apple.com/us/app/virus-plague-2-the-antidote/id1023296220?ls=1&mt=8");
				break;
			case "mobi.zensaria.VirusPlague2TheAntidotepaid":
				Application.OpenURL("https://itunes.apple.com/us/app/virus-plague-2-deluxe-antidote/id1023296110?ls=1&mt=8");
				break;
			case "com.syvovio.VirusPlague2TheAntidote_full":
				Application.OpenURL("http://apps.opera.com/ru_ru/virus_plague_2_the_antidote_deluxe.html?pm=1&multi=1&redir=1");
				break;
			case "VirusPlague2TheAntidote_local2":
				Application.OpenURL("https://www.microsoft.com/store/apps/9NBLGGH1R430");
				break;
		}
	}

	/// <summary>
	/// Always sets virus mode. A first play and a player with no save both go to mode selection
	/// with mode 0; a returning player with a save gets the new-or-load panel first.
	/// </summary>
	public void StartPlayGame() 
	{
        StaticData.isVirusGame = true;
        if (SavesController.current.isFirstPlay())
        {
            this.CloseAll();
            this.SetGameModePanel.SetActive(true);
            SetModeNumber(0);
        }
        else
        {
            if (SavesController.current.HasSave())
            {
                this.CloseAll();
                this.NewGameLoadPanel.SetActive(true);
            }
            else
            {
                this.CloseAll();
                this.SetGameModePanel.SetActive(true);
                SetModeNumber(0);
                LockedPandemia.SetActive(false);

            }
        }
    }
    /// <summary>
    /// A locked mode sends the player to the shop instead of level selection.
    /// </summary>
    public void SetLevelModeOpen()
    {
        if (CheckBuyedModes(ModeNumber))
        {
            CloseAll();
            SetLevelModePanel.SetActive(true);
        }
        else
            OpenShopFromModePanel();
    }

    public void SetLevelModeClose()
    {
        CloseAll();
        SetGameModePanel.SetActive(true);
    }
    /// <summary>
    /// Backing out of mode selection returns to the new-or-load panel when a save exists, otherwise
    /// to the main panel.
    /// </summary>
    public void SetGameModeClose()
    {
        CloseAll();
        if (SavesController.current.HasSave())
        {
            NewGameLoadPanel.SetActive(true);
        }
        else
            MainPanel.SetActive(true);
    }
    public void SetModeNumber(int modeNumber)
    {
        ModeNumber = modeNumber;
        if (CheckBuyedModes(modeNumber))
        {
            LockedPandemia.SetActive(false);
        }
        else
        {
            LockedPandemia.SetActive(true);
        }

        if (modeNumber < PandemiaSprites.Length)
            PandemiaImage.sprite = PandemiaSprites[modeNumber];
        TranslateModes PandemiaInfo = PandemiaObjects[modeNumber].GetComponentInChildren<TranslateModes>();
        if (PandemiaInfo != null)
        {
            // An empty key means the literal name or description stored on TranslateModes is shown
            // instead of a localized one.
            PandemiaNameText.text = PandemiaInfo.Key.Length > 0 ? Localizator.GetString(PandemiaInfo.Key) : PandemiaInfo.NameValue;
            PandemiaDescText.text = PandemiaInfo.DescKey.Length > 0 ? Localizator.GetString(PandemiaInfo.DescKey) : PandemiaInfo.DescValue;
        }
        if (CheckBuyedModes(modeNumber))
            PlayerPrefsHelper.SetInt("PlayMode", modeNumber);
    } 

    /// <summary>
    /// Modes 0 and 1 are always unlocked. Higher modes need an inited store: nonconsumables[2]
    /// unlocks all, [0] unlocks modes 2 and 3, and [1] unlocks 4 and 5, so mode 6 or above needs
    /// [2]. For example, mode 5 with only [0] bought returns false.
    /// </summary>
    private bool CheckBuyedModes(int mode)
    {
        if (mode < 2)
            return true;
        if (DDDStoreManager.Instance!=null && DDDStoreManager.Instance.inited)
        {
            if (DDDStoreManager.Instance.nonconsumables[2].bought || (DDDStoreManager.Instance.nonconsumables[0].bought && mode<4) || (DDDStoreManager.Instance.nonconsumables[1].bought && mode > 3 && mode<6))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Value 1 gives 0.5, 2 gives 0.8 and anything else 0.2. The game is marked as not loaded,
    /// listeners get code 1, and the game scene is loaded.
    /// </summary>
    public void ChangeDifficult(int value)
    {
        StaticData.NowDifficult = value == 1 ? 0.50f : value == 2 ? 0.8f : 0.2f;
        StaticData.loadedGame = false;
        if (WasTapPlayEvent != null)
            WasTapPlayEvent(1);
        CustomLevelLoader.LoadLevel("game");
    }

    /// <summary>
    /// Marks a load and reports code 0; unlike ChangeDifficult, no scene is loaded here.
    /// </summary>
    public void StartPlayLoad()
    {
        StaticData.loadedGame = true;
        if (WasTapPlayEvent != null)
            WasTapPlayEvent(0);
    }


    public void StartPlayVirus()
    {
        StaticData.loadedGame = false;
        SettingsPanel.SetActive(false);
        MainPanel.SetActive(false);
        NewGameLoadPanel.SetActive(false);
        SetGameModePanel.SetActive(true);
        SetModeNumber(0);
    }
    

	/// <summary>
	/// Reports code 2 without touching the loaded flag or the panels.
	/// </summary>
	public void StartPlayAntidote()
	{
		if (WasTapPlayEvent != null)
			WasTapPlayEvent (2);
	}

	public void CloseAll()
	{
		SettingsPanel.SetActive(false);
		MainPanel.SetActive(false);
		NewGameLoadPanel.SetActive(false);
		ShopPanel.SetActive(false);
		SetLevelModePanel.SetActive(false);
		SetGameModePanel.SetActive(false);
	}
	/// <summary>
	/// Same as CloseAll but leaves the main panel shown.
	/// </summary>
	public void OpenMainPanel()
	{
		SettingsPanel.SetActive(false);
		MainPanel.SetActive(true);
		NewGameLoadPanel.SetActive(false);
		ShopPanel.SetActive(false);
		SetLevelModePanel.SetActive(false);
		SetGameModePanel.SetActive(false);
	}

	/// <summary>
	/// Raises ClosedAllEvent; it does not close any panel itself.
	/// </summary>
	public void ClosedAll()
	{
		if (this.ClosedAllEvent != null)
		{
			this.ClosedAllEvent();
		}
	}

	/// <summary>
	/// Only the main and shop panels are toggled; the others keep their state.
	/// </summary>
	public void OpenShop()
	{
		MainPanel.SetActive(false);
		ShopPanel.SetActive(true);
	}
    private void OpenShopFromModePanel()
    {
        MainPanel.SetActive(false);
        SetGameModePanel.SetActive(false);
        ShopPanel.SetActive(true);
    }
    /// <summary>
    /// Always returns to the main panel, even when the shop was opened from mode selection.
    /// </summary>
    public void CloseShop()
    {
        MainPanel.SetActive(true);
        ShopPanel.SetActive(false);
    }
}
