/*
 * Makes room for an ad banner in an NGUI layout by setting the bottom anchor of the menu widget,
 * and of the optional user widget, to the banner height. It sets the banner's top anchor to the
 * same height. Hiding zeroes those anchors and deactivates the banner.
 */
using UnityEngine;

public class BannerSetup : MonoBehaviour 
{
	public UIWidget menuWidget;
	public UIWidget bannerWidget;
	public UIWidget userWidget;
	public UIRoot uiRoot;
	// Use this for initialization
	void Awake () 
	{
		menuWidget.gameObject.SetActive(true);
	}
	
	void ShowBanner () 
	{
		// The product and division are integer math: manualHeight 720 on 1080x1920 gives
		// 720*1080/1920 = 405, times 0.16 = 64.8, truncated to 64.
		int bannerHeight = (int)(Mathf.Min(uiRoot.manualHeight, uiRoot.manualHeight*Screen.width/Screen.height)*0.16f);
		bannerWidget.gameObject.SetActive(true);
		menuWidget.bottomAnchor.absolute = bannerHeight;
		if (userWidget) {
			userWidget.bottomAnchor.absolute = bannerHeight;
		}
		
		bannerWidget.topAnchor.absolute = bannerHeight;
	}

	void HideBanner () 
	{
		menuWidget.bottomAnchor.absolute = 0;
		if (userWidget) {
			userWidget.bottomAnchor.absolute = 0;
		}

		bannerWidget.topAnchor.absolute = 0;
		bannerWidget.gameObject.SetActive(false);
	}

	public void SetBanner(){
		// Reads the banner flag from the build configuration.
		SetBanner(AMConfigsParser.AMBuildParamsInside.hasBanner);
	}

	public void SetBanner(bool value)
	{
		if(value){
			ShowBanner();
		}else{
			HideBanner();
		}
	}
}
