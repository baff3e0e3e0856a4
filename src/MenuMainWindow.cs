/*
 * Main menu window that makes the play button pulse while it is enabled and turns the back key
 * into an exit request. The pulse coroutine starts in OnEnable and is stopped in OnDisable.
 * OnBackClick raises IWantExitEvent instead of closing the window.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class MenuMainWindow : WindowsGame {
    public event EmptyEvent IWantExitEvent;
    private Color onecol = new Color(1f, 1f, 1f, 0f), twocol = new Color(1f, 0f, 0f, 0.4f);
    public Image PlayButton;

    public override void OnEnable() {
        base.OnEnable();
        StartCoroutine(Selecting());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Selecting() {
        PlayButton.color = onecol;
        while (true) {
            PlayButton.color = Color.Lerp(PlayButton.color, twocol, Time.deltaTime * 2f);
            // Each fixed step moves the colour 2 × deltaTime of the way toward the target. Once
            // its alpha is within 0.05 of the target alpha, the two colours swap and the fade
            // reverses, giving an endless pulse between 0 and 0.4 alpha.
            if (Mathf.Abs(PlayButton.color.a - twocol.a) < 0.05f) {
                Color temp = onecol;
                onecol = twocol;
                twocol = temp;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    void Update() {
    }

    public string ScreenShotName() {
        // The name uses the local time, down to the second, in a file-name-safe pattern.
        return string.Format("screen_{0}.png", DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    public override void OnBackClick() {
        if (IWantExitEvent != null)
            IWantExitEvent();
    }
}
