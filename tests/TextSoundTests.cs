// Texts and sounds through the host: the language list, the news bar, sounds and music; then the
// rules they rest on: news placeholders, Translator's fallback, Sounder's silence.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TextSoundTests : GameTest
{
	// Menu → mode 0 → difficulty 1 → map loaded → virus "Flu" → tutorial closed → bonus taken.
	static readonly string[] NewVirusGame = { "click Play", "click OfferClose", "click Mode0", "click Next", "click Difficulty1", "wait 50",
		"type VirusNameInput Flu", "click VirusNameOK", "wait 1", "click TutorialClose", "wait 1", "click BonusTake", "wait 1", "click DailyTake", "wait 1" };

	// Runs the commands with Console.Out captured: the sound stand-in prints "Sound: <clip>".
	static string Printed(Action run)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { run(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	// The list in the settings window shows the table's languages; picking Russian
	// translates the texts and captions shown after.
	[Fact]
	public void PickingALanguageTranslatesTheTextsShownAfter()
	{
		Start("click Settings");
		UIPopupList list = Find<UIPopupList>("Language");
		Assert.Equal(new[] { "Russian", "English" }, list.items);
		Assert.Equal("English", list.value);

		Do("type Language Russian", "click SettingsClose", "click Play", "click OfferClose");
		Assert.Equal("Russian", Localization.language);
		Assert.Equal("Обычная игра", Find<Text>("Mode0Text").text);
		Assert.Equal("Далее", Find<Text>("NextText").text);
	}

	// After India's infection its event news and random news (one naming the virus) run
	// along the bar with the names filled in.
	[Fact]
	public void NewsRunAlongTheBarWithTheCountryAndVirusNames()
	{
		Start(NewVirusGame);
		Do("click Индия", "click popup(Clone)", "click Speed5");
		HashSet<string> shown = new HashSet<string>();
		string india = "India: the number of infected is growing fast.";
		for (int i = 0; i < 120 && !(shown.Contains(india) && shown.Any(n => n.Contains("Flu"))); i++)
		{
			Do("wait 1");
			shown.Add(Find<Text>("NewsBar/News").text);
		}
		Assert.Contains(india, shown);
		Assert.Contains(shown, n => n.EndsWith(" Flu."));
		Assert.True(shown.Count > 3, "random news run between");
		Assert.DoesNotContain(shown, n => n.Contains("<"));
	}

	// Bonus, taps (menu and game), popups and evolve sound through Sounder; the menu track,
	// then the game track play at the music volume; the track waits while the application is
	// paused and goes on when it comes back.
	[Fact]
	public void SoundsPlayAndTheMusicFollowsTheSceneTheVolumeAndThePause()
	{
		string sounds = Printed(() => Start("wait 2"));
		Assert.Contains("Sound: tap\n", Printed(() => Do("click Settings")));
		sounds += Printed(() =>
		{
			Do("slide MusicSlider 0.3", "click SettingsClose");
			Assert.True(Find<AudioSource>("MusicPlayer/menu_track").isPlaying);
			Assert.Equal(0.3f, Find<AudioSource>("MusicPlayer/menu_track").volume, 3);

			// Difficulty chosen: the game scene loads and its track takes over.
			Do(NewVirusGame.Take(5).Concat(new[] { "wait 2" }).ToArray());
			Assert.Null(Find("MusicPlayer/menu_track"));
			Assert.True(Find<AudioSource>("MusicPlayer/game_track").isPlaying);
			// The looping ambience takes the sound volume the settings window set (0.5) on its inspector volume 1.
			Assert.Equal(0.5f, Find<AudioSource>("Ambience").volume, 3);

			Do(NewVirusGame.Skip(5).ToArray());
			Do("click Индия", "click popup(Clone)", "wait 3", "click Disease", "click VirusMod0Level0", "click VirusBuy", "wait 1");
		});
		foreach (string clip in new[] { "menu_track", "game_track", "daily_bonus", "tap", "virus_popup_infect", "virus_evolve" })
			Assert.Contains("Sound: " + clip + "\n", sounds);
		AudioSource track = Find<AudioSource>("MusicPlayer/game_track");
		Assert.True(track.isPlaying);
		Assert.Equal(0.3f, track.GetComponent<CustomMusicSource>().MaxVolume, 3);
		UserSettings.SetMusicVolume(0.6f);
		Assert.Equal(0.6f, track.volume, 3);

		// The device pauses the app: the game menu pauses and the track waits; back, it fades in again.
		Do("app pause");
		Assert.Equal(NGameMenu.NGameMenuState.Pause, NGameMenu.Instance.State);
		Assert.True(track.GetComponent<CustomMusicSource>().Wait);
		Do("app resume", "wait 2");
		track = Find<AudioSource>("MusicPlayer/game_track");
		Assert.False(track.GetComponent<CustomMusicSource>().Wait);
		Assert.True(track.isPlaying);
		Assert.Equal(0.6f, track.volume, 3);
	}

	// Music switched off (NMenu's handler, as the volume bar calls it): the menu's track
	// fades out and stays silent, and the game's track starts silent.
	[Fact]
	public void MusicSwitchedOffStaysSilentInTheMenuAndFromTheGamesStart()
	{
		Start("wait 2", "send NMenu OnMusicEnabledButton_Click", "wait 3");
		AudioSource menu = Find<AudioSource>("MusicPlayer/menu_track");
		Assert.True(menu.GetComponent<CustomMusicSource>().Wait);
		Assert.Equal(0f, menu.volume);

		Do(NewVirusGame.Take(5).Concat(new[] { "wait 2" }).ToArray());
		AudioSource game = Find<AudioSource>("MusicPlayer/game_track");
		Assert.True(game.GetComponent<CustomMusicSource>().Wait);
		Assert.Equal(0f, game.volume);
	}

	// The looping ambience through the game menu's pause (Escape, and Escape again): paused
	// mid-clip it goes on from where it stopped; paused between two cycles, the loop goes on.
	[Fact]
	public void AmbienceGoesOnAfterThePause()
	{
		Start(NewVirusGame.Take(5).ToArray());
		AudioSource ambience = Find<AudioSource>("Ambience");
		Do("wait 0.1");
		float time = ambience.time;
		Assert.True(ambience.isPlaying && time > 0f);
		Do("key escape", "wait 1");
		Assert.False(ambience.isPlaying);
		Do("key escape");
		Assert.True(ambience.isPlaying && ambience.time >= time, "goes on at " + ambience.time + ", paused at " + time);

		Do("wait 5", "key escape", "wait 1", "key escape");
		Assert.Contains("Sound: virus_popup_infect\n", Printed(() => Do("wait 25")));
	}

	// The news (bar and queue) of the running game.
	static string[] News(NewsController news)
	{
		Queue<string> queue = (Queue<string>)typeof(NewsController).GetField("QueueNews", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(news);
		return new[] { Find<Text>("NewsBar/News").text }.Concat(queue).ToArray();
	}

	// News without a country take a random one; <plag> becomes one of the plague words.
	[Fact]
	public void NewsFillInARandomCountryAndAPlagueWord()
	{
		Start(NewVirusGame);
		Do("click Индия", "click popup(Clone)");
		NewsController news = Find<NewsController>("NewsController");
		news.WasLotInfectedCountry();
		for (int i = 0; i < 10; i++)
			news.WasLittleUnrest("США");

		string[] shown = News(news);
		Match lot = shown.Select(n => Regex.Match(n, "^(.+): thousands of people are already infected\\.$")).Single(m => m.Success);
		Assert.Contains(lot.Groups[1].Value, StaticData.Countries.Keys.Select(Translator.Trans));
		string[] unrest = shown.Where(n => n.StartsWith("USA: ")).ToArray();
		Assert.Equal(10, unrest.Length);
		Assert.All(unrest, n => Assert.Matches("^USA: (people are buying up masks and medicine|schools are closed because of the (epidemic|contagion|disease|pandemic))\\.$", n));
		Assert.Contains(unrest, n => n.Contains("schools"));
	}

	// Translator.Trans: the text in the current language, the key itself when the table lacks it.
	[Theory]
	[InlineData("Индия", "India")]
	[InlineData("NoSuchKey", "NoSuchKey")]
	[InlineData("", "")]
	public void TranslatorGivesTheTextOrTheKeyItself(string key, string text)
	{
		Start();
		Assert.Equal(text, Translator.Trans(key));
	}

	// Sounder stays quiet with the sound off, and for a clip it does not know.
	[Theory]
	[InlineData(false, "tap")]
	[InlineData(true, "NoSuchClip")]
	public void SounderPlaysNothingWithTheSoundOffOrAnUnknownClip(bool soundOn, string clip)
	{
		Start();
		UserSettings.SetSoundEnabled(soundOn);
		Assert.Equal("", Printed(() => Sounder.Instance.Play(clip)));
		Assert.DoesNotContain(Sounder.Instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying);
	}
}
