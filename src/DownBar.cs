/*
 * Shows the health and infected shares as two filled Images.
 */
using UnityEngine;
using UnityEngine.UI;

public class DownBar : MonoBehaviour
{
    public Image health;
    public Image infected;

    public void Refresh(float Fhealth, float Finfected)
    {
        // fillAmount runs from 0 to 1, so both arguments are fractions, not counts.
        health.fillAmount = Fhealth;
        infected.fillAmount = Finfected;
    }
}
