/*
 * Decides at startup whether to show a promotional banner with a countdown, or to reveal the local
 * interface straight away, and publishes the free/paid choice through the static FreeOrPaidVersion
 * flag. When the countdown ends, the banner hides and the static SHOWN flag stops it reappearing
 * in later loads. The shared exit then requests an interstitial and loads the "menu" scene. The
 * buy button freezes time before starting a store purchase, or shows a no-network popup when the
 * store is not initialised. Both purchase callbacks restore time and also leave for the menu.
 */
using UnityEngine;
using System.Collections;

public class BannerController : MonoBehaviour {

	[Header("Panel Objects")]
	public GameObject localInterface;
	public GameObject bannerPanel;
	public UITexture button;
	public UILabel text1;
	[Header("Show banner at startup?")]
	public bool Show;
	[Header("Free or paid version game?")]
	public bool freeVersion = true;
	public string INAPP_ID;
	public GameObject spinner;
	public GameObject noNet;
	public GameObject blackScreen;
	public static bool SHOWN = false;
	private int timeAll = 10;
	private bool isPaused = false;
	public float waitingTimeInSecond;

	void Start () {
		if(freeVersion)
			FreeOrPaidVersion.freeVersion = true;
		else
		{
			FreeOrPaidVersion.freeVersion = false;
			AMEvents.Ad.Banner.DisableAd();
		}
		// SHOWN is checked first, so once it is true the store lookup is skipped; otherwise the
		// store manager must already hold the INAPP_ID item.
		if (SHOWN || DDDStoreManager.Instance.FindItemByID (INAPP_ID).bought || !Show || !freeVersion)
		{
			if(localInterface != null)
				localInterface.SetActive(true);
			bannerPanel.SetActive (false);
		}
		else
		{
			bannerPanel.SetActive (true);
			if(localInterface != null)
				localInterface.SetActive(false);
			StartCoroutine(Timer());
		}
	}
	
	IEnumerator Timer () 
	{
		// Each pass shows the count and then waits; with timeAll 10 and a one-second wait the
		// label reads 10 down to 1. WaitForSeconds uses scaled time, so the countdown stalls while
		// Time.timeScale is 0.
		while (timeAll > 0 && !isPaused)
		{
			text1.text = "The application will launch in "+timeAll;
			yield return new WaitForSeconds(waitingTimeInSecond);
			timeAll--;
		}
		if (timeAll <= 0) 
		{
			timeAll = 0;
		}
		text1.text = "The application will launch in "+timeAll;
		closeBannerPanel ();	
		StopCoroutine (Timer ());
	}
	
	private void closeBannerPanel() 
	{
		bannerPanel.SetActive (false);
		if(localInterface != null)
		localInterface.SetActive (true);
		SHOWN = true;
		closeNetFail ();
	}

	private void showNetFail()
	{
		noNet.SetActive (true);
		noNet.GetComponent<TweenScale> ().ResetToBeginning ();
		noNet.GetComponent<TweenScale> ().PlayForward ();	
		blackScreen.SetActive (true);
		blackScreen.GetComponent<TweenAlpha> ().ResetToBeginning ();
		blackScreen.GetComponent<TweenAlpha> ().PlayForward ();
	}

	/// <summary>
	/// Common exit for the countdown, the failed purchase and the popup; it resets the time scale
	/// that the purchase step set to 0.
	/// </summary>
	public void closeNetFail()
	{
		SHOWN = true;
		Time.timeScale = 1f;
		noNet.SetActive (false);
		blackScreen.SetActive (false);
		AMEvents.Ad.Interstitial.Show ();
		Application.LoadLevel ("menu");
	}
	//button scripts
	
	public void PressButton()
	{
		button.color = Color.gray;
	}
	
	public void ReleaseButton()
	{
		button.color = Color.white;
	}
	//buy scripts
	
	public void BuyFail(DDDItemBase item)
	{
		closeNetFail ();
	}
	
	public void BuyINAPPCombo2(DDDItemBase item)
	{
		Time.timeScale = 1f;
		// Index 2 is treated as the combined item of 0 and 1: owning it marks both bought, and
		// owning both marks it bought.
		if ( DDDStoreManager.Instance.nonconsumables [2].bought ) 
		{
			AMEvents.Ad.Banner.DisableAd();
			DDDStoreManager.Instance.nonconsumables[0].bought = true;
			DDDStoreManager.Instance.nonconsumables[1].bought = true;
		}

		if ( DDDStoreManager.Instance.nonconsumables [0].bought && DDDStoreManager.Instance.nonconsumables [1].bought ) 
		{
			DDDStoreManager.Instance.nonconsumables [2].bought = true;
			AMEvents.Ad.Banner.DisableAd();

		}
		Application.LoadLevel ("menu");
	}
	
	public void BuyINAPPItemsCombo2()	//AD_FREE
	{	
		if (!DDDStoreManager.Instance.FindItemByID (INAPP_ID).bought) 
		{
			Time.timeScale = 0f;
			if (DDDStoreManager.Instance.inited) 
			{
				DDDStoreManager.Instance.BuyItem (DDDStoreManager.Instance.FindItemByID (INAPP_ID), BuyINAPPCombo2, BuyFail);
			}
			else 
			{
				showNetFail();
			}
		} 
	}
}
public class FreeOrPaidVersion
{
	public static bool freeVersion = true;
}
