// The rules the game rests on, through the first commit's own code (and the Virus class):
// the shipped data, the save strings, a country's infection, damage and healing, the three endings
// and the virus's levels.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts the host through GameTest, then calls the game's methods directly and sets
/// StaticData's statics by hand to reach the case it checks, so the asserts see the rules without
/// the input that would normally lead there.
/// </summary>
public class RuleTests : GameTest
{
	// The game scene of a new game in that mode, loaded, the infection not started yet.
	static void LoadGameScene(int mode)
	{
		// A mode-0 game goes through the special offer first, so OfferClose comes before the mode;
		// difficulty is always 1 here, and the asserts stop the test early if 50 s were not enough
		// for the controller and main interface to exist.
		Start("click Play", "click OfferClose", "click Mode" + mode, "click Next", "click Difficulty1", "wait 50");
		Assert.NotNull(GameController.Instance);
		Assert.NotNull(Find("MainUI"));
	}

	static CountryMap Country(string name)
	{
		// Countries are looked up by their shipped Russian names as children of Map.
		return Find<CountryMap>("Map/" + name);
	}

	static void SetLevels(int[] levels, string text)
	{
		// Clearing first keeps levels from an earlier call out of this case; an empty text leaves
		// every level at 0, since RemoveEmptyEntries yields no pairs.
		Array.Clear(levels, 0, levels.Length);
		// Each pair is "index:level", so "0:3,5:1" sets levels[0] = 3 and levels[5] = 1; a
		// malformed pair or an index past the array's end throws.
		foreach (string pair in text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			levels[int.Parse(pair.Split(':')[0])] = int.Parse(pair.Split(':')[1]);
	}

	[Fact]
	public void TheShippedDataLoadsEveryCountryWithKnownNeighboursAndEveryPriceTable()
	{
		Start();
		Assert.True(StaticData.loaded);
		Assert.Equal(28, StaticData.Countries.Count);
		// Sorting the ids and comparing them with 0..27 proves they have no gaps and no
		// duplicates.
		Assert.Equal(Enumerable.Range(0, 28), StaticData.Countries.Values.Select(c => c.id).OrderBy(i => i));
		foreach (string name in new[] { "Индия", "США", "Центральная Африка", "Центральная Европа" })
			Assert.True(StaticData.Countries[name].population > 0m, name);
		Assert.Equal(1380000000m, StaticData.Countries["Индия"].population);
		// Assert.Equal compares the sequence, so the neighbours' order is part of the shipped data
		// checked here.
		Assert.Equal(new[] { "Пакистан", "Китай", "Юго-Восточная Азия" }, StaticData.Countries["Индия"].Neighbour);
		foreach (CountryInfo country in StaticData.Countries.Values)
		{
			Assert.NotEmpty(country.Neighbour);
			// Neighbours must be listed both ways; a neighbour name missing from Countries throws
			// instead of failing the assert.
			foreach (string neighbour in country.Neighbour)
				Assert.Contains(country.name, StaticData.Countries[neighbour].Neighbour);
		}

		Assert.Equal(21, StaticData.VirusAndAnidotModifications.Count);
		Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(3, StaticData.VirusAndAnidotModifications[i].Length));
		// Tables 0..19 hold three levels each and table 20 holds five.
		Assert.Equal(5, StaticData.VirusAndAnidotModifications[20].Length);
		ModData chain = StaticData.VirusAndAnidotModifications[Modification.chainFailure][1];
		// Boxing into object[] compares the price as an int and the other four values as exact
		// floats.
		Assert.Equal(new object[] { 9, 0f, 4f, 20f, 0.3f }, new object[] { chain.price, chain.infect, chain.sever, chain.letality, chain.Percent });
		Assert.Equal(28, StaticData.VirusAndAnidotModifications[20][4].price);
	}

