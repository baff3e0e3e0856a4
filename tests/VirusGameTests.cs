// The game scene driven through the host: start of the infection, spread and deaths, continue a
// saved game.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the game with host command strings (click, wait, type, send, key) and then
/// checks StaticData's statics and scene objects found by path; the world lives in statics, so
/// these tests run one at a time and each one starts again with Start.
/// </summary>
public class VirusGameTests : GameTest
{
	// Menu → mode → difficulty → map loaded → virus named "Flu" → daily bonus taken.
	static string[] NewVirusGame(int mode)
	{
		// The mode number is appended to "Mode", so mode 2 clicks the button "Mode2". The "wait
		// 50" after the difficulty gives the game scene time to load its map before the virus-name
		// input is typed into. The sequence ends after the bonus is taken, with no country chosen
		// yet.
		return new[] { "click Play", "click OfferClose", "click Mode" + mode, "click Next", "click Difficulty1", "wait 50",
			"type VirusNameInput Flu", "click VirusNameOK", "wait 1", "click BonusTake", "wait 1" };
	}

	/// <summary>
	/// Countries are found under "Map/" by their StaticData.Countries keys (such as "Индия"), not
	/// by the translated captions the panels show.
	/// </summary>
	static CountryMap Country(string name)
	{
		return Find<CountryMap>("Map/" + name);
	}

	/// <summary>
	/// Returns every Image under ForSelecting, lit or not; callers pick out the visible ones by
	/// alpha.
	/// </summary>
	static Image[] Glows()
	{
		return Find("ForSelecting").GetComponentsInChildren<Image>().ToArray();
	}

	// Mode 0: the player picks the country and taps its "play" popup.
	[Fact]
	public void ClickingACountryAndItsPlayPopupStartsTheInfection()
	{
		Start(NewVirusGame(0));
		Assert.Equal("game", SceneManager.GetActiveScene().name);
		// No country is infected yet, so the world counter is exactly zero.
		Assert.Equal(0m, StaticData.NowInfected);

		// Clicking a country only selects it: the panel shows its translated name, zero counts and
		// a full healthy bar. The infection starts only when the popup is tapped.
		Do("click Индия", "wait 0.2");
		Assert.Equal("India", Find<Text>("VirusPanel/CountryName").text);
		Assert.Equal("0", Find<Text>("VirusPanel/Infected").text);
		Assert.Equal("0", Find<Text>("VirusPanel/Dead").text);
		Assert.Equal(1f, Find<Image>("VirusPanel/DownBar/DownBarHealthy").fillAmount);
		// Four samples 0.1 s apart. Each sample must show exactly one glow with alpha above zero,
		// and the alphas must differ across the samples, which a steady highlight would not do.
		float[] alphas = new float[4];
		for (int i = 0; i < alphas.Length; i++)
		{
			Do("wait 0.1");
			Image[] lit = Glows().Where(g => g.color.a > 0f).ToArray();
			Assert.Single(lit);
			alphas[i] = lit[0].color.a;
		}
		Assert.True(alphas.Distinct().Count() > 1, "the chosen country blinks");
		// The selection also spawns a play popup of type VPINPLAY that is tied to India, and India
		// stays uninfected until that popup is tapped.
		Popup play = Find<Popup>("ForPopups/popup(Clone)");
		Assert.Equal(PopupType.VPINPLAY, play.myType);
		Assert.Same(Country("Индия"), play.country);
		Assert.False(Country("Индия").isInfected);

		Assert.Equal("", Find<Text>("NewsBar/News").text);
		// before is used to measure the game days that five seconds move the date on: at least
		// three.
		DateTime before = StaticData.NowDate;
		Do("click popup(Clone)", "wait 5");
		CountryMap india = Country("Индия");
		Assert.True(india.isInfected);
		Assert.True(StaticData.NowInfected > 1m, "days pass and the infected rise");
		Assert.True((StaticData.NowDate - before).TotalDays >= 3);
		// The panel texts are compared using the same format strings: the date as day without a
		// leading zero, two-digit month and four-digit year, and the counts with thousands
		// grouping in the current culture.
		Assert.Equal(string.Format("{0:d.MM.yyyy}", StaticData.NowDate), Find<Text>("VirusPanel/Date").text);
		Assert.Equal(string.Format("{0:#,##0}", india.NowInfected), Find<Text>("VirusPanel/Infected").text);
		Assert.NotEqual("", Find<Text>("NewsBar/News").text);
	}

