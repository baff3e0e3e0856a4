/*
 * Builds a map from tab name to that tab's Modifications, either in Awake or on first access.
 * ShowWindows reopens the last tab, and OpenTab clears the selection. ModifiChange records a
 * Modification and the level of the clicked button, and ShowInfo redraws name, description, price
 * and the buy button from that pair. Buy charges the StaticData currency and calls Progress; on
 * success BuyedModifi raises both events. Selection, the current tab and StaticData progress
 * arrays are the shared state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// The evolution window of one side. Each tab holds its Modifications as direct children (or lists
/// them in a Modifics component); Modifications is keyed by the tab's name. A level button of a
/// Modification selects that level: its name, description and price show, and Buy raises it when
/// it is the next level and the player has enough DNA (virus) or money (antidote; tab 0 costs
/// twice as much, as the AI pays).
/// </summary>
public class DiseaseWindow : WindowsGame {

	public List<GameObject> Tabs;
	public List<DiseaseButton> TabButtons;
	public bool isVirus;

	public TransScript NameText;
	public TransScript DescriptionText;
	public Text PriceText;
	public Button BuyButton;

	public event IntEvent ModifiChangedEvent;
	public event EmptyEvent ModifiBoughtEvent;
	public event Action<Modification> ModificationBuyedEvent;

	/// <summary>
	/// Filled once; both Awake and the property check for null first.
	/// </summary>
	Dictionary<string, List<Modification>> modifications;
	Modification selected;
	int selectedLevel = -1;
	int nowTab = 0;

	public Dictionary<string, List<Modification>> Modifications {
		get {
			if (modifications == null)
				FillModifications();
			return modifications;
		}
	}

	protected override void Awake() {
		base.Awake();
		if (modifications == null)
			FillModifications();
	}

	void FillModifications() {
		modifications = new Dictionary<string, List<Modification>>();
		foreach (GameObject tab in Tabs) {
			List<Modification> list = new List<Modification>();
			Modifics modifics = tab.GetComponent<Modifics>();
			// A non-empty Modifics list wins; otherwise direct children without a Modification are
			// skipped.
			if (modifics != null && modifics.Modifications != null && modifics.Modifications.Count > 0) {
				list.AddRange(modifics.Modifications);
			} else {
				for (int i = 0; i < tab.transform.childCount; i++) {
					Modification mod = tab.transform.GetChild(i).GetComponent<Modification>();
					if (mod != null)
						list.Add(mod);
				}
			}
			// Tab names must be unique, since Dictionary.Add throws on a duplicate key.
			modifications.Add(tab.name, list);
		}
	}

	public override void ShowWindows() {
		base.ShowWindows();
		OpenTab(nowTab);
	}

	public void OpenTab(int index) {
		for (int i = 0; i < Tabs.Count; i++) {
			// An out-of-range index hides every tab.
			Tabs[i].SetActive(i == index);
			if (i < TabButtons.Count) {
				TabButtons[i].isVirus = isVirus;
				if (i == index)
					TabButtons[i].Down();
				else
					TabButtons[i].Up();
			}
		}
		nowTab = index;
		selected = null;
		selectedLevel = -1;
		// The value -1 signals that nothing is selected.
		if (ModifiChangedEvent != null)
			ModifiChangedEvent(-1);
		ShowInfo();
	}

	public void ModifiChange(Modification mod, ButtonModification button) {
		selected = mod;
		selectedLevel = button.index;
		if (ModifiChangedEvent != null)
			ModifiChangedEvent(mod.id);
		ShowInfo();
	}

	public void Buy() {
		if (!CanBuy())
			return;
		int price = GetPrice(selected, selectedLevel);
		if (selected.isVirus) {
			if (StaticData.NowDna < price)
				return;
			StaticData.NowDna -= price;
		} else {
			if (StaticData.NowMoney < price)
				return;
			StaticData.NowMoney -= price;
		}
		Modification mod = selected;
		if (mod.Progress())
			BuyedModifi(mod);
	}

	public void BuyedModifi(Modification mod) {
		if (ModifiBoughtEvent != null)
			ModifiBoughtEvent();
		if (ModificationBuyedEvent != null)
			ModificationBuyedEvent(mod);
		if (mod == selected)
			ShowInfo();
	}

	bool CanBuy() {
		if (selected == null)
			return false;
		int[] prog = selected.isVirus ? StaticData.VirusProgress : StaticData.AntidotProgress;
		// Only the level equal to current progress is buyable, capped at 3: with progress 1, only
		// button index 1 passes.
		return prog[selected.id] < 3 && selectedLevel == prog[selected.id];
	}

	int GetPrice(Modification mod, int level) {
		int price = StaticData.VirusAndAnidotModifications[mod.id][level].price;
		// Doubling depends on the direct parent's name, e.g. 10 becomes 20 for an antidote
		// Modification under the first tab.
		if (!mod.isVirus && mod.transform.parent.name == Tabs[0].name)
			price *= 2;
		return price;
	}

	void ShowInfo() {
		if (selected == null || selectedLevel < 0) {
			NameText.Text = string.Empty;
			DescriptionText.Text = string.Empty;
			PriceText.text = string.Empty;
			BuyButton.interactable = false;
			return;
		}
		// For level 2 the key ends in "id2"; the description key appends "Desc".
		string key = selected.ToString() + "id" + selectedLevel;
		NameText.Text = key;
		DescriptionText.Text = key + "Desc";
		int price = GetPrice(selected, selectedLevel);
		// Antidote prices get an " M" suffix.
		PriceText.text = selected.isVirus ? price.ToString() : price + " M";
		BuyButton.interactable = CanBuy();
	}
}
