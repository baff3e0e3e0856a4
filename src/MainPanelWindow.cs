/*
 * Shows the main game panel's figures: date, infected and dead counts, cure progress, DNA or
 * money, and a healthy/infected bar. Each figure is read either from a selected CountryMap or,
 * when the country is null, from the world totals in StaticData. ChangeNameCountry sets the header
 * and then calls RefreshData, which calls RefreshStatusBar, so one call updates the whole panel.
 * RefreshDNA updates only the currency text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MainPanelWindow : MonoBehaviour
{
    public Text DnaMoneyText;
    public Text CureText;
    public Image CureProgress;
    public Text CountInfected;
    public Text CountDead;
    public Text Date;
    public TransScript CountryName;
    public DownBar downBar;
    public GameObject info;
    public InfoAboutNewCoins InfoNewCoins;
    public Button VideoForMoney;
    public List<Image> TimesImage;
    private bool WasBack = false;

    public void ChangeTimesImageSelect(int value)
    {
        // Value 0 selects image 0; other values pair up through integer division, so 1 and 2
        // select image 1 and 3 and 4 select image 2. TimesImage must have enough entries for the
        // largest value passed.
        int index = (value == 0) ? 0 : (value + 1) / 2;
        foreach (Image img in TimesImage){
            img.enabled = false;
        }
        TimesImage[index].enabled = true;
    }

    public void ChangeNameCountry(CountryMap country)
    {
        // A null country means the world view: the info object is hidden and the header gets a
        // fixed world label.
        if (country!=null)
        {
            CountryName.Text = country.name;
            // Turning the object off and back on re-runs its OnDisable and OnEnable even when it
            // was already visible.
            info.SetActive(false);
            info.SetActive(true);
        }
        else
        {
            info.SetActive(false);
            CountryName.Text = "Мир";
        }
        RefreshData(country);
    }

    public void RefreshData(CountryMap country)
    {
        // The day has no leading zero, the month has two digits and the year has four.
        Date.text = string.Format("{0:d.MM.yyyy}", StaticData.NowDate.Date);

        CountInfected.text = string.Format("{0:#,##0}", country == null? StaticData.NowInfected:country.NowInfected);

        CountDead.text = string.Format("{0:#,##0}", country == null ? StaticData.NowDead : country.NowDead);

        float procent = StaticData.NowVirus.GetPerNowCurrentModifi();
        CureProgress.fillAmount = procent;

        // The fraction is scaled to a percentage and rounded by the format, so 0.456 shows as
        // "46%".
        CureText.text = string.Format("{0:#,0}%", procent * 100);

        DnaMoneyText.text = StaticData.isVirusGame?StaticData.NowDna.ToString():StaticData.NowMoney + " M";

        RefreshStatusBar(country);

    }

    public void RefreshDNA()
    {
        DnaMoneyText.text = StaticData.isVirusGame ? StaticData.NowDna.ToString() : StaticData.NowMoney + " M";
    }

    public void RefreshStatusBar(CountryMap country)
    {
        // Both ratios are shares of the full population, from the world or from the country, and
        // are computed in decimal before being cast to float for the bar. decimal.Divide throws
        // when the population is zero.
        decimal infected = country == null ? decimal.Divide(StaticData.NowInfected, StaticData.FullPopulation) :
                    decimal.Divide(country.NowInfected, country.FullPopulation);

        decimal Healthy = country == null ? decimal.Divide(StaticData.NowHealthy, StaticData.FullPopulation) :
                    decimal.Divide(country.NowHealthy, country.FullPopulation);

        downBar.Refresh((float)Healthy, (float)infected);

    }
    public void NewCostValue(int cost)
    {
        InfoNewCoins.NewCostValue(cost);
    }

    public void VisibleButtonWatchVideo(bool value)
    {
        VideoForMoney.gameObject.SetActive(value);
    }
}
