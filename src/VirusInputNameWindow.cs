/*
 * Name-entry dialog that reads its child InputField and returns the text with every semicolon
 * removed, so "a;b" becomes "ab".
 */
using UnityEngine;
using UnityEngine.UI;

public class VirusInputNameWindow : MenuDialogWindow
{
    InputField Input;

    protected override void Awake()
    {
        base.Awake();
        Input = GetComponentInChildren<InputField>();
    }

    public string GetTextInput()
    {
        return Input.text.Replace(";", string.Empty);
    }
}
