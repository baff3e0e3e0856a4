/*
 * Counts real play time and, once the interval passes in a free build while nonconsumables[2] is
 * not bought, calls ShowButtonWatchVideo if an interstitial is ready and the device is online.
 */
using UnityEngine;
using System;
using AMEvents;
using CustomCode;
using AMConfigsParser;

public class InterstitialController : MonoBehaviour
{	
	public Action ShowButtonWatchVideo;
	static Action ng;								
	public float timeWhenShowButton = 3f;
	private float nowtime = -1f;
	private float viewTimer = 15f;
	private bool freeVersion = true;

	private void Awake()
	{
		freeVersion = FreeOrPaidVersion.freeVersion;
		// Converts the inspector value from minutes to seconds: the default 3 becomes 180.
		timeWhenShowButton = timeWhenShowButton * 60f;
	}

	public void GameStartedHandler()
	{
		if (AMConfigsParser.AMParseJsonConfig.GetAMBuildParams() == null)
		{
			CustomResourcesManager.isInitPlugin(() =>
			{
				return;
			});
		}		

		if (AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().payment != "pro")
		{
			nowtime = 0f;
		}		
	}


	private void FixedUpdate()
	{
		if (Time.timeScale > 0.5f)
		{
			// Dividing by timeScale counts real seconds: at timeScale 2 and fixedDeltaTime 0.02
			// this runs 100 times a second, adding 0.01 each time. Below 0.5, as when paused, the
			// clock stops.
			nowtime = nowtime + Time.fixedDeltaTime / Time.timeScale;
		}
	}

	private void LateUpdate()
	{
		if (!DDDStoreManager.Instance.nonconsumables[2].bought && freeVersion)
		{
			if (nowtime >= timeWhenShowButton)
			{
				if (AMEvents.Ad.Interstitial.IsReady())
				{
					if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
					{
						nowtime = 0f;
						ShowButtonWatchVideo();
					}
				}
			}
		}
	}

	[ContextMenu("ShowAD")]
	public void ShowAd()
	{
		ShowButtonWatchVideo();
	}
}
