/*
 * Exit confirmation window that records how it was closed. The exit and vote flags record whether
 * the user chose to quit and whether a vote was asked for. On the first exit it shows the please
 * panel and clears the first-exit save flag; after that it shows the quit panel.
 */
using UnityEngine;

public class MenuExitWindow : WindowsGame {
    public bool exit;
    public bool vote;
    public GameObject PleasePanel;
    public GameObject QuitPanel;
    public float timeShowed; 

    public void CloseWindowWithQuitApplication(bool needVote) {
        base.CloseWindows();
        // The flags are set after the fade starts and are read later by other code. An ordinary
        // close resets exit to false.
        this.exit = true;
        this.vote = needVote;
    }

    public override void CloseWindows() {
        base.CloseWindows();
        this.exit = false;
    }

    void OnEnable() 
    {
        if (SavesController.current.isFirstExit())
        {
            PleasePanel.SetActive(true);
            QuitPanel.SetActive(false);
            SavesController.current.SetFirstExit(false);
        }
        else
        {
            PleasePanel.SetActive(false);
            QuitPanel.SetActive(true);
        }
    }

    public void Hide() 
    {
        // Unlike CloseWindows, this deactivates the object at once with no fade and raises no
        // close events.
        gameObject.SetActive(false);
        WasBack = false;
    }
}
