/*
 * Runs the in-level menu overlay as a small state machine: each assignment to the private state
 * property sets Time.timeScale and switches which buttons, labels and widgets are active for
 * Normal, Pause, Win, Loss or Loading. The Escape key, the public button handlers and outside
 * events (app pause, ad banner click, interstitial impression, a pause flag left by
 * CustomLevelLoader) all end in OnEscapeClick or a direct state assignment. Pauses from outside
 * events are delayed 0.1 s with Invoke and marked by force_pause, which stops further forced
 * pauses until UpdateForcePause clears it. On a win it writes level unlocks through the static
 * NMenu helpers, and every level change goes through CustomLevelLoader.
 */
using System;
using AMEvents;
using CustomCode;
using UnityEngine;

/// <summary>
/// Only the first instance in Awake becomes Instance and subscribes to events; a later copy removes
/// this component, leaving its GameObject in place.
/// </summary>
public class NGameMenu : MonoBehaviour
{
    public enum NGameMenuState
    {
        Normal = 0,
        Pause = 1,
        Win = 2,
        Loss = 3,
        Loading = 4
    }

    public static NGameMenu Instance;

    public bool DebugMode;

    [Header("Basic")]
    public bool CustomUI;

    public bool AutoResume;

    /// <summary>
    /// Backing field for state; read it directly only to skip the side effects of the setter.
    /// </summary>
    private NGameMenuState st;

    [Header("Widgets")]
    public UIRoot TemplateRoot;

    public UIWidget TemplateWidget;

    public UIWidget UserWidget;

    public BannerSetup BannerSetter;

    [Header("Components")]
    public GameObject pauseButton;

    public GameObject menuButton;

    public GameObject restartButton;

    public GameObject playBackButton;

    public GameObject nextLevelButton;

    public GameObject loadingLabel;

    public GameObject winLabel;

    public GameObject lossLabel;

    public GameObject controlWidget;

    public GameObject notifyWidget;

    public GameObject buttonBGSprite;

    /// <summary>
    /// Build index used by OnNextLevelButton_Click when NextLevelName is empty.
    /// </summary>
    private int _nextLevel;

    /// <summary>
    /// Set by Hide and HideAll; while true, CheckEscape ignores the Escape key.
    /// </summary>
    private bool hidden;

    public bool ShowPauseButtonInEditor = true;

    public bool UseKeyboardEvents = true;

    /// <summary>
    /// True from a ForcePause until ForceResume or until UpdateForcePause has counted
    /// force_pause_time seconds; while true, the event handlers queue no new ForcePause.
    /// </summary>
    private bool force_pause;

    private float force_pause_time = 1.5f;

    private float force_pause_timer;

    [Header("Parameters")]
    public float winTimeScale = 0.5f;

    public float lossTimeScale = 0.5f;

    /// <summary>
    /// Time scale saved on entering Pause and restored on returning to Normal; it starts at 1 and
    /// is not saved on entering Win, Loss or Loading.
    /// </summary>
    private float cachedTimeScale = 1f;

    private string _nextLevelName = string.Empty;

    /// <summary>
    /// These four flags decide in Subscribe which handlers are added, and Unsubscribe checks them
    /// again, so they must hold the same values at destroy as in Awake for every added handler to
    /// be removed.
    /// </summary>
    [Header("Pause Events")]
    public bool EventAppPause = true;

    public bool UnityAppPause = true;

    public bool EditorPause = true;

    public bool BannerClickPause = true;

    public bool FullscreenShowPause = true;

    private bool app_pause;

    /// <summary>
    /// Set once in Awake: in the editor it takes ShowPauseButtonInEditor, on desktop and web
    /// players it is false, and elsewhere it keeps true.
    /// </summary>
    private bool showPauseButton = true;

    public string LevelMode = "Standard";

