/*
 * Shows the daily bonus container on the frame after another script sets the static activeMessage
 * flag, then clears the flag so it fires once. CloseDaily hides both the container and this
 * object.
 */
using UnityEngine;

public class DailyBonus : MonoBehaviour {

    public static bool dailyBonusEnabled;
    public static bool activeMessage;
    public GameObject ContainerDaily;

    void Start()
    {
        dailyBonusEnabled = false;
        activeMessage = false;
    }

    void Update()
    {
        if (activeMessage)
        {
            ContainerDaily.SetActive(true);
            activeMessage = false;
        }
    }

    public void CloseDaily()
    {
        ContainerDaily.SetActive(false);
        gameObject.SetActive(false);
    }
}
