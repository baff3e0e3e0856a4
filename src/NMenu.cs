/*
 * Drives the main menu as a state machine: each assignment to the private state property resets
 * Time.timeScale to 1 and shows the controls for Normal, Settings, Select, Statistic or Loading.
 * Start shows Loading and, on the first run of the game, waits both for the localization system
 * (polled by a coroutine) and for the CustomCode plugin callback before going to Normal; on later
 * visits the static InitComplete flag skips the wait. Static members keep data across scenes: the
 * next level as a name or as an offset from the current build index, the LockedLevels and
 * AutoUnlock switches NGameMenu reads, and per-level unlock flags stored through
 * PlayerPrefsHelper. The settings screen toggles sound and music via UserSettings.
 */
using System;
using System.Collections;
using CustomCode;
using UnityEngine;

public class NMenu : MonoBehaviour
{
    public enum NMenuState
    {
        Normal = 0,
        Settings = 1,
        Select = 2,
        Statistic = 3,
        Loading = 4,
        Exit = 5
    }

    public delegate void InitEvent();

    public static NMenu Instance;

    public bool DebugMode;

    public bool HasSelectLevelMenu;

    public bool HasStatisticMenu;

    [Header("Basic")]
    public bool CustomUI;

    public bool ShowExitButton;

    /// <summary>
    /// The empty delegate keeps the event non-null, so OnCustomCodeLoaded can raise it when nothing
    /// has subscribed.
    /// </summary>
    public event InitEvent OnInitComplete = delegate { };

    /// <summary>
    /// Never set in this class, so CheckBuildParams runs only if it is changed elsewhere.
    /// </summary>
    private bool NeedToCheckBuildParams;

    private NMenuState st;

    [Header("Widgets")]
    public UIRoot TemplateRoot;

    public UIWidget TemplateWidget;

    public UIWidget UserWidget;

    public BannerSetup BannerSetter;

    [Header("Components")]
    public GameObject playButton;

    public GameObject exitButton;

    public GameObject backButton;

    public GameObject settingsButton;

    public GameObject soundEnabledButton;

    public GameObject musicEnabledButton;

    public GameObject soundDisabledButton;

    public GameObject musicDisabledButton;

    public GameObject LoadingLabel;

    public GameObject LoadingIndicator;

    public GameObject SettingsPanel;

    [Header("SelectMenu")]
    public GameObject SelectLevelPanel;

    [Header("StatisticMenu")]
    public GameObject StatisticButton;

    public GameObject StatisticPanel;

    /// <summary>
    /// An offset from the current build index rather than an absolute index; the default 1 means
    /// the scene after the menu.
    /// </summary>
    private static int _nextLevel = 1;

    private static string _nextLevelName = string.Empty;

    /// <summary>
    /// Static, so it outlives the menu scene; once true, later menu loads skip the plugin and
    /// localization wait.
    /// </summary>
    public static bool InitComplete = false;

    private bool hidden;

    public bool UseKeyboardEvents = true;

    private string loadingText;

    private static InitEvent of;

    private NMenuState state
    {
        get
        {
            return st;
        }
        set
        {
            // Every state change resets the time scale, so returning from a paused or slowed level
            // never leaves the menu frozen.
            Time.timeScale = 1f;
            st = value;
            switch (st)
            {
                case NMenuState.Normal:
                    ShowNormal();
                    break;
                case NMenuState.Settings:
                    ShowSettings();
                    break;
                case NMenuState.Select:
                    ShowSelect();
                    break;
                case NMenuState.Statistic:
                    ShowStatistic();
                    break;
                case NMenuState.Loading:
                    ShowLoading();
                    break;
            }
        }
    }

    public NMenuState State
    {
        get
        {
            return state;
        }
    }

    public static int NextLevel
    {
        get
        {
            return _nextLevel;
        }
        set
        {
            // The check uses the build index current when the value is set; for example, from the
            // menu at index 0, value 2 is stored only if index 2 can be loaded, otherwise an error
            // is logged and the old offset kept.
            if (Application.CanStreamedLevelBeLoaded(Application.loadedLevel + value))
            {
                _nextLevel = value;
            }
            else
            {
                CDebug.LogError(string.Format("Level {0} not found!", value));
            }
        }
    }

    public static string NextLevelName
    {
        get
        {
            return _nextLevelName;
        }
        set
        {
            if (value != string.Empty)
            {
                if (Application.CanStreamedLevelBeLoaded(value))
                {
                    _nextLevelName = value;
                }
                else
                {
                    CDebug.LogError(string.Format("Level {0} not found!", value));
                }
            }
            else
            {
                _nextLevelName = string.Empty;
            }
        }
    }