    /// <summary>
    /// Assigning the value runs the state's side effects every time, even when the state does not
    /// change; for example Pause to Pause saves the already zero time scale as cachedTimeScale.
    /// </summary>
    private NGameMenuState state
    {
        get
        {
            return st;
        }
        set
        {
            NGameMenuState previousState = st;
            if (DebugMode)
            {
                CDebug.Log("Change NGameMenu State to " + value + " (from " + st + ")");
            }
            st = value;
            switch (st)
            {
                case NGameMenuState.Normal:
                    // A ForcePause queued by Invoke before the player resumed would pause again
                    // right away; cancelling it keeps the resume in place.
                    if (previousState == NGameMenuState.Pause)
                    {
                        CancelInvoke("ForcePause");
                    }
                    Time.timeScale = cachedTimeScale;
                    if (DebugMode)
                    {
                        CDebug.Log("TimeScale changed to " + Time.timeScale);
                    }
                    ShowNormal();
                    break;
                case NGameMenuState.Pause:
                    cachedTimeScale = Time.timeScale;
                    Time.timeScale = 0f;
                    if (DebugMode)
                    {
                        CDebug.Log("TimeScale changed to " + Time.timeScale);
                    }
                    ShowPause();
                    break;
                case NGameMenuState.Win:
                    Time.timeScale = winTimeScale;
                    ShowWin();
                    break;
                case NGameMenuState.Loss:
                    Time.timeScale = lossTimeScale;
                    ShowLoss();
                    break;
                case NGameMenuState.Loading:
                    Time.timeScale = 0f;
                    ShowLoading();
                    break;
            }
        }
    }

    public NGameMenuState State
    {
        get
        {
            return state;
        }
    }

    /// <summary>
    /// Setting an index that Application.CanStreamedLevelBeLoaded rejects logs an error and keeps
    /// the previous value.
    /// </summary>
    public int NextLevel
    {
        get
        {
            return _nextLevel;
        }
        set
        {
            if (Application.CanStreamedLevelBeLoaded(value))
            {
                _nextLevel = value;
            }
            else
            {
                CDebug.LogError(string.Format("Level {0} not found!", value));
            }
        }
    }

    /// <summary>
    /// An empty string clears the name so OnNextLevelButton_Click falls back to NextLevel; any
    /// other name is stored only if the level can be loaded.
    /// </summary>
    public string NextLevelName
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

    public bool IsStandalone
    {
        get
        {
            // Covers the Windows and OS X editors, desktop players and web players; mobile
            // platforms return false.
            return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer;
        }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            if (Application.isEditor)
            {
                // The editor is checked first, so the IsStandalone branch is reached only in
                // desktop or web players.
                showPauseButton = ShowPauseButtonInEditor;
            }
            else if (IsStandalone)
            {
                showPauseButton = false;
            }
            Subscribe();
            // Reads the loader's flags only after the handlers are subscribed, so a pause
            // requested by the loader is queued like the other events.
            CheckBannerFromLoading();
        }
        else
        {
            UnityEngine.Object.Destroy(this);
        }
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void OnApplicationPause(bool status)
    {
        // status is true when the application goes to the background; this pause is immediate, not
        // delayed like the event handlers.
        if (status && (UnityAppPause || (Application.isEditor && EditorPause)))
        {
            ForcePause();
        }
    }

    private void Subscribe()
    {
        if (DebugMode)
        {
            CDebug.Log("Set Handlers");
        }
        if (EventAppPause)
        {
            AMEvents.AMEvents.PauseEvent += HandlePauseEvent;
            if (DebugMode)
            {
                CDebug.Log("Set Pause Event Handler");
            }
        }
        if (AutoResume)
        {
            AMEvents.AMEvents.ResumeEvent += HandleResumeEvent;
            if (DebugMode)
            {
                CDebug.Log("Set Resume Event Handler");
            }
        }
        if (BannerClickPause)
        {
            AMEvents.Ad.CrossClicked += HandleBannerClick;
            if (DebugMode)
            {
                CDebug.Log("Set Banner Click Handler");
            }
        }
        if (FullscreenShowPause)
        {
            AMEvents.Ad.Interstitial.Impression += HandleInterstitialImpression;
            if (DebugMode)
            {
                CDebug.Log("Set Fullscreen Handler");
            }
        }
    }

