/*
 * Builds the world map at load time and then serves its data. Init collects every CountryMap under
 * this object and starts a coroutine that fills a pool of 2800 inactive point objects, then
 * initialises each country and wires its tap events, while a loading screen shows progress and
 * rotating tips. After that the coroutine calls the main controller's first start step. For a new
 * game it then applies the saved play mode's starting upgrades and start country, and it calls the
 * second step. Taps on countries or the ocean go through OnCountryTap, and other code pulls
 * countries, airports, ship ports and pooled points from here.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MapController : MonoBehaviour {
	//Загрузочный элменты, обычные куски карты...
	public GameObject MainUI;
	public GameObject LoadingImage;
	public Text LoadingText;
	public Text LoadingText2;
	public Text LoadingHeader;
	public Slider LoadingSlider;
	public Slider LoadingSlider2;
	/// <summary>
	/// Localization keys of the loading tips; the coroutine shows one picked at random, then steps
	/// through them in order and wraps back to the first.
	/// </summary>
	string[] loadingTipKeys = { "vp_1", "vp_2", "vp_3", "vp_4", "vp_5", "vp_6", "vp_7", "vp_8", "vp_9", "vp_10" };
	private int prevTipIndex;
	public OceanScript ocean;

	/// <summary>
	/// Filled by Init from the child CountryMap components and re-sorted by GameObject name once
	/// loading ends, so GetCountries returns that order afterwards.
	/// </summary>
	private List<CountryMap> Countries;
	public Transform ForPointsContainer, ForSelectingContainer, ForAirportContainer, ForShipPortContainer;
    public GameObject[] PointPrefs;
    /// <summary>
    /// Pool of inactive point objects; GetPoints takes items off its front, so the list shrinks as
    /// points are handed out.
    /// </summary>
    private List<GameObject> Points;
    public CountryMap CountryForStart;
	/// <summary>
	/// Static flag, set true when the loading coroutine begins and false when it finishes.
	/// </summary>
	public static bool PrepareMap = false;
	/// <summary>
	/// Each country's StopSelect is added here during loading, so any tap first deselects every
	/// country before the tapped one is selected.
	/// </summary>
	private event EmptyEvent SomebodyClickedEvent;
	public event CountryMapEvent ChangeCountryEvent;
	long sum;

    void Awake()
	{
	}

	/// <summary>
	/// Must run before GetCountries, GetPoints, GetAirports or GetShipPorts, since it creates the
	/// lists they read; the pool and the country wiring then fill in over the following frames.
	/// </summary>
	public void Init(){
		Countries = GetComponentsInChildren<CountryMap>().ToList();
		Points = new List<GameObject>();
		StartCoroutine(GeneratePointsInProcess());
	}

	void Start () {}

	/// <summary>
	/// Handles taps from every country and from the ocean. The ocean passes null, so
	/// ChangeCountryEvent listeners receive null and nothing is reselected, leaving all countries
	/// deselected.
	/// </summary>
	void OnCountryTap(CountryMap country){
		//скрытие панели с демографией страны
		if (SomebodyClickedEvent != null)
			SomebodyClickedEvent ();
        //показать на информационной панеле выбранную страну
		if (ChangeCountryEvent != null) {
			ChangeCountryEvent (country);
		}
		//погрузить страну в состояние выбора
		if (country != null) { country.StartSelect (); }
    }
    /// <summary> Отдает список стран на карте </summary>
    public List<CountryMap> GetCountries(){
		return Countries;
	}

    /// <summary>
    /// Builds the same 2800-point pool in a single frame, replacing the list, with no loading
    /// screen.
    /// </summary>
    void GeneratePoints()
    {
        Points = new List<GameObject>();
        for (int i = 0; i < 2800; i++)
        {
            Points.Add(Instantiate(PointPrefs[Random.Range(0, PointPrefs.Length)]) as GameObject);
            Points[Points.Count - 1].transform.SetParent(ForPointsContainer);
            Points[Points.Count - 1].SetActive(false);
        }
    }

	IEnumerator GeneratePointsInProcess(){
		LoadingHeader.text = Localizator.GetString("PleaseWaitLoading") + "...";
		// Scaled time has to run here, because the WaitForSeconds yields below would stall while
		// timeScale is zero.
		Time.timeScale = 1;
		PrepareMap = true;
		MainUI.SetActive(false);
		LoadingImage.SetActive(true);
		int prefabIndex = 0;
		LoadingText.text = 0+" %";
		LoadingSlider.value = 0;
		LoadingText2.gameObject.SetActive(false);
		LoadingSlider2.gameObject.SetActive(false);
		int tipIndex = Random.Range(0,loadingTipKeys.Length);
		LoadingHeader.text = Localizator.GetString(loadingTipKeys[tipIndex]);
		prevTipIndex = -1;
		int c = 0;
		// Each iteration yields, so the 2800 instantiations spread over at least as many frames
		// and the loading screen keeps updating.
		for (int i = 0 ; i < 2800; i++) {
			prefabIndex = Random.Range(0, 1000) %  PointPrefs.Length;
			Points.Add(Instantiate(PointPrefs[prefabIndex])as GameObject);
			if ((i-1) < Points.Count) {
				int index = i;				
				if (index < 0) {
					index = 0;
				}
				Points[index].transform.SetParent(ForPointsContainer);
				Points[index].SetActive(false);				
			}
		yield return new WaitForSeconds(0.00001f);
			c++;
			// c counts steps across both phases; here the tip changes every 560 points, five times
			// in all.
			if( c % 560 == 0){
				tipIndex++;
				if (tipIndex >= loadingTipKeys.Length) {
					tipIndex = 0;
				}
				prevTipIndex = tipIndex;
				LoadingHeader.text = Localizator.GetString(loadingTipKeys[tipIndex]);
			}
			// Integer division maps this phase onto 0–49 %: i = 2799 gives 2799/56 = 49, so the
			// bar ends at 0.49 and the country phase covers the rest.
			if( i % 56 == 0){
				LoadingText.text = (i/56) +" %";
			}
			LoadingSlider.value = (i/56)*0.01f;
		}

		float ci = 0;
		int length = Countries.Count;
		foreach (CountryMap country in Countries) {
			country.StartCountryInit ();
			// Wires the country into tap handling: its taps reach OnCountryTap, and every tap
			// calls its StopSelect first.
			SomebodyClickedEvent += country.StopSelect;
			country.TapEvent += OnCountryTap;  
            Rect rect = country.GetComponent<RectTransform> ().rect;
            yield return new WaitForSeconds (0.00001f);
			ci++;
			c++;
			// c carries on from 2800, so in this phase the tip changes every 10 countries.
			if (c % 10 == 0) {
				tipIndex++;
				if (tipIndex >= loadingTipKeys.Length) {
					tipIndex = 0;
				}
				prevTipIndex = tipIndex;
				LoadingHeader.text = Localizator.GetString (loadingTipKeys[tipIndex]);
			}
			// Second half of the progress: with 10 countries, after 3 of them ci/length = 0.3,
			// which shows "65 %" and sets the slider to 0.65.
			LoadingText.text = (50f + ci/length*50f).ToString("##0")+" %";
			LoadingSlider.value = 0.5f+0.5f*(ci/length);
		}
		ocean.TapEvent += OnCountryTap;
       
		// Sorting happens after the wiring, so the name lookups below and later GetCountries
		// callers see name order.
		Countries = Countries.OrderBy( x => x.gameObject.name ).ToList();
		MainController.Instance.FirstStepStartMainController();
		// Only a new game gets these resets and presets; a loaded game skips them.
		if (!StaticData.loadedGame) {
			for (int i = 0; i < StaticData.VirusProgress.Length; i++) {
				StaticData.VirusProgress[i] = 0;
			}
			// Play mode comes from saved preferences and defaults to 0. Each case raises some
			// starting upgrade levels by one, sets the medical research speed and may pick a start
			// country by GameObject name. A value outside 0–5 leaves the levels at zero,
			// CountryForStart null and SpeedMedicalResearch unchanged.
			int playMode =  PlayerPrefsHelper.GetInt("PlayMode", 0);
			for (int i = 0; i < StaticData.VirusProgressForStart.Length; i++) {
				StaticData.VirusProgressForStart[i] = 0;
			}
			CountryForStart = null;
			switch (playMode) {
			case 0:
				StaticData.SpeedMedicalResearch = 1f;
				break;
			case 1:
				StaticData.VirusProgressForStart [Modification.speedingVirus]++;
				StaticData.VirusProgressForStart [Modification.contagiousness]++;
				StaticData.VirusProgressForStart [Modification.incubationPeriod]++;
				StaticData.SpeedMedicalResearch = 1.05f;
				break;
			case 2:
				StaticData.VirusProgressForStart [Modification.aeros]++;
				StaticData.VirusProgressForStart [Modification.immuneSystem]++;
				StaticData.VirusProgressForStart [Modification.incubationPeriod]++;
				StaticData.VirusProgressForStart [Modification.chainFailure]++;
				StaticData.SpeedMedicalResearch = 1f;
				// If no country has exactly this name, CountryForStart stays null.
				CountryMap india = null;
				foreach (var item in Countries) {
					if (item.gameObject.name.CompareTo ("Индия") == 0) {
						india = item;
						break;
					}
				}
				if (india != null) {
					CountryForStart = india;
				}
				break;
			case 3:
				StaticData.VirusProgressForStart [Modification.mutations]++;
				StaticData.VirusProgressForStart [Modification.paralyze]++;
				StaticData.VirusProgressForStart [Modification.speedingVirus]++;
				StaticData.VirusProgressForStart [Modification.limitPatientsKill]++;
				StaticData.VirusProgressForStart [Modification.limitHelicopterDeath]++;
				StaticData.SpeedMedicalResearch = 1.1f;
				break;
			case 4:
				StaticData.VirusProgressForStart [Modification.speedingVirus]++;
				StaticData.VirusProgressForStart [Modification.advertisingVirus]++;
				StaticData.VirusProgressForStart [Modification.chainFailure]++;
				StaticData.VirusProgressForStart [Modification.limitPatientsKill]++;
				StaticData.SpeedMedicalResearch = 1.25f;
				CountryMap usa = null;
				foreach (var item in Countries) {
					print ("country_map = " + item.gameObject.name);
					if (item.gameObject.name.CompareTo ("США") == 0) {
						usa = item;
						break;
					}
				}
				if (usa != null) {
					print ("Finded USA");
					CountryForStart = usa;
				}
				break;
			case 5:
				StaticData.VirusProgressForStart [Modification.desinformation]++;
				StaticData.VirusProgressForStart [Modification.speedingVirus]++;
				StaticData.VirusProgressForStart [Modification.liquidVace]++;
				StaticData.VirusProgressForStart [Modification.chainFailure]++;
				StaticData.SpeedMedicalResearch = 1;
				CountryMap centralAfrica = null;
				foreach (var item in Countries) {
					print ("country_map = " + item.gameObject.name);
					if (item.gameObject.name.CompareTo ("Центральная Африка") == 0) {
						centralAfrica = item;
						break;
					}
				}
				if (centralAfrica != null) {
					print ("Finded Central Africa");
					CountryForStart = centralAfrica;
				}
				break;
			}
		}
		Time.timeScale = 1;
		// Runs after the presets, so the main controller's second step sees the start levels and
		// the start country.
		MainController.Instance.SecondStepStartMainController ();
		LoadingSlider.value = 1;
		PrepareMap = false;
		MainUI.SetActive (true);
		LoadingImage.SetActive (false);
	}
	/// <summary> Отдает точки из пула </summary>
	public List<GameObject> GetPoints(int count)
	{
		// A request larger than the pool returns whatever is left: with 30 pooled and 50 asked, 30
		// come back and the pool is empty. Returned objects leave the pool and are not put back
		// here.
		if (count > Points.Count) {
			count = Points.Count;
		}
        List<GameObject> list = Points.GetRange(0, count);
        Points.RemoveRange(0, count);
        return list;
	}
	/// <summary> Отдает список контроллеров аэропортов </summary>
	public List<Airport> GetAirports(){
		// Countries without an airport are skipped; the result follows the order of Countries.
		return Countries.Where(x => x.GetAirport != null).Select(x => x.GetAirport).ToList();
	}

	public List<ShipPort> GetShipPorts(){
		return Countries.Where(x => x.GetShipPort != null).Select(x => x.GetShipPort).ToList();
	}
}
