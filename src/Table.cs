using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The countries table of the world window: a row per country with its name, infected and dead.
/// Rows are copies of RowTemplate, whose first three children are Texts (name, infected, dead),
/// kept under Container.
/// </summary>
public class Table : MonoBehaviour {

	public Transform Container;
	public GameObject RowTemplate;
	List<GameObject> rows = new List<GameObject>();

	public void RefreshData(List<CountryMap> countries){
		for (int i = 0; i < countries.Count; i++) {
			GameObject row;
			if (i < rows.Count) {
				row = rows[i];
			} else {
				row = Instantiate(RowTemplate);
				row.transform.SetParent(Container);
				rows.Add(row);
			}
			row.SetActive(true);
			row.transform.GetChild(0).GetComponent<Text>().text = Translator.Trans(countries[i].name);
			row.transform.GetChild(1).GetComponent<Text>().text = string.Format("{0:#,##0}", countries[i].NowInfected);
			row.transform.GetChild(2).GetComponent<Text>().text = string.Format("{0:#,##0}", countries[i].NowDead);
		}
		for (int i = countries.Count; i < rows.Count; i++) {
			rows[i].SetActive(false);
		}
	}
}
