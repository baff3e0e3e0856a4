/*
 * Shows world infection statistics in a two-tab window. RefreshInfo reads the global counts from
 * StaticData and writes percentages, formatted totals, and the healthy and infected shares for the
 * bar diagram. OpenOverall and OpenCountries switch tabs; OpenCountries first raises
 * IWantCountriesInfo so its handlers run before the tab appears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WorldWindow : WindowsGame {
	public List<GameObject> Tabs;
	public List<DiseaseButton> Buttons;
	public DownBar diagram;

	public event EmptyEvent IWantCountriesInfo;

	public Text TextDeadPer;
	public Text TextInfectedPer;
	public Text TextHealthyPer;
	public Text TextDead;
	public Text TextInfected;
	public Text TextHealthy;

	/// <summary>
	/// Tabs and Buttons are paired by index, so Buttons needs at least as many entries as Tabs.
	/// </summary>
	void HideAllTabs(){
		for (int i = 0; i < Tabs.Count; i++) {
			Tabs [i].SetActive (false);
			Buttons[i].Up();
		}
	}

	public void OpenOverall(){
		HideAllTabs();
		Tabs [0].SetActive (true);
		Buttons [0].Down ();
	}
	public void OpenCountries(){
		if(IWantCountriesInfo != null) IWantCountriesInfo();
		HideAllTabs();
		Tabs [1].SetActive (true);
		Buttons [1].Down ();
	}

	public void RefreshInfo(){
		// decimal.Divide throws if FullPopulation is zero; e.g. 250 infected of 1000 gives 0.25,
		// shown as 25%.
		decimal infectedShare = decimal.Divide(StaticData.NowInfected, StaticData.FullPopulation); 
		decimal healthyShare = decimal.Divide(StaticData.NowHealthy, StaticData.FullPopulation); 
		decimal deadShare = decimal.Divide(StaticData.NowDead, StaticData.FullPopulation);

		diagram.Refresh ((float)healthyShare, (float)infectedShare);

		TextDeadPer.text = string.Format("{0:0}%",decimal.Multiply(deadShare, 100)); 
		TextInfectedPer.text = string.Format("{0:0}%",decimal.Multiply(infectedShare, 100));
		TextHealthyPer.text = string.Format("{0:0}%",decimal.Multiply(healthyShare, 100));

		// The #,##0 format inserts the culture's group separator, so 1234567 shows as 1,234,567 in
		// an English culture.
		TextDead.text = string.Format("{0:#,##0}", StaticData.NowDead); 
		TextInfected.text = string.Format("{0:#,##0}", StaticData.NowInfected); 
		TextHealthy.text = string.Format("{0:#,##0}", StaticData.NowHealthy);  
	}
}