    public static bool LockedLevels
    {
        get;
        set;
    }

    public static bool AutoUnlock
    {
        get;
        set;
    }

    public static bool isLevelLocked(int number)
    {
        // A level counts as locked while its stored value is 0; UnlockLevel writes 1. Numbered and
        // named levels use separate keys.
        return PlayerPrefsHelper.GetInt("Level_unlocked_" + number) == 0;
    }

    public static bool isLevelLocked(string name)
    {
        return PlayerPrefsHelper.GetInt("Level_unlocked_" + name) == 0;
    }

    public static void UnlockLevel(int number)
    {
        PlayerPrefsHelper.SetInt("Level_unlocked_" + number, 1);
    }

    public static void UnlockLevel(string name)
    {
        PlayerPrefsHelper.SetInt("Level_unlocked_" + name, 1);
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            UnityEngine.Object.Destroy(this);
        }
    }

    private void Start()
    {
        if (HasStatisticMenu)
        {
            if (StatisticButton != null)
            {
                StatisticButton.SetActive(true);
            }
        }
        else if (StatisticButton != null)
        {
            StatisticButton.SetActive(true);
        }
        SetWidgets();
        // Activates the parent of the banner's menu widget before its child sprites are set up
        // below.
        BannerSetter.menuWidget.parent.gameObject.SetActive(true);
        // With false every control is made active once, so state = Loading below can then hide all
        // of them.
        DisableAllControls(false);
        foreach (UISprite sprite in BannerSetter.menuWidget.GetComponentsInChildren<UISprite>())
        {
            sprite.keepAspectRatio = ((Screen.height <= Screen.width) ? UIWidget.AspectRatioSource.BasedOnHeight : UIWidget.AspectRatioSource.BasedOnWidth);
        }
        // Reads preferences before any screen shows the sound and music buttons.
        UserSettings.ReadPrefs();
        // Loading hides every control and shows LoadingIndicator until Normal is reached.
        state = NMenuState.Loading;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (!InitComplete)
        {
            // The coroutine and the plugin callback run side by side; either may switch to Normal,
            // depending on when the localization system is ready.
            StartCoroutine(WaitingForLocalizator());
            WaitForCustomCode();
        }
        else
        {
            // The non-first path starts no coroutine, so it reaches Normal only if the
            // localization system is already initialized.
            ContinueLoad(false);
        }
        if (CustomUI)
        {
            TemplateWidget.gameObject.SetActive(false);
        }
    }

    private void WaitForCustomCode()
    {
        if (DebugMode)
        {
            CDebug.Log("NMenu: Wait for CustomCode");
        }
        // Passes OnCustomCodeLoaded as the callback to run once the plugin is ready.
        CustomResourcesManager.isInitPlugin(OnCustomCodeLoaded);
    }

    private void OnCustomCodeLoaded()
    {
        if (DebugMode)
        {
            CDebug.Log("NMenu: CustomCode loaded");
        }
        if (NeedToCheckBuildParams)
        {
            CheckBuildParams();
        }
        // Localization is initialized before ContinueLoad, which checks Localizator.isInited to
        // leave the Loading state.
        Localizator.Init();
        ContinueLoad();
        // Subscribers are raised before InitComplete is set, so during their calls the static flag
        // still reads false.
        this.OnInitComplete();
        InitComplete = true;
    }

    private void CheckBuildParams()
    {
        // Trimmed and lowercased first, so case or spaces in the configured bundle do not stop a
        // match with either listed identifier.
        string bundle = AMConfigsParser.AMBuildParamsInside.bundle.Trim().ToLower();
        if (bundle == "mobi.dallator.template" || bundle == "test.test.test")
        {
            CDebug.LogError("FATAL ERROR: You need to provide valid am_builds.txt!");
        }
    }

    private void SetWidgets()
    {
        if (!TemplateRoot)
        {
            // With exactly one UIRoot it is taken; with several only an error is logged and
            // TemplateRoot stays unset, so it must then be set in the Inspector.
            if (UIRoot.list.Count > 1)
            {
                CDebug.LogError("Several UI Root found! Set TemplateRoot in Inspector.");
            }
            else
            {
                TemplateRoot = UIRoot.list[0];
            }
        }
        if (!TemplateWidget)
        {
            TemplateWidget = LoadChildWidget("TemplateWidget");
        }
        if (!UserWidget)
        {
            UserWidget = LoadChildWidget("UserWidget");
        }
        if (!BannerSetter)
        {
            BannerSetter = GetComponent<BannerSetup>();
        }
        // The settings panel starts hidden; a missing panel is an error only when the built-in
        // template UI is in use.
        if (SettingsPanel)
        {
            SettingsPanel.SetActive(false);
        }
        else if (!CustomUI)
        {
            CDebug.LogError("Settings panel not assigned!");
        }
    }

    private UIWidget LoadChildWidget(string name)
    {
        Transform child = TemplateRoot.transform.Find(name);
        if (child)
        {
            return child.GetComponent<UIWidget>();
        }
        return null;
    }

    /// <summary>
    /// first only changes the debug log text; both paths set the banner, show the user widget and,
    /// without CustomUI, the template widget.
    /// </summary>
    private void ContinueLoad(bool first = true)
    {
        if (DebugMode)
        {
            if (first)
            {
                CDebug.Log("NMenu: Continue First Load");
            }
            else
            {
                CDebug.Log("NMenu: Continue Next Load");
            }
        }
        bool hasBanner = AMConfigsParser.AMBuildParamsInside.hasBanner;
        if (DebugMode)
        {
            CDebug.Log("NMenu: Set banner to " + hasBanner);
        }
        BannerSetter.SetBanner(hasBanner);
        // If localization is not ready yet, the state stays Loading and WaitingForLocalizator
        // switches it later.
        if (Localizator.isInited)
        {
            state = NMenuState.Normal;
        }
        UserWidget.gameObject.SetActive(true);
        if (!CustomUI)
        {
            TemplateWidget.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Polls once per frame; with the time scale kept at 1 it keeps running until the localization
    /// system reports it is initialized.
    /// </summary>
    private IEnumerator WaitingForLocalizator()
    {
        while (!Localizator.isInited)
        {
            yield return null;
        }
        state = NMenuState.Normal;
    }

    private void Update()
    {
        CheckEscape();
        CheckMusic();
    }

    private void CheckMusic()
    {
    }

    private void CheckEscape()
    {
        if (!hidden)
        {
            if (UseKeyboardEvents && Input.GetKeyDown(KeyCode.Escape))
            {
                OnEscapeClick();
            }
        }
    }

    /// <summary>
    /// Escape backs out of each submenu to Normal; from Normal it quits except on iPhone; while
    /// Loading it does nothing.
    /// </summary>
    public void OnEscapeClick()
    {
        if (state == NMenuState.Normal)
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                OnExitButton_Click();
            }
        }
        else if (state == NMenuState.Settings)
        {
            state = NMenuState.Normal;
        }
        else if (state == NMenuState.Select)
        {
            state = NMenuState.Normal;
        }
        else if (state == NMenuState.Statistic)
        {
            state = NMenuState.Normal;
        }
    }

    private void ShowNormal()
    {
        DisableAllControls();
        if (SettingsPanel)
        {
            SettingsPanel.SetActive(false);
            if (StatisticPanel != null)
            {
                StatisticPanel.SetActive(false);
            }
            if (SelectLevelPanel != null)
            {
                SelectLevelPanel.SetActive(false);
            }
        }
        playButton.SetActive(true);
        if (HasStatisticMenu && StatisticButton != null)
        {
            StatisticButton.SetActive(true);
        }
        // The exit button needs both a non-iPhone platform and ShowExitButton.
        if (Application.platform != RuntimePlatform.IPhonePlayer && ShowExitButton)
        {
            exitButton.SetActive(true);
        }
        settingsButton.SetActive(true);
    }

    private void ShowSelect()
    {
        DisableAllControls();
        if (SelectLevelPanel != null)
        {
            SelectLevelPanel.SetActive(true);
        }
        backButton.SetActive(true);
    }

    private void ShowStatistic()
    {
        DisableAllControls();
        StatisticPanel.SetActive(true);
        backButton.SetActive(true);
    }

    private void ShowSettings()
    {
        DisableAllControls();
        if (SettingsPanel)
        {
            SettingsPanel.SetActive(true);
        }
        backButton.SetActive(true);
        // DisableAllControls has just hidden all four sound and music buttons, so both pairs must
        // be shown again from the current settings.
        SwitchSoundButton();
        SwitchMusicButton();
    }

    private void ShowLoading()
    {
        DisableAllControls();
        if (LoadingIndicator)
        {
            LoadingIndicator.SetActive(true);
        }
    }

    private void SwitchSoundButton()
    {
        // Exactly one button of each pair is active, the one for the current setting.
        soundEnabledButton.SetActive(UserSettings.SoundEnabled);
        soundDisabledButton.SetActive(!UserSettings.SoundEnabled);
    }

    private void SwitchMusicButton()
    {
        musicEnabledButton.SetActive(UserSettings.MusicEnabled);
        musicDisabledButton.SetActive(!UserSettings.MusicEnabled);
    }

    /// <summary>
    /// The flag is inverted: the default true hides the controls and false shows them; the exit
    /// button is touched only when ShowExitButton is set, so otherwise it keeps its scene state.
    /// </summary>
    private void DisableAllControls(bool enable = true)
    {
        playButton.SetActive(!enable);
        if (ShowExitButton)
        {
            exitButton.SetActive(!enable);
        }
        if (StatisticButton != null)
        {
            StatisticButton.SetActive(!enable);
        }
        if (StatisticPanel != null)
        {
            StatisticPanel.SetActive(!enable);
        }
        if (SelectLevelPanel != null)
        {
            SelectLevelPanel.SetActive(!enable);
        }
        backButton.SetActive(!enable);
        settingsButton.SetActive(!enable);
        soundEnabledButton.SetActive(!enable);
        musicEnabledButton.SetActive(!enable);
        soundDisabledButton.SetActive(!enable);
        musicDisabledButton.SetActive(!enable);
        if (LoadingLabel)
        {
            LoadingLabel.SetActive(!enable);
        }
        if (LoadingIndicator)
        {
            LoadingIndicator.SetActive(!enable);
        }
    }

    /// <summary>
    /// A stored NextLevelName wins; otherwise the level loaded is the current build index plus
    /// NextLevel, for example 0 + 1 = 1 from the menu.
    /// </summary>
    private void LoadNewLevel()
    {
        if (NextLevelName != string.Empty)
        {
            CustomLevelLoader.LoadLevel(NextLevelName);
        }
        else
        {
            CustomLevelLoader.LoadLevel(Application.loadedLevel + NextLevel);
        }
    }

    public void OnPlayButton_Click()
    {
        // With a select menu, the first press from Normal only opens Select; a press from any
        // other state, or with no select menu, loads the next level by the same rule as
        // LoadNewLevel.
        if (HasSelectLevelMenu && state == NMenuState.Normal)
        {
            state = NMenuState.Select;
        }
        else
        {
            state = NMenuState.Loading;
            if (NextLevelName != string.Empty)
            {
                CustomLevelLoader.LoadLevel(NextLevelName);
            }
            else
            {
                CustomLevelLoader.LoadLevel(Application.loadedLevel + NextLevel);
            }
        }
    }

    public void OnSettingsButton_Click()
    {
        state = NMenuState.Settings;
    }

    public void OnExitButton_Click()
    {
        Application.Quit();
    }

    public void OnBackButton_Click()
    {
        state = NMenuState.Normal;
    }

    public void OnStatisticButton_Click()
    {
        state = NMenuState.Statistic;
    }

    public void OnSoundEnabledButton_Click()
    {
        // The enabled button turns the setting off, and the disabled button below turns it on;
        // each then swaps the visible button.
        UserSettings.SetSoundEnabled(false);
        SwitchSoundButton();
    }

    public void OnMusicEnabledButton_Click()
    {
        UserSettings.SetMusicEnabled(false);
        SwitchMusicButton();
    }

    public void OnSoundDisabledButton_Click()
    {
        UserSettings.SetSoundEnabled(true);
        SwitchSoundButton();
    }

    public void OnMusicDisabledButton_Click()
    {
        UserSettings.SetMusicEnabled(true);
        SwitchMusicButton();
    }

    public void HideAll()
    {
        // Hides both widgets and blocks Escape until Show or ShowAll clears hidden.
        TemplateWidget.gameObject.SetActive(false);
        UserWidget.gameObject.SetActive(false);
        hidden = true;
    }

    public void Hide()
    {
        TemplateWidget.gameObject.SetActive(false);
        hidden = true;
    }

    public void ShowAll()
    {
        if (!CustomUI)
        {
            TemplateWidget.gameObject.SetActive(true);
        }
        UserWidget.gameObject.SetActive(true);
        hidden = false;
    }

    public void Show()
    {
        // With CustomUI the template widget stays hidden, matching Start.
        if (!CustomUI)
        {
            TemplateWidget.gameObject.SetActive(true);
        }
        hidden = false;
    }
}
