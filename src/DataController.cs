/*
 * Connects the selected country with the virus and antidote panels. CountryChanged stores the
 * selection and raises an event that renames the country on both panels. GetInfoAboutCountry
 * translates the country's info phrases and joins them in an order read from a translated index
 * list. ShowTable moves the table under the parent for the side being played.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;

public class DataController : MonoBehaviour {

    public MainPanelWindow VirusPanel, AntidotPanel;
    public Transform VirusTableParent, AntidotTableParent;
    public Table table;

    /// <summary>
    /// Static flag that Update consumes on the next frame: it adds 20 coins, refreshes both panels
    /// and clears the flag. Awake also clears it.
    /// </summary>
    public static bool hasDailyCoin = false;

    private CountryMap SelectedCountry;

    private event CountryMapEvent CountryChangeEvent;

    private List<int> NowOrderInfoCountry;

    private void Awake() {
        hasDailyCoin = false;
        CountryChangeEvent += VirusPanel.ChangeNameCountry;
        CountryChangeEvent += AntidotPanel.ChangeNameCountry;
    }

    private void Start() {
        // The order comes through Translator, so a translation such as "2|0|1" would put item 2
        // first. Empty segments are skipped, and every index must exist in the country's info
        // list.
        string info_country_order = Translator.Trans("0|1|2|3|4|5|6");
        string[] items = info_country_order.Split('|');
        NowOrderInfoCountry = items.Where(s => (s != String.Empty)).Select(s => Convert.ToInt32(s)).ToList();
    }

    private void Update() {
        if (hasDailyCoin) {
            hasDailyCoin = false;
            CoinsChangedEventHandler(20);

            RefreshData();
        }
    }

    public void CountryChanged(CountryMap country) {
        SelectedCountry = country;
        if (CountryChangeEvent != null) {
            CountryChangeEvent(country);
        }
    }

    public string GetInfoAboutCountry() {
        if (SelectedCountry == null) {
            return null;
        }
        List<string> items = SelectedCountry.GetInfoAboutCountry();
        for (int i = 0; i < items.Count; i++) {
            items[i] = Translator.Trans(items[i]);
        }

        string _text = String.Empty;
        foreach (var key in NowOrderInfoCountry) {
            _text += items[key] + " ";
        }
        // Uppercases the first character and lowercases the rest; "RED Cold " becomes "Red cold ",
        // with the trailing space kept.
        string first = _text[0].ToString().ToUpper();
        _text = _text.Remove(0, 1);
        _text = _text.ToLower();
        _text = first + _text;

        return _text;
    }

    public void GenerateTable(List<CountryMap> countries) {
    }

    public void ShowTable(List<CountryMap> countries) {
        table.RefreshData(countries);
        table.transform.SetParent((StaticData.isVirusGame) ? VirusTableParent : AntidotTableParent);
        table.gameObject.SetActive(true);
    }

    public void HideTable() {
        table.gameObject.SetActive(false);
    }

    public void RefreshData() {
        VirusPanel.RefreshData(SelectedCountry);
        AntidotPanel.RefreshData(SelectedCountry);
    }

    /// <summary>
    /// A cost of zero is ignored; otherwise only the panel for the side being played receives the
    /// value.
    /// </summary>
    public void CoinsChangedEventHandler(int cost) {
        if (cost != 0) {
            if (StaticData.isVirusGame) {
                VirusPanel.NewCostValue(cost);
                return;
            } else {
                AntidotPanel.NewCostValue(cost);
            }
        }
    }
}
