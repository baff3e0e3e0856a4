/*
 * Represents a country's ship port. It reads the parent CountryMap for status, infection and
 * population, and swaps its icon between open and closed sprites for the current game kind. It
 * also holds the WayShip routes found among its children. ShipPortsController uses it to pick
 * routes and to decide whether a departing ship carries infection.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShipPort : MonoBehaviour {
	private Image Icon;
	private CountryMap Country;
	private List<WayShip> Ways;
	// Use this for initialization
	void Awake () {
		Icon = GetComponent<Image>();
		Country = GetComponentInParent<CountryMap>();
	}
	void Start () {
	}

	private void CloseShip(){
		Icon.sprite = StaticData.isVirusGame ? StaticData.Sprites["VSHIPCLOSE"] : StaticData.Sprites["ASHIPCLOSE"];
	}

	private void OpenShip(){
		Icon.sprite = StaticData.isVirusGame ? StaticData.Sprites["VSHIP"] : StaticData.Sprites["ASHIP"];
	}

	public void ChangeSprite(bool status){
		if (status) {
			OpenShip();
		}else{
			CloseShip();
		}
	}
	public RegionStatus GetStatus(){
		return Country.NowShipStatus;
	}

	public bool CountryInfected {
		get{ return Country.isInfected; }
	}

	/// <summary>
	/// Nonzero only when the virus incubation level is above the antidote's. It sums the infect
	/// values of the levels between them and scales the sum by the infected share of the
	/// population. With virus 3 and antidote 1, levels 2 and 1 are summed.
	/// </summary>
	public decimal GetRandomBorder{
		get{ 
			int levelDiff = 0;
		    decimal preres = 0.0M;
            int start = StaticData.VirusProgress[Modification.incubationPeriod];
			int end = StaticData.AntidotProgress[Modification.incubationPeriod];
			if ((levelDiff = end - start) < 0) {
				float sum = 0;
				levelDiff = Mathf.Abs (levelDiff);
                for (int i = 1; i < levelDiff+1; i++) {
					int level = end + (levelDiff-i);
					sum += StaticData.VirusAndAnidotModifications[Modification.incubationPeriod][level].infect;
                }
                preres = (Country.NowInfected / Country.FullPopulation) * (decimal)sum;                
            }

			return preres;
		}
	}

	public void Infecting(){
		Country.InfectCountry ();
	}
		
	public void RefreshWay(){
		Ways = GetComponentsInChildren<WayShip> ().ToList ();
	}

	public WayShip GetRandomWay(){
		try{
			// If Ways is null or empty, the index throws and null is returned.
			return Ways [Random.Range (0, Ways.Count)];
		}catch{
			return null;
		}
	}
    public override string ToString()
    {
        return "ShipPort "+Country.gameObject.name; 
        
    }
}