    private void Unsubscribe()
    {
        if (EventAppPause)
        {
            AMEvents.AMEvents.PauseEvent -= HandlePauseEvent;
            if (DebugMode)
            {
                CDebug.Log("Disable Pause Event Handler");
            }
        }
        if (AutoResume)
        {
            AMEvents.AMEvents.ResumeEvent -= HandleResumeEvent;
            if (DebugMode)
            {
                CDebug.Log("Disable Resume Event Handler");
            }
        }
        if (BannerClickPause)
        {
            AMEvents.Ad.CrossClicked -= HandleBannerClick;
            if (DebugMode)
            {
                CDebug.Log("Disable Banner Click Handler");
            }
        }
        if (FullscreenShowPause)
        {
            AMEvents.Ad.Interstitial.Impression -= HandleInterstitialImpression;
            if (DebugMode)
            {
                CDebug.Log("Disable Fullscreen Handler");
            }
        }
    }

    private void HandlePauseEvent()
    {
        if (DebugMode)
        {
            CDebug.Log("Handle Pause Event");
        }
        if (!force_pause)
        {
            // The 0.1 s delay and the recheck inside ForcePause mean the state is read again when
            // the call fires, not when the event arrived.
            Invoke("ForcePause", 0.1f);
        }
    }

    /// <summary>
    /// Added only when AutoResume is set, and it resumes only a pause that ForcePause made, never
    /// one the player chose.
    /// </summary>
    private void HandleResumeEvent()
    {
        if (DebugMode)
        {
            CDebug.Log("Handle Resume Event");
        }
        if (force_pause)
        {
            ForceResume();
        }
    }

    private void CheckBannerFromLoading()
    {
        app_pause = CustomLevelLoader.AppPause;
        if (CustomLevelLoader.NeedPause)
        {
            HandleBannerFromLoading();
        }
    }

    private void HandleBannerFromLoading()
    {
        // Clears the loader's flag first so the next scene does not pause again for the same
        // request.
        CustomLevelLoader.NeedPause = false;
        if (DebugMode)
        {
            CDebug.Log("HandleBannerFromLoading");
        }
        if (!force_pause)
        {
            Invoke("ForcePause", 0.1f);
        }
    }

    private void HandleBannerClick()
    {
        if (DebugMode)
        {
            CDebug.Log("HandleBannerClick");
        }
        if (!force_pause)
        {
            Invoke("ForcePause", 0.1f);
        }
    }

    private void HandleInterstitialImpression()
    {
        if (DebugMode)
        {
            CDebug.Log("HandleInterstitialImpression");
        }
        if (!force_pause)
        {
            Invoke("ForcePause", 0.1f);
        }
    }

    /// <summary>
    /// Pauses only from Normal, so a win, loss or loading screen is never replaced by the pause
    /// menu; it toggles through OnEscapeClick, which turns Normal into Pause.
    /// </summary>
    private void ForcePause()
    {
        if (DebugMode)
        {
            CDebug.Log("ForcePause try call");
        }
        if (state == NGameMenuState.Normal && !force_pause)
        {
            if (DebugMode)
            {
                CDebug.Log("ForcePause called");
            }
            force_pause = true;
            // Restarts the window in which UpdateForcePause keeps force_pause set.
            force_pause_timer = 0f;
            OnEscapeClick();
        }
    }

    private void ForceResume()
    {
        if (DebugMode)
        {
            CDebug.Log("ForceResume try call");
        }
        // Both checks must hold: the game is paused and that pause is still marked as forced;
        // OnEscapeClick then turns Pause back into Normal.
        if (state == NGameMenuState.Pause && force_pause)
        {
            if (DebugMode)
            {
                CDebug.Log("ForceResume called");
            }
            app_pause = false;
            force_pause = false;
            force_pause_timer = 0f;
            OnEscapeClick();
        }
    }

