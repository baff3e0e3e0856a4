/*
 * Pause menu that dims its buttons while a MenuDialogWindow asks for confirmation and reports
 * accepted choices. The restart, load and save-and-exit buttons each record a type (0, 1 or 2),
 * fade the buttons out and open the dialog with that type. When the dialog's close starts, the
 * buttons fade back in. When it has finished closing, AcceptedEvent carries the type, but only if
 * the dialog was accepted.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuWindow : WindowsGame {
    public event IntEvent AcceptedEvent;
    public CanvasGroup groupbuttons;
    public MenuDialogWindow dialog;
    public Button LoadButton;
    public Button MusicBtn;
    public Button SoundBtn;
    private int nowTypeMessage = 0;

    private Color enabColor = new Color(1f, 1f, 1f, 1f), disabColor = new Color(1f, 1f, 1f, 0.5f);
    private Color enabColor1 = new Color(0f, 1f, 0f, 1f), disabColor1 = new Color(0f, 1f, 0f, 0.5f);

    void Awake() {
        base.Awake();
        // Two dialog events are used: the start of closing restores the buttons, and the end of
        // closing reports the result.
        dialog.WinStartCloseEvent += UnBlock;
        dialog.WinClosedEvent += OnCloseDialog;
        MusicBtn.image.color = StaticData.Music > 0 ? enabColor1 : disabColor1;
        SoundBtn.image.color = StaticData.Sound > 0 ? enabColor1 : disabColor1;
    }

    public void FastChangeMusic()
    {
        // The toggle returns the new value, 0 or 1, and the button tint follows it.
        MusicBtn.image.color = SettingsSound.FastMusicChange() > 0 ? enabColor1 : disabColor1;
    }

    public void FastChangeSound()
    {
        SoundBtn.image.color = SettingsSound.FastSoundChange() > 0 ? enabColor1 : disabColor1;
    }

    /// <summary>
    /// The opposite fade is stopped first so that the two coroutines never fight over the alpha.
    /// They are started by name so that StopCoroutine(string) can cancel them.
    /// </summary>
    public void Block() {
        StopCoroutine("UnBlocking");
        StartCoroutine("Blocking");
    }

    public void UnBlock() {
        StopCoroutine("Blocking");
        StartCoroutine("UnBlocking");
    }

    IEnumerator Blocking() {
        while(groupbuttons.alpha > 0.15f) {
            // The fade speed is divided by the game time scale, so at nowTimeScale 2 the buttons
            // fade at half the rate per second of deltaTime.
            groupbuttons.alpha -= Time.deltaTime * 5f / StaticData.nowTimeScale;
            yield return new WaitForFixedUpdate();
        }
        // The loop can step past the target, so the alpha is snapped to exactly 0.15 once it ends.
        groupbuttons.alpha = 0.15f;
    }

    IEnumerator UnBlocking() {
        while(groupbuttons.alpha < 1) {
            groupbuttons.alpha += Time.deltaTime * 5f / StaticData.nowTimeScale;
            yield return new WaitForFixedUpdate();
        }
        groupbuttons.alpha = 1;
    }

    public void OnRestartClick() {
        nowTypeMessage = 0;
        Block();
        dialog.ShowWindows(nowTypeMessage);
    }

    public void OnLoadClick() {
        nowTypeMessage = 1;
        Block();
        dialog.ShowWindows(nowTypeMessage);
    }

    public void OnSaveAndExitClick() {
        nowTypeMessage = 2;
        Block();
        dialog.ShowWindows(nowTypeMessage);
    }

    void OnCloseDialog() {
        if(dialog.accept && AcceptedEvent != null)
            AcceptedEvent(nowTypeMessage);
    }

    public override void OnEnable() {
        base.OnEnable();
        // The load button is only usable when a save exists, and its label is dimmed to half alpha
        // otherwise.
        if(SavesController.current.HasSave()) {
            LoadButton.interactable = true;
            LoadButton.GetComponentInChildren<Text>().color = enabColor;
        } else {
            LoadButton.interactable = false;
            LoadButton.GetComponentInChildren<Text>().color = disabColor;
        }
    }
}