	// With spread, sea and air levels and a little lethality bought, the days carry the
	// virus to the neighbours and over the routes, close ports and kill; the world window sums it up.
	[Fact]
	public void DaysSpreadTheVirusOverLandSeaAndAirThenPortsCloseAndPeopleDie()
	{
		Start(NewVirusGame(0));
		// The levels are written straight into VirusProgress, with nothing bought, and VirusChange
		// is then called on the current virus before the infection starts.
		foreach (int id in new[] { Modification.speedingVirus, Modification.contagiousness, Modification.incubationPeriod,
			Modification.aeros, Modification.immuneSystem, Modification.mutations })
			StaticData.VirusProgress[id] = 3;
		StaticData.VirusProgress[Modification.chainFailure] = 1;
		StaticData.VirusProgress[Modification.paralyze] = 1;
		StaticData.VirusProgress[Modification.limitPatientsKill] = 2;
		StaticData.NowVirus.VirusChange();
		// Speed5 raises the game speed, so the forty half-second waits below cover many game days.
		Do("click Индия", "click popup(Clone)", "click Speed5", "wait 0.5");
		CountryMap india = Country("Индия");
		// ForShips and ForAirplanes hold the ship and plane objects. An active child counts as
		// under way. A ship that was seen active and is later inactive counts as docked.
		Transform ships = Find("ForShips").transform, planes = Find("ForAirplanes").transform;
		var sailing = new System.Collections.Generic.HashSet<GameObject>();
		bool docked = false, carrier = false, flew = false;
		decimal firstInfected = StaticData.NowInfected;
		for (int i = 0; i < 40; i++)
		{
			Do("wait 0.5");
			// Each pass scans both containers. A red sprite sets carrier, any active plane sets
			// flew, and active ships are recorded in sailing so that they can later be caught
			// arriving.
			foreach (Transform t in Enumerable.Range(0, ships.childCount).Select(ships.GetChild).Concat(Enumerable.Range(0, planes.childCount).Select(planes.GetChild)))
			{
				if (t.gameObject.activeSelf)
				{
					carrier |= t.GetComponent<SpriteRenderer>().color == Color.red;
					flew |= t.parent == planes;
					if (t.parent == ships)
						sailing.Add(t.gameObject);
				}
				else if (sailing.Contains(t.gameObject))
					docked = true;
			}
		}
		// The game must still be running after the loop, neither won nor lost.
		Assert.Equal(GameStatus.Start, StaticData.NowGameStatus);
		// The total must grow more than tenfold from the count taken half a second after the
		// infection started; for example, 5 at the start must exceed 50.
		Assert.True(StaticData.NowInfected > firstInfected * 10, "the infected rise");
		// landOnly keeps India's neighbours that have neither an airport nor a ship port, so an
		// infected one can only have been reached over land.
		CountryMap[] landOnly = india.GetNeighbour.Select(Country).Where(c => c.GetAirport == null && c.GetShipPort == null).ToArray();
		Assert.Contains(landOnly, c => c.isInfected);
		Assert.True(flew && sailing.Count > 0, "planes and ships fly");
		Assert.True(docked, "a ship arrives (ShipPortsController.ENDFUNC)");
		Assert.True(carrier, "a plane or ship carries the virus");
		// At least one airport or ship-port image must show the closed sprite from
		// StaticData.Sprites.
		Assert.Contains(Find("ForAirports").GetComponentsInChildren<Image>().Select(x => x.sprite).Concat(Find("ForShipPorts").GetComponentsInChildren<Image>().Select(x => x.sprite)),
			x => x == StaticData.Sprites["VAIRCLOSE"] || x == StaticData.Sprites["VSHIPCLOSE"]);
		Assert.True(india.NowDead > 0m && StaticData.NowDead > 0m);
		Assert.Equal(string.Format("{0:#,##0}", india.NowDead), Find<Text>("VirusPanel/Dead").text);
		Assert.NotEqual(Color.white, india.GetComponent<Image>().color);

		// The overall tab's totals must match the statics. The countries tab must list every
		// country under its translated name, and both lists are sorted first because the row order
		// is not checked.
		Do("click World", "click WorldOverallTab");
		Assert.Equal(string.Format("{0:#,##0}", StaticData.NowInfected), Find<Text>("WorldInfected").text);
		Assert.Equal(string.Format("{0:#,##0}", StaticData.NowDead), Find<Text>("WorldDead").text);
		Do("click WorldCountriesTab");
		Text[] names = Find("CountriesTable/TableRows").GetComponentsInChildren<Text>().Where(x => x.name == "RowName").ToArray();
		Assert.Equal(StaticData.Countries.Keys.Select(Translator.Trans).OrderBy(x => x), names.Select(x => x.text).OrderBy(x => x));
		Text indiaRow = names.Single(x => x.text == "India");
		// The infected count is the second child (index 1) of the row that holds India's name.
		Assert.Equal(string.Format("{0:#,##0}", india.NowInfected), indiaRow.transform.parent.GetChild(1).GetComponent<Text>().text);
		Do("click WorldClose");
	}

