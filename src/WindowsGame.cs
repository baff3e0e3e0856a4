/*
 * Base class for game windows: fades a CanvasGroup in and out with named coroutines and raises
 * events when a fade opens or closes the window. ShowWindows activates the object before it starts
 * Showing. CloseWindows runs only while the object is active, and Hiding deactivates it at the
 * end. The Escape key is sent as OnBackClick to every component on the object, so subclass
 * overrides handle it. Update also turns the static ActivateBonus flag into
 * DailyBonus.activeMessage.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WindowsGame : MonoBehaviour {

    public event EmptyEvent WinOpenedEvent, WinClosedEvent, WinStartCloseEvent;
    public event EmptyEvent TapButtonEvent;
    protected event BoolEvent CloseShowTactEvent;

    protected bool WasBack = false;
    protected CanvasGroup group;
    /// <summary>
    /// The flag is shared by all windows and cleared by each Awake. The first window whose Update
    /// sees it set consumes it.
    /// </summary>
    public static bool ActivateBonus = false;

    protected virtual void Awake() {
        group = GetComponent<CanvasGroup>();
        ActivateBonus = false;
    }

    public virtual void ShowWindows() {
        // The object must be active before StartCoroutine, and both fades are stopped so that only
        // one runs.
        gameObject.SetActive(true);
        StopCoroutine("Hiding");
        StopCoroutine("Showing");
        StartCoroutine("Showing");
    }

    public bool isActive
    {
        get
        {
            return gameObject.activeInHierarchy;
        }
    }

    public IEnumerator Showing() {
        float delA = 0;
        float fa = 0;
        if(group != null) {
            while(group.alpha < 1f) {
                if (CloseShowTactEvent != null)
                    CloseShowTactEvent(true);
                // Alpha rises by 4 × deltaTime / time scale per fixed step, clamped to 1. At a
                // deltaTime of 0.02 and scale 1, that is 0.08 per step, or about 13 steps.
                delA = Time.deltaTime * 4f / StaticData.nowTimeScale;
                fa = group.alpha + delA;
                group.alpha = fa > 1 ? 1 : fa;
                yield return new WaitForFixedUpdate();
            }
            group.alpha = 1;
        }
        // One extra fixed step passes before WinOpenedEvent is raised.
        yield return new WaitForFixedUpdate();
        if(WinOpenedEvent != null)
            WinOpenedEvent();
    }

    public IEnumerator Hiding() {
        float delA = 1f;
        float fa = 0;

        if(group != null) {
            while(group.alpha > 0f) {
                // Each step lowers alpha twice, by a 4× and a 5× deltaTime amount, both divided by
                // the time scale, and the result is clamped at 0.
                group.alpha -= Time.deltaTime * 4f / StaticData.nowTimeScale;
                delA = Time.deltaTime * 5f / StaticData.nowTimeScale;
                fa = group.alpha - delA;
                group.alpha = fa < 0 ? 0 : fa;
                if (CloseShowTactEvent != null)
                    CloseShowTactEvent(false);
                yield return new WaitForFixedUpdate();
            }
            group.alpha = 0f;
        }
        yield return new WaitForFixedUpdate();
        // WinClosedEvent is raised only after the object is deactivated, so listeners see it
        // inactive.
        gameObject.SetActive(false);
        if(WinClosedEvent != null)
            WinClosedEvent();
    }

    public virtual void CloseWindows() {
        // An inactive object cannot run coroutines, so a close request on a hidden window does
        // nothing and raises no event.
        if(gameObject.activeInHierarchy) {
            if(WinStartCloseEvent != null)
                WinStartCloseEvent();
            StopCoroutine("Showing");
            StopCoroutine("Hiding");
            StartCoroutine("Hiding");
        }
    }

	protected void PlaySoundTap(){
	}

    public virtual void OnEnable() {
        WasBack = false;
    }

    public virtual void OnBackClick() {
        // The back key closes the window only once per enable, and only while nothing is
        // subscribed to the opened or closed events.
        if (gameObject.activeInHierarchy && !WasBack && WinClosedEvent == null && WinOpenedEvent == null) {
            WasBack = true;
            CloseWindows();
        }
    }

    void Update() {
        if(Input.GetKeyUp(KeyCode.Escape)) {
            // SendMessage calls OnBackClick on every component of this object, including overrides
            // in subclasses.
            SendMessage("OnBackClick");
        }

        if (ActivateBonus)
        {
            ActivateBonus = false;
            DailyBonus.activeMessage = true;
        }
    }
}
