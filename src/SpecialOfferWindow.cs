/*
 * Special-offer popup kept as a single instance that persists across scene loads. It shows its
 * panel only while the non-consumable at index 2 is unbought, and after each showing it waits at
 * least MAX_TIMER seconds of real time before it can show again. Buying goes through
 * ShopController, and closing shows an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialOfferWindow : MonoBehaviour
{
    public static SpecialOfferWindow Instance;

    const int MAX_TIMER = 90;

    int timer;

    [SerializeField]
    private GameObject panel;

    private void Awake()
    {
        // Only the first instance stays and tries to show itself. Later copies, such as those
        // created when a scene reloads, destroy themselves.
        if(Instance == null)
        {
            Instance = this;

            DontDestroyOnLoad(gameObject);

            ShowSpecialOfferWindow();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ShowSpecialOfferWindow()
    {
        // timer starts at 0, so the first check passes. A showing at 10.4 s real time sets timer
        // to 100, which blocks showings until 100 s.
        if(!DDDStoreManager.Instance.nonconsumables[2].bought && timer < Time.realtimeSinceStartup)
        {
            Debug.LogError("time since start " + Time.realtimeSinceStartup);
            Debug.LogError("Timer " + timer);
            panel.SetActive(true);
            timer = (int)(Time.realtimeSinceStartup + MAX_TIMER);
        }
    }

    public void OnBuyButtonClick()
    {
        ShopController.Instance.BuyItem(2);
        panel.SetActive(false);
    }

    public void OnCloseButtonClick()
    {
        AMEvents.Ad.Interstitial.Show();
        panel.SetActive(false);
    }
}
