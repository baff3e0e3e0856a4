/*
 * Message popup whose icon sprite is looked up by the name of the MessageType value. Its close
 * button sprite is chosen by the current game mode before the text is set and the fade-in starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageWindow : WindowsGame {
    public Text MesText;
    public Button close;
    public Image Icon;

    public void ShowWindows(string text, Kostil.MessageType type)
    {
        Icon.sprite = StaticData.Sprites[type.ToString()];
        close.image.sprite = StaticData.isVirusGame ? StaticData.Sprites["MessageCloseVirus"] : StaticData.Sprites["MessageCloseAntidot"];
        MesText.text = text;
        base.ShowWindows();
    }
}
