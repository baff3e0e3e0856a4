/*
 * Runs the store screen for the non-consumable items held by DDDStoreManager. Start fills in
 * prices, and checkItems shows each item as bought, priced or offline. BuyItem, Buy_1 and Restore
 * start store requests whose results apply a bundle rule: entry 2 stands for entries 0 and 1
 * together. When the store is not initialised, a no-internet panel shows for two seconds, after
 * which the session's first interstitial may show. The class also pauses the game scene on
 * interstitial events and shows an interstitial whenever the fail_inapp preference appears.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class ShopController : MonoBehaviour {

	/// <summary>
	/// Only the first instance is stored here; later ones still run but are not reachable through
	/// Instance.
	/// </summary>
	public static ShopController Instance = null;
    public static bool FirstViewAdvert = false;
    public static bool FirstViewAdvertWithInternet = false;
    public GameObject ShopPanel;
	public GameObject MainPanel;
	public GameObject NoInternetPanel;

	public GameObject[] PriceItemsContainer;
	public Text[] PriceItems;
	public Image[] BoughtedImages;
	public Image[] NoConnectionImages;

    private bool viewNoInet;
    public GameObject LockImage;
    public GameObject loading;
    private int times = 0;
    private string[] idForInapp;

    private float timer;
    private int inAppLength;
    private bool isAdvertDisabled = false;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        Cross();
    }

    void Start ()
    {
        // PriceItems and the other per-item arrays must have at least as many entries as the
        // store's nonconsumables.
        inAppLength = DDDStoreManager.Instance.nonconsumables.Length;
        idForInapp = new string[inAppLength];

        for (int i = 0; i < inAppLength; i++)
        {
            idForInapp[i] = DDDStoreManager.Instance.nonconsumables[i].id;
            PriceItems[i].text = DDDStoreManager.Instance.nonconsumables[i].price;
        }

        ShopPanel.SetActive(false);
        NoInternetPanel.SetActive(false);

        if (NGameMenu.Instance != null)
        {
            AMEvents.Ad.Interstitial.Closed += PauseApplication;
            AMEvents.Ad.Interstitial.Impression += PauseApplication;
        }
    }

    public void checkItems()
    {
        for (int i = 0; i < inAppLength; i++)
        {
            // Bought wins over connection state: the price and offline icon are hidden, the bought
            // icon is shown and the parent Button is disabled, then the loop moves on.
            if (DDDStoreManager.Instance.nonconsumables[i].bought)
            {
                // These UnityEngine.Object checks skip unassigned or destroyed slots;
                // PriceItemsContainer[i] is not checked and must be set.
                if (PriceItems[i])
                    PriceItems[i].gameObject.SetActive(false);
                if (NoConnectionImages[i])
                    NoConnectionImages[i].gameObject.SetActive(false);
                if (BoughtedImages[i])
                    BoughtedImages[i].gameObject.SetActive(true);
                if (PriceItemsContainer[i].GetComponentInParent<Button>())
                    PriceItemsContainer[i].GetComponentInParent<Button>().enabled = false;
                continue;
            }

            // For an item not yet bought, an initialised store shows the price; otherwise only the
            // no-connection icon shows.
            if (DDDStoreManager.Instance.inited) {

                if (PriceItems[i])
                    PriceItems[i].gameObject.SetActive(true);
                if (NoConnectionImages[i])
                    NoConnectionImages[i].gameObject.SetActive(false);
                if (BoughtedImages[i])
                    BoughtedImages[i].gameObject.SetActive(false);

            }
            else
            {

                if (PriceItems[i])
                    PriceItems[i].gameObject.SetActive(false);
                if (NoConnectionImages[i])
                    NoConnectionImages[i].gameObject.SetActive(true);
                if (BoughtedImages[i])
                    BoughtedImages[i].gameObject.SetActive(false);

            }
        }
    }

    /// <summary>
    /// Turns the cross ad off while banner ads are still enabled, and otherwise calls the banner
    /// disable again.
    /// </summary>
    private void Cross()
    {
        if (!AMEvents.Ad.Banner.IsAdDisabled())
        {
            AMEvents.Ad.EnableCross(false);
        }
        else
        {
            AMEvents.Ad.Banner.DisableAd();
        }
       
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps one Buy_1 handler per enabled
        // period.
        AMEvents.Ad.CrossClicked += Buy_1;
    }

    void OnDisable()
    {
        AMEvents.Ad.CrossClicked -= Buy_1;
    }

    void OnDestroy()
    {
        AMEvents.Ad.Interstitial.Closed -= PauseApplication;
        AMEvents.Ad.Interstitial.Impression -= PauseApplication;
    }

    void Update()
    {
        // Polled every frame. The key is deleted and saved before the interstitial, so one flag
        // shows it only once.
        if (PlayerPrefs.HasKey("fail_inapp"))
        {
            PlayerPrefs.DeleteKey("fail_inapp");
            PlayerPrefs.Save();
            AMEvents.Ad.Interstitial.Show();
            
        }
    }

	public void OpenShopPanel()
	{
		MainPanel.SetActive(false);
		ShopPanel.SetActive(true);
	}

	public void CloseShopPanel()
	{
		MainPanel.SetActive(true);
		ShopPanel.SetActive(false);
	}

    private void PauseApplication()
    {
        if(SceneManager.GetActiveScene().name.CompareTo("game") == 0 && WindowsController.Instance != null)
        {
            WindowsController.Instance.ChangeSpeed(0);
        }
        
    }

    public void BuyItem(int index)
    {
        // Indices outside the store's list are ignored.
        if (index >= 0 && index < inAppLength)
        {
            if (DDDStoreManager.Instance.inited)
            {
                DDDStoreManager.Instance.BuyItem(DDDStoreManager.Instance.nonconsumables[index], OnDone, OnFailure);
            }
            else
            {
                if (viewNoInet == false && NoInternetPanel != null)
                {
                    StartCoroutine(ViewNoInternet());
                }
            }
        }
    }

    public void Buy_1()
    {
        if (DDDStoreManager.Instance.inited)
        {
            // Always buys entry 2, the bundle in the rule applied by OnDone and CheckAdvert.
            DDDStoreManager.Instance.BuyItem(DDDStoreManager.Instance.nonconsumables[2], OnDone, OnFailure);
        }
        else
        {
            if (viewNoInet == false && NoInternetPanel != null)
            {
                StartCoroutine(ViewNoInternet());
            }
        }
    }

    void OnDone(DDDItemBase item)
    {
        // The item argument is ignored and the flags decide. Owning 2 marks 0 and 1 as bought,
        // owning both 0 and 1 marks 2, and either case disables the banner; e.g. buying 0 while 1
        // is owned sets 2.
        if (DDDStoreManager.Instance.nonconsumables[2].bought)
        {
            AMEvents.Ad.Banner.DisableAd();
            DDDStoreManager.Instance.nonconsumables[0].bought = true;
            DDDStoreManager.Instance.nonconsumables[1].bought = true;
        }
        if (DDDStoreManager.Instance.nonconsumables[0].bought && DDDStoreManager.Instance.nonconsumables[1].bought)
        {
            DDDStoreManager.Instance.nonconsumables[2].bought = true;
            AMEvents.Ad.Banner.DisableAd();
        }

        if(LockImage)
        {
            LockImage.SetActive(false);
        }
    }

    void OnFailure(DDDItemBase item)
    {
        AMEvents.Ad.Interstitial.Show();
    }

    public void Restore()
    {
        if(DDDStoreManager.Instance != null)
        {
            // After the restore starts, CheckAdvert polls from 1 s later while the loading overlay
            // is up.
            DDDStoreManager.Instance.Restore();
            loading.SetActive(true);
            Invoke("CheckAdvert", 1f);
        }
        else
        {
            if (viewNoInet == false && NoInternetPanel != null)
            {
                StartCoroutine(ViewNoInternet());
            }
        }
    }

    IEnumerator ViewNoInternet()
    {
        // viewNoInet stops callers from starting a second copy while the panel is up.
        viewNoInet = true;
        NoInternetPanel.SetActive(true);
        yield return new WaitForSeconds(2f);
        NoInternetPanel.SetActive(false);
        viewNoInet = false;
        ClosePanel();
    }

    void CheckAdvert()
    {
        if (DDDStoreManager.Instance.nonconsumables[2].bought)
        {
            DDDStoreManager.Instance.nonconsumables[0].bought = true;
            DDDStoreManager.Instance.nonconsumables[1].bought = true;
            AMEvents.Ad.Banner.DisableAd();
            loading.SetActive(false);
        }
        else
        {
            if (DDDStoreManager.Instance.nonconsumables[0].bought && DDDStoreManager.Instance.nonconsumables[1].bought)
            {
                DDDStoreManager.Instance.nonconsumables[2].bought = true;
                AMEvents.Ad.Banner.DisableAd();
                loading.SetActive(false);
            }
        }
        checkItems();
        // Loading stays active until a bundle rule matches, so polling repeats every 0.1 s up to
        // 100 times (about 10 s). After that, times resets and loading is hidden regardless.
        if (loading.activeSelf && times < 100)
        {
            Invoke("CheckAdvert", 0.1f);
            ++times;
        }
        else
        {
            times = 0;
            loading.SetActive(false);
        }
    }

    public void ClosePanel()
    {
        if(NoInternetPanel != null)
        {
            NoInternetPanel.SetActive(false);
            viewNoInet = false;
        }
        // FirstViewAdvert is static, so this interstitial shows once per app run.
        if (!FirstViewAdvert)
        {
            AMEvents.Ad.Interstitial.Show();
            FirstViewAdvert = true;
        }
    }
}
