/*
 * Keeps a progress bar and the music setting in step. Dragging the bar to 0 or up from 0 calls
 * NMenu's music button handlers. Switching music off elsewhere zeroes the bar; switching it back
 * on restores the last non-zero value.
 */
using UnityEngine;

public class MusicVolumeBar : MonoBehaviour
{
    private UIProgressBar bar;
    /// <summary>
    /// The volume restored when music is re-enabled; it is 0.5 if nothing has been saved.
    /// </summary>
    private float prevValue = 0.5f;

    void Start()
    {
        bar = GetComponent<UIProgressBar>();
        bar.foregroundWidget.enabled = true;
        bar.foregroundWidget.ResetAndUpdateAnchors();
        bar.value = UserSettings.MusicVolume;
        UserSettings.MusicChanged += HandleMusicChanged;
    }

    void OnDestroy()
    {
        UserSettings.MusicChanged -= HandleMusicChanged;
    }

    void HandleMusicChanged()
    {
        if (UserSettings.MusicEnabled)
        {
            if (bar.value == 0)
            {
                UserSettings.SetMusicVolume(prevValue);
                bar.value = UserSettings.MusicVolume;
            }
        }
        else if (bar.value > 0)
        {
            // The value is saved before zeroing, so re-enabling can bring it back.
            prevValue = bar.value;
            UserSettings.SetMusicVolume(0);
            bar.value = UserSettings.MusicVolume;
        }
    }

    void Update()
    {
        bar.ForceUpdate();
    }

    public void OnValueChange()
    {
        UserSettings.SetMusicVolume(bar.value);

        if (UserSettings.MusicEnabled)
        {
            if (bar.value == 0)
            {
                NMenu.Instance.OnMusicEnabledButton_Click();
            }
        }
        else if (bar.value > 0)
        {
            NMenu.Instance.OnMusicDisabledButton_Click();
        }
    }
}
