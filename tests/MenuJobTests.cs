// The menu driven through the host, then the rules it rests on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuJobTests : GameTest
{
	static DDDItemBase[] Items { get { return DDDStoreManager.Instance.nonconsumables; } }

	// Runs the lines and returns what the program printed meanwhile (ads, purchases).
	static string Printed(params string[] lines)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try { Do(lines); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	// A restart of the program: its statics start afresh and it reads the same PlayerPrefs file.
	void Restart()
	{
		new MenuJobTests();
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Host.Start();
	}

	[Fact]
	public void LockedModesShowTheLockAndNextOnOneStartsARefusedPurchase()
	{
		Start("click Play", "click OfferClose", "click Mode2");
		foreach (int mode in new[] { 2, 3, 4, 5 })
			Assert.NotNull(Find("Mode" + mode + "Lock"));
		Assert.NotNull(Find("ModeLocked"));
		string printed = Printed("click Next");
		Assert.Contains("Store: purchase of modes_bundle refused", printed);
		Assert.Contains("Ad: interstitial shown", printed);
		Assert.Null(Find("LevelPanel"));

		Items[0].bought = true;
		Do("wait 1.1", "click Mode3");
		Assert.Null(Find("Mode2Lock"));
		Assert.Null(Find("Mode3Lock"));
		Assert.NotNull(Find("Mode4Lock"));
		Assert.Null(Find("ModeLocked"));
		Do("click Next");
		Assert.NotNull(Find("LevelPanel"));
	}

	[Fact]
	public void ShopShowsPricesRefusesAPurchaseAndRestoresBehindALoadingOverlay()
	{
		Start("click Shop");
		Assert.Null(Find("MainPanel"));
		Assert.Equal("$0.99", Find<Text>("Price0").text);
		Assert.Equal("$1.49", Find<Text>("Price2").text);
		Assert.Null(Find("Offline1"));
		string printed = Printed("click ShopItem1");
		Assert.Contains("Store: purchase of modes_4_5 refused", printed);
		Assert.Contains("Ad: interstitial shown", printed);

		Do("click Restore", "wait 5");
		Assert.NotNull(Find("ShopLoading"));
		Do("wait 7");
		Assert.Null(Find("ShopLoading"));
		Do("click ShopClose");
		Assert.Null(Find("ShopPanel"));
		Assert.NotNull(Find("MainPanel"));
	}

	[Fact]
	public void SpecialOfferShowsOncePer90SecondsBuyIsRefusedAndCloseShowsAnAd()
	{
		Start("click Play");
		Assert.NotNull(Find("SpecialOfferPanel"));
		Assert.Contains("Store: purchase of modes_bundle refused", Printed("click OfferBuy"));
		Assert.Null(Find("SpecialOfferPanel"));
		Do("click ModeBack", "click Play");
		Assert.Null(Find("SpecialOfferPanel"));

		Do("wait 91", "click ModeBack");
		Assert.NotNull(Find("SpecialOfferPanel"));
		Assert.Contains("Ad: interstitial shown", Printed("click OfferClose"));
		Assert.Null(Find("SpecialOfferPanel"));
	}

	[Fact]
	public void SettingsAreSavedOnCloseAndBackAfterARestart()
	{
		Start("click Settings", "click Music", "slide SoundSlider 0.3", "click SettingsClose", "wait 1");
		Assert.Equal(0f, StaticData.Music);
		Assert.Equal(0f, UserSettings.MusicVolume);
		Assert.Null(Find("SettingsPanel"));

		Restart();
		Assert.Equal(0f, StaticData.Music);
		Assert.Equal(0.3f, StaticData.Sound);
		Do("click Settings");
		Assert.Equal(0f, Find<Slider>("MusicSlider").value);
		Assert.Equal(0.3f, Find<Slider>("SoundSlider").value);
		Assert.NotNull(Find("GSMusicOff"));
		Assert.NotNull(Find("GSSoundOn"));

		// Sound off: the game scene's looping ambience starts silent.
		Do("click Sound", "click SettingsClose", "click Play", "click OfferClose", "click Mode0", "click Next", "click Difficulty1", "wait 2");
		Assert.Equal(0f, Find<AudioSource>("Ambience").volume);
	}

	// The menu scene's template: hidden beside the game's menus, normal once the SDK is
	// ready; the music volume bar slid to 0 and back runs its music handlers, and leaves the
	// settings' event with its menu.
	[Fact]
	public void NMenuStaysHiddenAndRunsTheMusicHandlersOfTheVolumeBar()
	{
		Start();
		Assert.Equal(NMenu.NMenuState.Normal, NMenu.Instance.State);
		Assert.Null(Find("NPlay"));
		Assert.True(Find("MainPanel").activeInHierarchy);

		Do("click Settings", "slide GSMusicSlider 0");
		Assert.False(UserSettings.MusicEnabled);
		Do("slide GSMusicSlider 0.4");
		Assert.True(UserSettings.MusicEnabled);
		Assert.Equal(0.4f, UserSettings.MusicVolume);

		// Back in the menu after a game, the first menu's bar no longer follows the music setting.
		Do("click SettingsClose", "click Play", "click Next", "click Difficulty0", "wait 0.1", "send NGameMenu OnLost", "key escape", "wait 0.1");
		Assert.Equal("menu", SceneManager.GetActiveScene().name);
		Delegate handlers = (Delegate)typeof(UserSettings).GetField("MusicChanged", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		Assert.DoesNotContain(handlers.GetInvocationList(), h => h.Target is UnityEngine.Object && !(UnityEngine.Object)h.Target);
	}

	// The game scene's template: hidden, normal once loaded; the ad of the offer left open
	// into the game forces a pause (Escape ends it), so does the application's pause until it
	// comes back.
	[Fact]
	public void NGameMenuIsPausedByAnAdAndByTheApplicationsPause()
	{
		Start("click Play", "click Next", "click Difficulty0", "wait 0.2");
		Assert.Equal("game", SceneManager.GetActiveScene().name);
		Assert.Null(Find("NPause"));
		Assert.Equal(NGameMenu.NGameMenuState.Normal, NGameMenu.Instance.State);
		// The ad also pauses the game's days; the template's pause follows once they run again.
		Do("click OfferClose", "wait 0.2", "click Continue", "wait 0.2");
		Assert.Equal(NGameMenu.NGameMenuState.Pause, NGameMenu.Instance.State);
		Do("key escape", "wait 2");
		Assert.Equal(NGameMenu.NGameMenuState.Normal, NGameMenu.Instance.State);

		// The pause stops the game's time; the return brings back the speed it had.
		float speed = Time.timeScale;
		Do("app pause", "wait 5");
		Assert.Equal(NGameMenu.NGameMenuState.Pause, NGameMenu.Instance.State);
		Assert.True(CustomLevelLoader.AppPause);
		Assert.Equal(0f, Time.timeScale);
		Do("app resume");
		Assert.Equal(NGameMenu.NGameMenuState.Normal, NGameMenu.Instance.State);
		Assert.Equal(speed, Time.timeScale);
	}

	[Fact]
	public void DebugConsoleListsLogsTogglesTypesAndSavesTheLog()
	{
		string file = Path.Combine(Directory.GetCurrentDirectory(), "console_log.txt");
		Start("click Play", "click ModeImage");
		Transform items = Find("LogContainer").transform;
		int count = items.childCount;
		Assert.Equal("CheckVirus!", Logs().Last());

		Do("click BtnSetting");
		Assert.NotNull(Find("settingPanel"));
		Do("click Toggle#1", "click ModeImage");
		Assert.False(DeviceConsole.SETLOG["Log"]);
		Assert.Equal(count, items.childCount);
		try
		{
			Do("click BtnSave");
			Assert.Contains("CheckVirus!", File.ReadAllText(file));
		}
		finally { File.Delete(file); }
		Do("click BtnClose");
		Assert.Null(Find("settingPanel"));
	}

	// The texts of the console's log items.
	static string[] Logs()
	{
		return Find("LogContainer").GetComponentsInChildren<Text>().Where(t => t.name == "TextLoG").Select(t => t.text).ToArray();
	}

	[Fact]
	public void PromoBannerBuyIsRefusedAndGoesToTheMenu()
	{
		Scenes.PromoBanner = true;
		Start("wait 2.5");
		Assert.Null(Find("MainPanel"));
		Assert.Equal("The application will launch in 8", Find<UILabel>("BannerCountdown").text);
		string printed = Printed("click BannerBuy");
		Assert.Contains("Store: purchase of modes_bundle refused", printed);
		Assert.Contains("Ad: interstitial shown", printed);
		Assert.Null(Find("BannerPanel"));
		Assert.NotNull(Find("MainPanel"));
		Assert.Equal(1f, Time.timeScale);
	}

	// The rules: CheckModeLocked and CheckBuyedModes per bought item (entry 1 opens modes 4-5, the
	// bundle every mode).
	[Theory]
	[InlineData(1, true, false)]
	[InlineData(2, false, false)]
	public void ModeLocksFollowTheBoughtItem(int item, bool modes23Locked, bool modes45Locked)
	{
		Start();
		Items[item].bought = true;
		Do("click Play", "wait 1.1");
		foreach (int mode in new[] { 2, 3, 4, 5 })
			Assert.Equal(mode < 4 ? modes23Locked : modes45Locked, Find("Mode" + mode + "Lock") != null);
		Do("click Mode3");
		Assert.Equal(modes23Locked, Find("ModeLocked") != null);
		Do("click Mode5");
		Assert.Equal(modes45Locked, Find("ModeLocked") != null);
	}

	// CheckItem: the picture of a locked mode starts the bundle purchase; a free or bought mode's
	// does nothing.
	[Theory]
	[InlineData(0, false, false)]
	[InlineData(3, false, true)]
	[InlineData(5, false, true)]
	[InlineData(3, true, false)]
	public void ModePictureBuysTheBundleOnlyWhenLocked(int mode, bool bought, bool buys)
	{
		Start();
		Items[0].bought = bought;
		Do("click Play", "click Mode" + mode);
		Assert.Equal(buys, Printed("click ModeImage").Contains("Store: purchase of modes_bundle refused"));
	}

	// Store not initialised: offline icons in the shop; a purchase shows the no-internet panel for
	// 2 s, then the run's first interstitial, and only the first.
	[Fact]
	public void WithoutTheStoreTheShopIsOfflineAndAPurchaseShowsNoInternetFor2Seconds()
	{
		Environment.SetEnvironmentVariable("STORE_OFFLINE", "1");
		try { Start("click Shop"); }
		finally { Environment.SetEnvironmentVariable("STORE_OFFLINE", null); }
		Assert.NotNull(Find("Offline0"));
		Assert.NotNull(Find("Offline2"));
		Assert.Null(Find("Price0"));
		Do("click ShopClose", "click Play", "click OfferClose", "click Mode4", "click Next", "wait 1.5");
		Assert.NotNull(Find("NoInternetPanel"));
		Assert.Null(Find("LevelPanel"));
		Assert.Contains("Ad: interstitial shown", Printed("wait 0.6"));
		Assert.Null(Find("NoInternetPanel"));
		Do("click Next");
		Assert.NotNull(Find("NoInternetPanel"));
		Assert.DoesNotContain("Ad:", Printed("wait 2.1"));
		Assert.Null(Find("NoInternetPanel"));
	}

	// checkItems' bought branch (icon, no price, no purchase) and the bundle rule of the restore:
	// both items bought make the bundle bought and the loading overlay hide at the first check.
	[Fact]
	public void ShopShowsBoughtItemsAndRestoreCompletesTheBundle()
	{
		Start();
		Items[0].bought = Items[1].bought = true;
		Do("click Shop");
		Assert.NotNull(Find("Bought0"));
		Assert.Null(Find("Price0"));
		Assert.DoesNotContain("Store: purchase", Printed("click ShopItem0"));
		Do("click Restore", "wait 1.1");
		Assert.True(Items[2].bought);
		Assert.Null(Find("ShopLoading"));
		Assert.NotNull(Find("Bought2"));
	}

	// The offer's gate: never while the bundle is bought, however long since the last time.
	[Fact]
	public void SpecialOfferNeverShowsOnceTheBundleIsBought()
	{
		Start("click OfferClose");
		Items[2].bought = true;
		Do("click Play", "wait 91", "click ModeBack");
		Assert.Null(Find("SpecialOfferPanel"));
	}

	// Muting keeps the volume to give back: GameSettingPanel's music buttons (through
	// MusicVolumeBar) bring back the volume set before.
	[Fact]
	public void MusicMuteThenUnmuteGivesBackTheVolume()
	{
		Start("click Settings", "slide GSMusicSlider 0.3", "click GSMusicOn");
		Assert.Equal(0f, UserSettings.MusicVolume);
		Assert.Equal(0f, Find<UIProgressBar>("GSMusicSlider").value);
		Do("click GSMusicOff");
		Assert.Equal(0.3f, UserSettings.MusicVolume);
		Assert.Equal(0.3f, Find<UIProgressBar>("GSMusicSlider").value);
	}

	// NGameMenu's Escape on a result leaves for the menu.
	[Fact]
	public void EscapeOnAResultGoesToTheMenu()
	{
		Start("click Play", "click Next", "click Difficulty0", "wait 0.1", "send NGameMenu OnLost", "key escape", "wait 0.1");
		Assert.Equal("menu", SceneManager.GetActiveScene().name);
	}

	// The console's filter: with a word added and the filter on, only logs holding it are listed.
	[Fact]
	public void DebugConsoleFilterKeepsOnlyLogsWithAnEnabledWord()
	{
		Start("click BtnSetting", "type InputField Timer", "click Toggle#7");
		int count = Logs().Length;
		// The offer, shown again after 90 s, logs its timer; the mode picture logs "CheckVirus!".
		Do("click Play", "wait 91", "click ModeBack", "click Play", "click ModeImage");
		Assert.Equal(new[] { "Timer 90" }, Logs().Skip(count));

		// The filter's own key as a word is one more entry of the list.
		Do("click BtnSetting", "type InputField filter");
		Assert.True(DeviceConsole.SETFIL["filter"]);
		Assert.Equal(new[] { "Timer", "filter" }, Find("settingPanel").GetComponentsInChildren<Text>().Where(t => t.name == "Label" && t.transform.parent.parent.name == "Label").Select(t => t.text));
	}

	// The banner's buy without a store: the no-network popup freezes the countdown until tapped.
	[Fact]
	public void PromoBannerWithoutTheStoreShowsNoNetworkUntilTapped()
	{
		Scenes.PromoBanner = true;
		Start("wait 1.5");
		DDDStoreManager.Instance.inited = false;
		Do("click BannerBuy", "wait 3");
		Assert.NotNull(Find("BannerNoNet"));
		Assert.Equal("The application will launch in 9", Find<UILabel>("BannerCountdown").text);
		Do("click BannerNoNet");
		Assert.NotNull(Find("MainPanel"));
		Assert.Equal(1f, Time.timeScale);
	}
}