	[Fact]
	public void SaveStringsGiveBackWhatTheyHeld()
	{
		LoadGameScene(0);
		// newGame is set false before saving so the assert after loading shows the saved flag, not
		// a default.
		StaticData.newGame = false;
		StaticData.FullPopulation = 7800000000m;
		StaticData.NowInfected = 1234567.25m;
		StaticData.NowHealthy = 7700000000m;
		StaticData.NowDead = 98765m;
		StaticData.NowDna = 42;
		StaticData.NowMoney = 7;
		StaticData.isVirusGame = true;
		StaticData.NowDate = new DateTime(2027, 3, 4, 5, 6, 7);
		StaticData.NowVirus.NameVirus = "Flu 2";
		StaticData.VirusProgress[Modification.aeros] = 2;
		StaticData.AntidotProgress[20] = 4;
		string save = StaticData.GetSaveString();
		// Every saved value is changed before loading, so the asserts below can pass only if
		// LoadFromString restored them.
		StaticData.SetClearGame();
		StaticData.isVirusGame = false;
		StaticData.NowDate = default(DateTime);
		StaticData.NowVirus.NameVirus = "other";
		StaticData.LoadFromString(save);
		// Saving again right after loading must reproduce the very same string.
		Assert.Equal(save, StaticData.GetSaveString());
		Assert.False(StaticData.newGame);
		Assert.Equal(1234567.25m, StaticData.NowInfected);
		Assert.Equal(new DateTime(2027, 3, 4, 5, 6, 7), StaticData.NowDate);
		Assert.Equal("Flu 2", StaticData.NowVirus.NameVirus);
		Assert.Equal(20, StaticData.VirusProgress.Length);
		Assert.Equal(21, StaticData.AntidotProgress.Length);
		Assert.Equal(2, StaticData.VirusProgress[Modification.aeros]);
		Assert.Equal(4, StaticData.AntidotProgress[20]);

		// A country: counts, airport and port status (2 = closed) and money given.
		CountryMap india = Country("Индия");
		// Fields are split on '*', and halves such as 1000.5 must survive the decimal round trip.
		string line = "Индия*1000.5*1379998999.5*3*2*2*11";
		india.LoadFromStringMass(line.Split('*'));
		Assert.Equal(line, india.GetSaveString());
		Assert.Equal(RegionStatus.Close, india.NowAirStatus);
		Assert.Equal(StaticData.Sprites["VAIRCLOSE"], india.GetAirport.GetComponent<Image>().sprite);
		Assert.Equal(StaticData.Sprites["VSHIPCLOSE"], india.GetShipPort.GetComponent<Image>().sprite);
		// ResetData returns the country to no infected, its full population healthy, both statuses
		// 1 and no money.
		india.ResetData();
		Assert.Equal("Индия*0*1380000000*0*1*1*0", india.GetSaveString());
	}

	// The first infected country gets the mode's starting crowd; later ones, repeats and a stopped
	// game add nothing more than the one case.
	[Theory]
	[InlineData(0, 1)]
	[InlineData(1, 5000001)]
	public void InfectingACountryStartsWithTheModesCrowdOnce(int mode, int firstCount)
	{
		LoadGameScene(mode);
		Assert.Equal(mode, PlayerPrefs.GetInt("PlayMode", -1));
		CountryMap india = Country("Индия"), china = Country("Китай"), japan = Country("Япония");
		decimal healthy = StaticData.NowHealthy;
		// While the game is stopped InfectCountry does nothing, so Japan stays uninfected.
		StaticData.NowGameStatus = GameStatus.Stop;
		japan.InfectCountry();
		Assert.False(japan.isInfected);

		StaticData.NowGameStatus = GameStatus.Start;
		india.InfectCountry();
		// Mode 1 starts with 5000001 cases, leaving India 1380000000 − 5000001 = 1374999999
		// healthy; mode 0 starts with one case.
		Assert.Equal(firstCount, india.NowInfected);
		Assert.Equal(1380000000m - firstCount, india.NowHealthy);
		// A repeat on India changes nothing, and China, as a later country, gets one case.
		india.InfectCountry();
		china.InfectCountry();
		Assert.Equal(firstCount, india.NowInfected);
		Assert.Equal(1m, china.NowInfected);
		Assert.Equal(firstCount + 1m, StaticData.NowInfected);
		Assert.Equal(healthy - firstCount - 1m, StaticData.NowHealthy);
		Assert.Equal(2, GameController.Instance.GetInfectedCountries());
	}

	// A day's damage: infection grows by 0.09 % of (population + infected) × infectivity, capped
	// at the healthy; deaths wait for a lethal level and 5 % infected; healing gives back 1 % a day.
	[Fact]
	public void DamageInfectsKillsOnlyWhenLethalAndHealingGivesBack()
	{
		LoadGameScene(0);
		GameController gc = GameController.Instance;
		CountryMap india = Country("Индия"), australia = Country("Австралия");
		// A country that was never infected takes no damage.
		australia.CaclulateDamage(gc);
		Assert.Equal(0m, australia.NowInfected);

		india.InfectCountry();
		india.CaclulateDamage(gc);
		// Worked number: with infectivity 1, 1380000001 × 0.0009 = 1242000.0009 new cases, plus
		// the one case already there.
		Assert.Equal(1m + 1380000001m * 0.0009m, india.NowInfected);
		for (int day = 0; day < 60; day++)
			india.CaclulateDamage(gc);
		// More than 5 % infected, 69000000 cases, still kills nobody while no lethal level is
		// bought.
		Assert.True(india.NowInfected > 1380000000m / 20);
		Assert.Equal(0m, india.NowDead);

		SetLevels(StaticData.VirusProgress, "0:3,1:3,5:1");
		// VirusChange must run after the levels are set so that NowVirus recomputes its values
		// from them.
		StaticData.NowVirus.VirusChange();
		india.CaclulateDamage(gc);
		Assert.True(india.NowDead > 0m);
		// The 400-day bound stops the loop even if the healthy count never reaches zero.
		for (int day = 0; day < 400 && india.NowHealthy > 0m; day++)
			india.CaclulateDamage(gc);
		Assert.Equal(0m, india.NowHealthy);
		// Rounding to six places absorbs the decimal remainders of the daily fractions.
		Assert.Equal(india.FullPopulation, Math.Round(india.NowInfected + india.NowDead, 6));
		Assert.Equal(StaticData.FullPopulation, Math.Round(StaticData.NowHealthy + StaticData.NowInfected + StaticData.NowDead, 6));

		decimal infected = india.NowInfected;
		india.CaclulateHealing(gc);
		// From zero healthy, one day's healing gives back 1 % of the full population: 1380000000 ×
		// 0.01 = 13800000.
		Assert.Equal(infected - 13800000m, india.NowInfected);
		Assert.Equal(13800000m, india.NowHealthy);
		australia.CaclulateHealing(gc);
		Assert.Equal(australia.FullPopulation, australia.NowHealthy);
	}

