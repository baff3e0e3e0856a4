/*
 * Shows a tutorial hint when another script sets the static activeTutor flag. After that, a mouse
 * press or tap hides it, plays the tap sound, raises WinStartCloseEvent and closes the window
 * through the base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorChooseCountry : WindowsGame
{
    public Sounder soundTap;
    private int _nowTypeMessage;
    private bool _accept;

    public GameObject ContainerTutor;
    public static bool activeTutor;
    bool endOfTutor;

    void Start()
    {
        activeTutor = false;
        endOfTutor = false;
    }

    void Update()
    {
        if (activeTutor)
        {
            activeTutor = false;
            ContainerTutor.SetActive(true);
            endOfTutor = true;
        }

        if (endOfTutor && Input.GetMouseButtonDown(0))
        {
            ContainerTutor.SetActive(false);
            soundTap.Play("tap");
            _accept = true;
            if (WinStartCloseEvent != null) WinStartCloseEvent();
            CloseWindows();
        }
    }

    public event EmptyEvent WinStartCloseEvent;
}