    private void Start()
    {
        SetWidgets();
        // With false every control is made active once, so objects that start inactive in the
        // scene have been enabled before state = Normal hides all but the normal set.
        DisableAllControls(false);
        // Portrait screens scale the menu sprites by width, landscape and square screens by
        // height.
        if (Screen.height > Screen.width)
        {
            foreach (UISprite sprite in BannerSetter.menuWidget.GetComponentsInChildren<UISprite>())
            {
                sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            }
        }
        else
        {
            foreach (UISprite sprite in BannerSetter.menuWidget.GetComponentsInChildren<UISprite>())
            {
                sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            }
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (NMenu.AutoUnlock)
        {
            // Written straight to the field, so the NextLevel setter's load check is skipped; the
            // next index may be past the last level.
            _nextLevel = Application.loadedLevel + 1;
        }
        // Must come after SetWidgets and DisableAllControls, because ShowNormal needs the control
        // references and expects them all active.
        state = NGameMenuState.Normal;
        BannerSetter.SetBanner();
        if (CustomUI)
        {
            TemplateWidget.gameObject.SetActive(false);
        }
    }

    private void SetWidgets()
    {
        if (!TemplateRoot)
        {
            // With exactly one UIRoot it is taken; with several only an error is logged and
            // TemplateRoot stays unset, so the widget lookups below need it set in the Inspector;
            // it expects at least one UIRoot.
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
    }

    /// <summary>
    /// Looks up name among the root's children; returns null when no such child exists, so the
    /// caller keeps an unset widget.
    /// </summary>
    private UIWidget LoadChildWidget(string name)
    {
        Transform child = TemplateRoot.transform.Find(name);
        if (child)
        {
            return child.GetComponent<UIWidget>();
        }
        return null;
    }

    private void Update()
    {
        // The timer runs before input, so a forced pause that expires this frame is already
        // cleared when Escape is handled.
        UpdateForcePause();
        CheckEscape();
        CheckMusic();
    }

    private void UpdateForcePause()
    {
        if (force_pause)
        {
            if (force_pause_timer < force_pause_time)
            {
                // Time.deltaTime scales with Time.timeScale and is 0 while paused, so the timer
                // advances only while the game runs or is slowed, as on the Win and Loss screens.
                force_pause_timer += Time.deltaTime;
                return;
            }
            app_pause = false;
            force_pause = false;
        }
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
    /// Escape and forced pauses share this: Normal and Pause swap, Win and Loss go to the menu
    /// scene, and Loading does nothing.
    /// </summary>
    private void OnEscapeClick()
    {
        if (state == NGameMenuState.Normal)
        {
            state = NGameMenuState.Pause;
        }
        else if (state == NGameMenuState.Pause)
        {
            state = NGameMenuState.Normal;
        }
        else if (state == NGameMenuState.Loss || state == NGameMenuState.Win)
        {
            OnMenuButton_Click();
        }
    }

    private void ShowNormal()
    {
        DisableAllControls();
        if (showPauseButton)
        {
            pauseButton.SetActive(true);
        }
        controlWidget.SetActive(true);
        notifyWidget.SetActive(true);
    }

    private void ShowPause()
    {
        DisableAllControls();
        menuButton.SetActive(true);
        restartButton.SetActive(true);
        playBackButton.SetActive(true);
        notifyWidget.SetActive(true);
        buttonBGSprite.SetActive(true);
    }

    private void ShowWin()
    {
        DisableAllControls();
        menuButton.SetActive(true);
        restartButton.SetActive(true);
        winLabel.SetActive(true);
        notifyWidget.SetActive(true);
        buttonBGSprite.SetActive(true);
        // Equal to AutoUnlock or !LockedLevels; for example at build index 3 of 5 levels index 4
        // is below 5, so the button shows and Level_unlocked_4 is set to 1, while at index 4 no
        // next level exists and nothing is unlocked.
        if ((NMenu.LockedLevels && NMenu.AutoUnlock) || !NMenu.LockedLevels)
        {
            int nextLevel = Application.loadedLevel + 1;
            if (nextLevel < Application.levelCount)
            {
                nextLevelButton.SetActive(true);
                NMenu.UnlockLevel(Application.loadedLevel + 1);
            }
        }
    }

    private void ShowLoss()
    {
        DisableAllControls();
        menuButton.SetActive(true);
        restartButton.SetActive(true);
        lossLabel.SetActive(true);
        notifyWidget.SetActive(true);
        buttonBGSprite.SetActive(true);
    }

    private void ShowLoading()
    {
        DisableAllControls();
    }

    /// <summary>
    /// The flag is inverted: the default true hides every control and false shows every one; the
    /// pause button is always hidden when showPauseButton is false.
    /// </summary>
    private void DisableAllControls(bool enabled = true)
    {
        if (showPauseButton)
        {
            pauseButton.SetActive(!enabled);
        }
        else
        {
            pauseButton.SetActive(false);
        }
        menuButton.SetActive(!enabled);
        restartButton.SetActive(!enabled);
        playBackButton.SetActive(!enabled);
        winLabel.SetActive(!enabled);
        nextLevelButton.SetActive(!enabled);
        lossLabel.SetActive(!enabled);
        controlWidget.SetActive(!enabled);
        notifyWidget.SetActive(!enabled);
        buttonBGSprite.SetActive(!enabled);
    }

    private void LoadNewLevel(string levelName)
    {
        CustomLevelLoader.LoadLevel(levelName);
    }

    /// <summary>
    /// Enters Loading first, which sets the time scale to 0 and hides the controls while the loader
    /// works.
    /// </summary>
    public void LoadNextLevel(string levelName)
    {
        state = NGameMenuState.Loading;
        LoadNewLevel(levelName);
    }

    public void OnPauseButton_Click()
    {
        if (state != NGameMenuState.Pause)
        {
            state = NGameMenuState.Pause;
        }
    }

    public void OnMenuButton_Click()
    {
        state = NGameMenuState.Loading;
        // Loads the scene named "menu" by name, not by index.
        LoadNewLevel("menu");
    }

    public void OnRestartButton_Click()
    {
        // Calls OnApplicationInactive on the resource manager when one exists before the current
        // scene is reloaded by name.
        if (CustomResourcesManager.Instance != null)
        {
            CustomResourcesManager.Instance.OnApplicationInactive();
        }
        state = NGameMenuState.Loading;
        CustomLevelLoader.LoadLevel(Application.loadedLevelName);
    }

    public void OnPlayBackButton_Click()
    {
        if (state != NGameMenuState.Normal)
        {
            state = NGameMenuState.Normal;
        }
    }

    public void OnNextLevelButton_Click()
    {
        state = NGameMenuState.Loading;
        // A stored NextLevelName wins over the NextLevel index.
        if (NextLevelName != string.Empty)
        {
            CustomLevelLoader.LoadLevel(NextLevelName);
        }
        else
        {
            CustomLevelLoader.LoadLevel(NextLevel);
        }
    }

    public void OnWon()
    {
        state = NGameMenuState.Win;
    }

    public void OnLost()
    {
        state = NGameMenuState.Loss;
    }

    public void Hide()
    {
        // Leaves UserWidget visible; HideAll hides both.
        TemplateWidget.gameObject.SetActive(false);
        hidden = true;
    }

    public void HideAll()
    {
        TemplateWidget.gameObject.SetActive(false);
        UserWidget.gameObject.SetActive(false);
        hidden = true;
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

    public void ShowAll()
    {
        if (!CustomUI)
        {
            TemplateWidget.gameObject.SetActive(true);
        }
        UserWidget.gameObject.SetActive(true);
        hidden = false;
    }
}
