/*
 * Marks an airport on a country map. It swaps its icon between open and closed sprites for the
 * side being played, exposes its country's air status and infection state, and works out the
 * chance that a flight leaving it carries infection.
 */
using UnityEngine;
using UnityEngine.UI;

public class Airport : MonoBehaviour {

    private Image Icon;
    private CountryMap Country;

    /// <summary>
    /// Caches the Image on this object and the nearest CountryMap among its parents; the other
    /// members read from Country.
    /// </summary>
    private void Awake() {
        Icon = GetComponent<Image>();
        Country = GetComponentInParent<CountryMap>();
    }

    private void CloseAir() {
        Icon.sprite = StaticData.isVirusGame ? StaticData.Sprites["VAIRCLOSE"] : StaticData.Sprites["AAIRCLOSE"];
    }
    private void OpenAir() {
        Icon.sprite = StaticData.isVirusGame ? StaticData.Sprites["VAIR"] : StaticData.Sprites["AAIR"];
    }

    public void ChangeSprite(bool status) {
        if (status) {
            OpenAir();
        } else {
            CloseAir();
        }
    }

    public RegionStatus GetStatus() {
        return Country.NowAirStatus;
    }

    public bool CountryInfected {
        get {
            return Country.isInfected;
        }
    }
    /// <summary>
    /// Is 0 unless the virus aeros level is ahead of the antidote level. Otherwise it sums the
    /// infect values of the virus levels above the antidote level and scales that sum by the
    /// country's infected share. For example, antidote 1 and virus 3 give def 2, so ids 2 and 1 are
    /// summed.
    /// </summary>
    public decimal GetRandomBorder {
        get {
            int def = StaticData.AntidotProgress[Modification.aeros] - StaticData.VirusProgress[Modification.aeros],
                now_idmodi = StaticData.AntidotProgress[Modification.aeros];
            decimal res = 0;
            if (def < 0) {
                float summ = 0;
                def = Mathf.Abs(def);
                for (int i = 1; i < def + 1; i++) {
                    int id = now_idmodi + (def - i);
                    summ += StaticData.VirusAndAnidotModifications[Modification.aeros][id].infect;
                }
                res = (Country.NowInfected / Country.FullPopulation) * (decimal)summ;
            }
            return res;
        }
    }

    public void Infecting() {
        Country.InfectCountry();
    }
}