	// isEndGame: all dead → win (1); cure at 100 % → lose (0); virus died out → lose (2); otherwise,
	// or once the game stopped, nothing.
	[Theory]
	[InlineData("all dead", "win 1")]
	[InlineData("cure done", "lose 0")]
	[InlineData("died out", "lose 2")]
	[InlineData("spreading", "")]
	[InlineData("stopped", "")]
	public void EndOfTheGameHasThreeEndings(string state, string ending)
	{
		LoadGameScene(0);
		string got = "";
		// The handlers record the ending as text, so got stays empty when neither event fires.
		GameController.Instance.WinEvent += v => got = "win " + v;
		GameController.Instance.LoseEvent += v => got = "lose " + v;
		decimal all = StaticData.FullPopulation;
		StaticData.NowGameStatus = state == "stopped" ? GameStatus.Stop : GameStatus.Start;
		StaticData.NowInfected = state == "spreading" ? 1000m : 0m;
		StaticData.NowDead = state == "all dead" || state == "stopped" ? all : 500m;
		// Healthy is derived so that the three counts always add up to the full population.
		StaticData.NowHealthy = all - StaticData.NowDead - StaticData.NowInfected;
		StaticData.VirusProgress[0] = 2;
		// With level 2 bought for the virus, an antidote of 2 covers it fully (cure done), while 1
		// leaves it unfinished.
		StaticData.AntidotProgress[0] = state == "cure done" ? 2 : 1;
		GameController.Instance.isEndGame();
		Assert.Equal(ending, got);
	}

	// Virus: active levels are [antidote, bought + start), at most 3; infectivity starts at 1;
	// lethality needs a lethal level; cure progress is the covered share × research speed, capped at 1.
	[Theory]
	[InlineData("", "", "", 1f, "Индия", 1f, 0f, 0f)]
	[InlineData("0:2", "", "", 1f, "Индия", 3f, 0f, 0f)]
	[InlineData("5:1", "", "", 1f, "Индия", 1f, 2f, 0f)]
	[InlineData("5:1", "", "5:1", 1f, "Индия", 1f, 0f, 1f)]
	[InlineData("0:1", "0:1", "0:1", 1f, "Индия", 2f, 0f, 0.4f)]
	[InlineData("0:3", "0:1", "", 1f, "Индия", 5f, 0f, 0f)]
	[InlineData("13:1", "", "", 1f, "Россия", 1f, 0f, 0f)]
	[InlineData("0:3,1:3,5:2,13:1", "", "0:3,1:3,5:2,13:1", 1.25f, "Индия", 1f, 0f, 1f)]
	public void VirusLevelsGiveInfectivityLethalityAndCureProgress(string bought, string start, string antidote, float research,
		string country, float infectivity, float lethality, float cure)
	{
		Start();
		SetLevels(StaticData.VirusProgress, bought);
		SetLevels(StaticData.VirusProgressForStart, start);
		SetLevels(StaticData.AntidotProgress, antidote);
		StaticData.SpeedMedicalResearch = research;
		// A fresh Virus reads the progress arrays set above only when VirusChange runs.
		Virus virus = new Virus();
		virus.VirusChange();
		float inf, non, dead;
		virus.GetStrongInfectivityForCounty(StaticData.Countries[country], out inf, out non, out dead);
		Assert.Equal(infectivity, inf, 4);
		Assert.Equal(lethality, dead, 4);
		// The exact ends 0 and 1 come from the cap and are compared without tolerance; other
		// values match to four places.
		if (cure == 0f || cure == 1f)
			Assert.Equal(cure, virus.GetPerNowCurrentModifi());
		else
			Assert.Equal(cure, virus.GetPerNowCurrentModifi(), 4);
		// The total infectivity is never below that of any single country.
		Assert.True(virus.GetFullInfectivity() >= inf);
	}
}
