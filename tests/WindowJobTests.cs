// Game windows through the host, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Window tests build a game step by step with the helpers below, then check window texts, statics
/// and the time scale. The later tests check the purchase and menu rules directly.
/// </summary>
public class WindowJobTests : GameTest
{
	/// <summary>
	/// Waits in half-second steps until done() holds or the seconds are used up, then calls done()
	/// once more, so a condition met on the last wait still counts; 15 s allows up to 30 waits.
	/// </summary>
	static bool Until(Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds && !done(); t += 0.5f)
			Do("wait 0.5");
		return done();
	}

	static void WaitLoaded()
	{
		Do("wait 1");
		// The scene switch alone is not enough: the LoadingScreen object must also be gone. The
		// limit is 90 s.
		Until(() => SceneManager.GetActiveScene().name == "game" && Find("LoadingScreen") == null, 90f);
	}

	// A new game of mode 0, difficulty 1, on the antidote side if asked; map loaded.
	static void LoadNewGame(bool antidote = false)
	{
		// When antidote is false, an empty command string stands in place of the PlayAtivirus send
		// to MainController.
		Start("click Play", "click Mode0", "click Next", "click Difficulty1", antidote ? "send MainController PlayAtivirus" : "");
		WaitLoaded();
	}

	// Virus "Flu", bonus taken (20 DNA) or declined, India infected.
	static void PlayVirus(bool bonus = true)
	{
		LoadNewGame();
		Do("type VirusNameInput Flu", "click VirusNameOK", "wait 1", "click TutorialClose", "wait 1");
		// A taken bonus plus the daily gift leaves 20 DNA. Declining leaves 0 DNA, which the
		// price-refusal test needs.
		Do(bonus ? new[] { "click BonusTake", "wait 1", "click DailyTake" } : new[] { "click BonusClose" });
		Do("wait 1", "click Индия", "wait 1", "click popup(Clone)", "wait 1");
	}

	static string Text(string path) { return Find<Text>(path).text; }

	/// <summary>
	/// Reads Image.enabled rather than whether the object is active; the speed buttons' Selected
	/// images are checked this way.
	/// </summary>
	static bool Shown(string image) { return Find<Image>(image).enabled; }

	[Fact]
	public void DnaPopupsPayWhenClickedShrinkUnclickedAndAutoplayCollectsThem()
	{
		PlayVirus();
		Popup infection = Find<Popup>("ForPopups/popup(Clone)");
		Assert.Equal("Индия", infection.country.name);
		int dna = StaticData.NowDna;
		Do("click popup(Clone)", "wait 1");
		// A clicked popup pays its IHaveCost in DNA.
		Assert.Equal(dna + infection.IHaveCost, StaticData.NowDna);

		Popup next = null;
		// The lambda assigns next as a side effect, so next holds the popup found when the wait
		// ended.
		Assert.True(Until(() => (next = Find<Popup>("ForPopups/popup(Clone)")) != null, 15f));
		dna = StaticData.NowDna;
		// A popup left unclicked for 30 s goes inactive and pays nothing.
		Do("wait 30");
		Assert.False(next.gameObject.activeSelf);
		Assert.Equal(dna, StaticData.NowDna);

		// Autoplay collects popups without clicks, so DNA must rise within 30 s.
		Do("click Autoplay");
		Assert.True(Until(() => StaticData.NowDna > dna, 30f));
	}

	[Fact]
	public void EvolvingBuysTheNextLevelWithDnaAndStartsTheCure()
	{
		PlayVirus();
		CountryInfo india = StaticData.Countries["Индия"];
		float inf0, sev0, let0, inf, sev, let;
		// The strengths for India before any purchase are kept for the comparison below.
		StaticData.NowVirus.GetStrongInfectivityForCounty(india, out inf0, out sev0, out let0);
		Do("click Disease", "wait 1", "click VirusMod0Level0");
		Assert.Equal("Acceleration I", Text("VirusModName"));
		Assert.Equal("4", Text("VirusPrice"));
		Do("click VirusBuy", "click VirusMod0Level1", "click VirusBuy", "click VirusSymptoms", "click VirusMod5Level0", "click VirusBuy");
		// 20 DNA minus 4 (Acceleration I), 8 (Acceleration II) and 5 (mod 5, level 0) leaves 3;
		// mod 0 reaches level 2 and mod 5 level 1.
		Assert.Equal(new[] { 2, 1, 20 - 4 - 8 - 5 }, new[] { StaticData.VirusProgress[0], StaticData.VirusProgress[5], StaticData.NowDna });
		StaticData.NowVirus.GetStrongInfectivityForCounty(india, out inf, out sev, out let);
		Assert.True(inf > inf0 && sev > sev0 && let > let0);

		Do("click VirusTransmission", "click VirusMod0Level2", "click VirusBuy");
		// The next level costs 12 but only 3 DNA is left, so the buy is refused: the level stays 2
		// and the DNA stays 3.
		Assert.Equal("12 2 3", Text("VirusPrice") + " " + StaticData.VirusProgress[0] + " " + StaticData.NowDna);

		Do("click VirusDiseaseClose", "click Speed5");
		Assert.True(Until(() => Text("NewsBar/News") == "Scientists have started work on a cure for Flu.", 30f));
		Assert.True(Until(() => StaticData.AntidotProgress.Sum() > 0, 60f));
		Do("wait 1");
		// The cure text is the cure fraction times 100 under "#,0", rounded to a whole number:
		// 0.237 shows as "24%".
		Assert.Equal(string.Format("{0:#,0}%", StaticData.NowVirus.GetPerNowCurrentModifi() * 100), Text("VirusPanel/CureText"));
	}

	[Fact]
	public void SpeedButtonsSetTheTimeScaleAndPauseFreezesDaysUntilContinue()
	{
		PlayVirus();
		Do("click Speed3");
		Assert.Equal(3f, Time.timeScale);
		// Only the image of the chosen speed is lit.
		Assert.Equal(new[] { false, false, true, false }, new[] { "Pause", "Speed1", "Speed3", "Speed5" }.Select(s => Shown(s + "Selected")));

		Do("click Pause", "wait 1");
		DateTime date = StaticData.NowDate;
		Do("wait 3");
		// While paused, three seconds leave the date unchanged.
		Assert.Equal(date, StaticData.NowDate);
		Assert.True(Shown("PauseSelected") && !Shown("Speed3Selected"));
		Do("click Continue", "wait 1");
		Assert.Null(Find("ContinueWindow"));
		// Continue closes its window and returns to the speed chosen before the pause, here 3.
		Assert.True(Time.timeScale == 3f && Shown("Speed3Selected") && !Shown("PauseSelected"));
		Do("wait 2");
		Assert.True(StaticData.NowDate > date);
	}

	// The first result stands; closing its message stops the game.
	[Theory]
	[InlineData("p0", "The cure is ready: mankind has defeated your virus.")]
	[InlineData("p1", "Victory! The virus has wiped out all mankind.")]
	[InlineData("p2", "The virus has died out: nobody is left to infect.")]
	public void GameOverShowsTheResultAndTheGameStopsWhenItCloses(string command, string message)
	{
		PlayVirus();
		// One result command is sent, then all three. The message must still be the first
		// result's.
		Do("send GameController " + command, "wait 1", "send GameController p0", "send GameController p1", "send GameController p2");
		Assert.Equal(message, Text("MessageText"));
		Do("click MessageClose", "wait 1");
		// Closing the message sets the status to Stop, and the date stops moving after that.
		Assert.True(Find("MessageWindow") == null && StaticData.NowGameStatus == GameStatus.Stop);
		DateTime date = StaticData.NowDate;
		Do("wait 3");
		Assert.Equal(date, StaticData.NowDate);
	}

	[Fact]
	public void InGameMenuAsksFirstAndSaveAndExitWritesTheSave()
	{
		PlayVirus();
		Do("click Menu", "wait 1", "click MenuMusic", "click MenuSound");
		// The menu's music and sound buttons both drop their static volumes to 0.
		Assert.Equal(new[] { 0f, 0f }, new[] { StaticData.Music, StaticData.Sound });
		Do("click Restart", "wait 1");
		Assert.Equal("Restart the game? The current game will be lost.", Text("MenuDialogText"));
		Do("click DialogNo", "wait 1");
		Assert.True(Find("MenuDialog") == null && Find("MenuButtons") != null && StaticData.NowInfected > 0);
		// Answering No to Restart closes only the dialog: the game goes on and no save is written.
		Assert.False(SavesController.current.HasSave());

		Do("click SaveExit", "wait 1");
		Assert.Equal("Save the game and go back to the menu?", Text("MenuDialogText"));
		Do("click DialogYes", "wait 2");
		Assert.Equal("menu", SceneManager.GetActiveScene().name);
		// The save string carries the virus name between '&' separators.
		Assert.Contains("&Flu&", SavesController.current.GetSaveGameString());
	}

	[Fact]
	public void DailyBonusGivesDnaOnceADayAndTheTutorialShowsOnlyInTheFirstGame()
	{
		LoadNewGame();
		Do("type VirusNameInput Flu", "click VirusNameOK", "wait 1");
		// In the first game the tutorial follows the name, then the bonus dialog. Taking both
		// gifts gives exactly 20 DNA, and the choose-country hint goes once India is clicked.
		Assert.NotNull(Find("TutorialWindow/Tutorial"));
		Do("click TutorialClose", "wait 1");
		Assert.NotNull(Find("BonusDialog"));
		Do("click BonusTake", "wait 1", "click DailyTake", "wait 1");
		Assert.Equal(20, StaticData.NowDna);
		Assert.NotNull(Find("ChooseCountryHint"));
		Do("click Индия", "wait 1");
		Assert.Null(Find("ChooseCountryHint"));

		Do("click Menu", "wait 1", "click Restart", "wait 1", "click DialogYes");
		WaitLoaded();
		Do("type VirusNameInput Flu", "click VirusNameOK", "wait 2");
		// After a Restart in the same run, neither the tutorial nor the bonus returns, and the DNA
		// stays 0.
		Assert.True(Find("TutorialWindow") == null && Find("BonusDialog") == null && StaticData.NowDna == 0);
	}

	[Fact]
	public void EmptyVirusNameGetsARandomOneRememberedAndShownInNews()
	{
		LoadNewGame();
		Do("type VirusNameInput ", "click VirusNameOK", "wait 1");
		string name = StaticData.NowVirus.NameVirus;
		// An empty name becomes "VP2-" followed by the current hour and one digit; at hour 14 that
		// is "VP2-14" plus a digit.
		Assert.Matches("^VP2-" + DateTime.Now.Hour + "[0-9]$", name);
		// The generated name is stored under the "NamesVirus" key.
		Assert.Equal(name, PlayerPrefsHelper.GetString("NamesVirus", ""));

		Do("click TutorialClose", "wait 1", "click BonusClose", "wait 1", "click Индия", "wait 1", "click popup(Clone)", "click Speed5");
		Assert.True(Until(() => Text("NewsBar/News").Contains(name), 60f));
	}

	[Fact]
	public void AfterThreeMinutesAVideoGivesTwentyDnaAndCancelResumes()
	{
		PlayVirus();
		Do("wait 170");
		Assert.Null(Find("VideoForMoney"));
		// The video offer is absent at 170 s and appears within the next 15 s.
		Assert.True(Until(() => Find("VideoForMoney") != null, 15f));
		int dna = StaticData.NowDna;
		Do("click VideoForMoney", "wait 1");
		Assert.True(Find("WatchVideoPanel") != null && Shown("PauseSelected"));
		// Console output is captured to see the ad line that accepting prints.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Do("click VideoAccept", "wait 1");
		Console.SetOut(console);
		Assert.Contains("Ad: interstitial shown", output.ToString());
		// Accepting the video pays 20 DNA; the offer had paused the game.
		Assert.Equal(dna + 20, StaticData.NowDna);
		Do("click Continue", "wait 1");

		// The next offer comes within 185 s. Cancel closes its window and resumes at speed 1.
		Assert.True(Until(() => Find("VideoForMoney") != null, 185f));
		Do("click VideoForMoney", "wait 1", "click VideoCancel", "wait 1");
		Assert.Null(Find("WatchVideoWindow"));
		Assert.True(Time.timeScale == 1f && Shown("Speed1Selected") && !Shown("PauseSelected"));
	}

	[Fact]
	public void AntidoteGameRunsItsDemoMailsSymptomsBuysWithMoneyAndHeals()
	{
		LoadNewGame(true);
		// The antidote side starts with the virus already spreading and shows no virus panel or
		// name window.
		Assert.True(Find("VirusPanel") == null && Find("VirusNameWindow") == null && StaticData.NowInfected > 0);
		// The demo starts more than ten days back at a time scale above 5, and it runs until the
		// date reaches today, when the bonus dialog shows.
		Assert.True(StaticData.NowDate < DateTime.Now.Date.AddDays(-10));
		Assert.True(Time.timeScale > 5f);
		AIController ai = Find<AIController>("AIController");
		// The AI virus holds every Transmission mod at level 1. Its symptom levels sum to the mail
		// count.
		Assert.All(ai.ModificationsVirus["Transmission"], m => Assert.Equal(1, StaticData.VirusProgress[m.id]));
		int symptoms = ai.ModificationsVirus["Symptoms"].Sum(m => StaticData.VirusProgress[m.id]);
		Assert.True(symptoms > 0);
		Assert.Equal(symptoms.ToString(), Text("MailCount"));

		Do("click TutorialClose", "click Speed5");
		Assert.True(Until(() => Find("BonusDialog") != null, 30f));
		Assert.Equal(DateTime.Now.Date, StaticData.NowDate.Date);
		Do("click BonusClose", "click Speed1", "click MailBox", "wait 1");
		Assert.StartsWith("Doctors report:", Text("Mail0/Message"));
		Do("click Mail0", "click MailClose");
		// Reading a mail lowers the count by one, but the save string still holds one
		// '|'-separated entry per mail, and reading the string twice gives the same text.
		Assert.Equal((symptoms - 1).ToString(), Text("MailCount"));
		string mail = GameController.Instance.GetSaveStringMailBox();
		Assert.Equal(symptoms, mail.Split('|').Length);
		Assert.Equal(mail, GameController.Instance.GetSaveStringMailBox());

		// A money popup pays its cost; the editor's GiveMoney command drops a big one.
		Assert.True(Until(() => Find("ForPopups/popup(Clone)") != null, 15f));
		Popup pop = Find<Popup>("ForPopups/popup(Clone)");
		// Money popups are not virus popups, and clicking one pays its IHaveCost in money.
		Assert.False(pop.forVirus);
		int money = StaticData.NowMoney;
		Do("click popup(Clone)", "wait 0.5");
		Assert.Equal(money + pop.IHaveCost, StaticData.NowMoney);
		// The dropped popup pays at least 500 once clicked.
		Do("send GameController GiveMoney", "wait 0.5", "click popup(Clone)", "wait 0.5");
		money = StaticData.NowMoney;
		Assert.True(money >= 500);
		Do("click Disease", "wait 1", "click AntidoteMod0Level0", "click AntidoteBuy", "click AntidoteDiseaseClose", "wait 1");
		// Antidote research level 0 costs 8 money.
		Assert.Equal(new[] { money - 8, 1 }, new[] { StaticData.NowMoney, StaticData.AntidotProgress[0] });
		Assert.NotEqual("0%", Text("AntidotePanel/CureText"));

		decimal infected = StaticData.NowInfected;
		// On this side p0 is the player's victory, and the infected count drops.
		Do("send GameController p0", "wait 3");
		Assert.StartsWith("Victory!", Text("MessageText"));
		Assert.True(StaticData.NowInfected < infected);
	}

	// A new antidote game's virus takes an earlier virus's name, and its news carry it.
	[Fact]
	public void AntidoteGameNamesItsVirusAfterAnEarlierOne()
	{
		Start();
		// The earlier name is stored before the antidote game starts, and the new virus takes it.
		SavesController.current.UpdateVirusNames("Flu");
		Do("click Play", "click Mode0", "click Next", "click Difficulty1", "send MainController PlayAtivirus");
		WaitLoaded();
		Do("click TutorialClose", "click Speed5");
		Assert.Equal("Flu", StaticData.NowVirus.NameVirus);
		Assert.True(Until(() => Text("NewsBar/News").Contains("Flu"), 90f));
	}

	// Rules: the price (antidote tab 0 costs twice); nothing bought when short.
	[Theory]
	[InlineData(false, "VirusTransmission", "VirusMod0Level0", "4")]
	[InlineData(true, "AntidoteResearch", "AntidoteMod0Level0", "8 M")]
	[InlineData(true, "AntidoteTreatment", "AntidoteMod4Level0", "4 M")]
	public void DiseaseWindowShowsThePriceAndRefusesWhenShort(bool antidote, string tab, string level, string price)
	{
		// Both paths start with 0 DNA or money, so a refused buy leaves the sum of the levels and
		// the currency at 0.
		if (antidote)
			LoadNewGame(true);
		else
			PlayVirus(false);
		string side = antidote ? "Antidote" : "Virus";
		Do("click TutorialClose", "click Disease", "wait 1", "click " + tab, "click " + level);
		// Antidote prices carry " M". Research level 0 costs 8, twice treatment level 0's 4.
		Assert.Equal(price, Text(side + "Price"));
		Do("click " + side + "Buy");
		int[] progress = antidote ? StaticData.AntidotProgress : StaticData.VirusProgress;
		Assert.Equal(0, progress.Sum() + (antidote ? StaticData.NowMoney : StaticData.NowDna));
	}

	// Rules: only the next level sells, a bought one not again.
	[Fact]
	public void DiseaseWindowSellsOnlyTheNextLevelOnce()
	{
		PlayVirus();
		Do("click Disease", "wait 1");
		DiseaseWindow window = Find<DiseaseWindow>("VirusDisease");
		// Level 1 before level 0: Buy is disabled, and calling Buy directly changes nothing.
		Find<ButtonModification>("VirusMod3Level1").Click();
		Assert.False(window.BuyButton.interactable);
		window.Buy();
		Do("click VirusMod3Level0", "click VirusBuy");
		Find<ButtonModification>("VirusMod3Level0").Click();
		Assert.False(window.BuyButton.interactable);
		window.Buy();
		// After level 0 is bought for 3, it cannot be bought again: level 1 and 17 DNA.
		Assert.Equal(new[] { 1, 20 - 3 }, new[] { StaticData.VirusProgress[3], StaticData.NowDna });
	}

	// Rules: confirmed restart gives a new game, confirmed load the save.
	[Fact]
	public void MenuRestartAndLoadReloadTheGameScene()
	{
		PlayVirus();
		Do("click Menu", "wait 1", "click SaveExit", "wait 1", "click DialogYes", "wait 2", "click Play", "click New",
			"click Mode0", "click Next", "click Difficulty1");
		WaitLoaded();
		// A new game named "Cold" is replaced by the confirmed LoadGame, which brings back the
		// saved "Flu" game with its infection.
		Do("type VirusNameInput Cold", "click VirusNameOK", "wait 1", "click Menu", "wait 1", "click LoadGame", "wait 1", "click DialogYes");
		WaitLoaded();
		Assert.True(StaticData.NowVirus.NameVirus == "Flu" && StaticData.NowInfected > 0);
		Do("click Menu", "wait 1", "click Restart", "wait 1", "click DialogYes");
		WaitLoaded();
		// A confirmed Restart gives a new game: the name window and zero infected.
		Assert.True(Find("VirusNameWindow") != null && StaticData.NowInfected == 0);
	}
}
