/*
 * Pause window with a single continue button. On wake, the button takes the sprite and mode for
 * virus or antidote play. Pressing the button forwards Down, and releasing it forwards Up and then
 * fades the window out.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseWithContinueWindow : WindowsGame
{
    public DiseaseButton button;

    protected override void Awake()	
	{
		base.Awake ();
        button.GetComponent<Image>().sprite = StaticData.isVirusGame ? StaticData.Sprites["DButtonVirusUp"] : StaticData.Sprites["DButtonAntivirusUp"];
        button.isVirus = StaticData.isVirusGame;
	}

    public void OnDownButton() 
    {
        button.Down();
    }

    public void OnUpButton() 
    {
        button.Up();
        CloseWindows();
    }
}