	// The airplanes: only a plane that leaves an infected country may carry the virus (red).
	[Fact]
	public void OnlyPlanesFromInfectedCountriesCarryTheVirus()
	{
		Start(NewVirusGame(0));
		// The chained assignment sets both air transmission and contagiousness to level 3.
		StaticData.VirusProgress[Modification.aeros] = StaticData.VirusProgress[Modification.contagiousness] = 3;
		StaticData.NowVirus.VirusChange();
		Do("click Индия", "click popup(Clone)", "click Speed5");
		Airport[] airports = Find("Map").GetComponentsInChildren<Airport>();
		Transform planes = Find("ForAirplanes").transform;
		var flying = new System.Collections.Generic.HashSet<Transform>();
		int carriers = 0, fromHealthy = 0;
		// Each pass waits zero seconds, so planes are checked almost as soon as they appear.
		for (int i = 0; i < 2400; i++)
		{
			Do("wait 0");
			// flying holds the planes seen active. A plane is removed when it goes inactive, so
			// its next flight is counted as new.
			foreach (Transform plane in planes)
			{
				if (!plane.gameObject.activeSelf)
					flying.Remove(plane);
				else if (flying.Add(plane))
				{
					// The departure is taken as the airport nearest, by squared distance, to where
					// the plane is first seen on this flight.
					Airport start = airports.OrderBy(a => (a.transform.position - plane.position).sqrMagnitude).First();
					bool red = plane.GetComponent<SpriteRenderer>().color == Color.red;
					carriers += red ? 1 : 0;
					fromHealthy += start.CountryInfected ? 0 : 1;
					// The rule under test: a red plane never leaves from an airport of an
					// uninfected country.
					Assert.False(red && !start.CountryInfected, "a plane from healthy " + start.transform.parent.name + " carries the virus");
				}
			}
		}
		// Both counts must be above zero, so the rule was exercised with carriers and with
		// departures from healthy countries.
		Assert.True(carriers > 0 && fromHealthy > 0, carriers + " carriers, " + fromHealthy + " from healthy countries");
	}

	// Save & exit from the in-game menu; after a restart Play offers new/load, and Load brings
	// back the countries, counters, date, virus name and progress.
	[Fact]
	public void SaveAndExitThenLoadAfterARestartContinuesTheGame()
	{
		Start(NewVirusGame(0));
		// Contagiousness is set before the save so that the load can be checked for bringing it
		// back.
		StaticData.VirusProgress[Modification.contagiousness] = 2;
		Do("click Индия", "click popup(Clone)", "wait 5");
		// India's save string, the counters and the date taken here are what the load must restore
		// exactly.
		string india = Country("Индия").GetSaveString();
		decimal infected = StaticData.NowInfected, healthy = StaticData.NowHealthy;
		int dna = StaticData.NowDna;
		DateTime date = StaticData.NowDate;
		Do("click Menu", "click SaveExit", "click DialogYes", "wait 2");
		Assert.Equal("menu", SceneManager.GetActiveScene().name);

		// A new run of the program: the game's statics start empty, the save lives in PlayerPrefs.
		StaticData.SetClearGame();
		StaticData.NowDate = default(DateTime);
		StaticData.NowVirus.NameVirus = null;
		Start("click Play");
		Assert.NotNull(Find("NewLoadPanel/New"));
		Do("click Load", "wait 45");
		// Loading can take longer than the 45 s wait, so this loop waits up to 100 more steps of
		// 0.1 s for MainUI.
		for (int i = 0; i < 100 && Find("MainUI") == null; i++)
			Do("wait 0.1");
		Assert.Equal("game", SceneManager.GetActiveScene().name);
		Assert.NotNull(Find("MainUI"));
		Assert.Equal(india, Country("Индия").GetSaveString());
		Assert.Equal(infected, StaticData.NowInfected);
		Assert.Equal(healthy, StaticData.NowHealthy);
		Assert.Equal(dna, StaticData.NowDna);
		// The dates are compared as strings, so differences below the default string's resolution
		// do not count.
		Assert.Equal(date.ToString(), StaticData.NowDate.ToString());
		Assert.Equal("Flu", StaticData.NowVirus.NameVirus);
		Assert.Equal(2, StaticData.VirusProgress[Modification.contagiousness]);
		Assert.Equal(string.Format("{0:d.MM.yyyy}", date), Find<Text>("VirusPanel/Date").text);
		Do("wait 3");
		// Three more seconds must move the loaded game's date on.
		Assert.True(StaticData.NowDate > date, "the loaded game runs on");
	}

