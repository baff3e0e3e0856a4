/*
 * Declares a parameterless back-click event and keeps a per-frame flag that is cleared whenever
 * the component is enabled.
 */
using UnityEngine;

//Класс, позволяющий включать обратный вызов при нажатии кнопки Back на Андроиде
public class BackTracker : MonoBehaviour
{
    public delegate void EmptyEvent();
    public event EmptyEvent OnBackClick;

    //Было ли совершено нажатие Back в текущем кадре
    private bool WasBack;

    private void OnEnable()
    {
        WasBack = false;
    }

    void Update()
    {
    }
}