	// The paid modes start by themselves in their country, with their starting levels and
	// cure speed.
	[Theory]
	[InlineData(2, "Индия", Modification.aeros, 1f)]
	[InlineData(4, "США", Modification.advertisingVirus, 1.25f)]
	[InlineData(5, "Центральная Африка", Modification.liquidVace, 1f)]
	public void PaidModesStartByThemselvesInTheirCountry(int mode, string country, int startLevel, float research)
	{
		Start();
		// The store's third non-consumable is marked bought before the mode is picked; the
		// locked-mode test shows that Mode2 is not stored without it.
		DDDStoreManager.Instance.nonconsumables[2].bought = true;
		Do(NewVirusGame(mode));
		// The chosen mode is kept in PlayerPrefs "PlayMode". The mode's starting upgrade must be
		// at level 1 and the cure speed must equal the inline value; for example, mode 4 starts in
		// the USA at 1.25.
		Assert.Equal(mode, PlayerPrefs.GetInt("PlayMode", 0));
		Assert.Equal(1, StaticData.VirusProgressForStart[startLevel]);
		Assert.Equal(research, StaticData.SpeedMedicalResearch);
		Assert.True(Country(country).isInfected);
		// Exactly one country is infected, the mode's own, with no click from the player.
		Assert.Equal(new[] { country }, Find("Map").GetComponentsInChildren<CountryMap>().Where(c => c.isInfected).Select(c => c.name));
		DateTime before = StaticData.NowDate;
		Do("wait 3");
		Assert.True(StaticData.NowDate > before, "days pass by themselves");
	}

	// A saved game with no infected country loaded while PlayMode is a paid mode: the game's
	// processes start and run on without an infected country (DNA and money find none).
	[Fact]
	public void ALoadedGameWithNoInfectedCountryRunsWithoutErrors()
	{
		Start(NewVirusGame(0));
		DDDStoreManager.Instance.nonconsumables[2].bought = true;
		// The save is a mode-0 game in which no country was chosen. New → Mode2 → ModeBack then
		// stores PlayMode 2 without starting a game, so the load below runs that save under a paid
		// mode.
		Do("click Menu", "click SaveExit", "click DialogYes", "wait 2", "click Play", "click New", "click Mode2", "click ModeBack");
		Assert.Equal(2, PlayerPrefs.GetInt("PlayMode", 0));
		string errors = "";
		// Only messages of type Exception are collected. The handler is removed in finally so that
		// it does not stay attached if the load throws.
		Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) errors += text + "\n"; };
		Application.logMessageReceived += log;
		try { Do("click Load", "wait 65"); }
		finally { Application.logMessageReceived -= log; }
		Assert.Equal("", errors);
		// Loading must not infect anything: the count stays zero.
		Assert.Equal(0m, StaticData.NowInfected);
	}

	// A save loaded in the same run (Save & exit, then Play → Load) runs on: the virus reaches
	// new countries.
	[Fact]
	public void LoadInTheSameRunSpreadsToNewCountries()
	{
		Start(NewVirusGame(0));
		StaticData.VirusProgress[Modification.speedingVirus] = StaticData.VirusProgress[Modification.contagiousness] = 3;
		// The load happens in the same run, with the statics left as the game left them.
		Do("click Индия", "click popup(Clone)", "wait 1", "click Menu", "click SaveExit", "click DialogYes", "wait 2",
			"click Play", "click Load", "wait 50", "click Speed5");
		Assert.Equal(GameStatus.Start, StaticData.NowGameStatus);
		// The loop waits up to 60 s for a second infected country before the assertion.
		for (int i = 0; i < 60 && Find("Map").GetComponentsInChildren<CountryMap>().Count(c => c.isInfected) < 2; i++)
			Do("wait 1");
		Assert.True(Find("Map").GetComponentsInChildren<CountryMap>().Count(c => c.isInfected) > 1, "a second country is infected");
	}

	// A locked mode shown on the mode panel is never stored as PlayMode: Restart of a loaded game
	// starts the free mode, not the locked one.
	[Fact]
	public void ALockedModeStaysOutOfPlayModeAndRestartStartsTheFreeMode()
	{
		Start(NewVirusGame(0));
		// These are the same clicks as in the no-infected-country test, but nothing is marked
		// bought, and PlayMode stays 0.
		Do("click Menu", "click SaveExit", "click DialogYes", "wait 2", "click Play", "click New", "click Mode2", "click ModeBack");
		Assert.Equal(0, PlayerPrefs.GetInt("PlayMode", 0));
		// After the load and a confirmed Restart, the virus-name window shows and no country is
		// infected, unlike the paid modes, which start infected by themselves.
		Do("click Load", "wait 50", "click Menu", "click Restart", "click DialogYes", "wait 50");
		Assert.NotNull(Find("VirusNameWindow"));
		Assert.DoesNotContain(Find("Map").GetComponentsInChildren<CountryMap>(), c => c.isInfected);
	}
}
