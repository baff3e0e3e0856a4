// A new virus game, exit, map loading, quit saves and the map's camera, driven through the host's
// own scenes and input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HostJobTests : GameTest
{
	// A new game, with the difficulty rule (0/1/2 → 0.2/0.5/0.8) as its grouped cases.
	[Theory]
	[InlineData(0, 0, 0.2f, "Classic", "Infect the whole world, starting from any country.")]
	[InlineData(1, 1, 0.5f, "Fast virus", "The virus spreads faster from the start, but the cure comes sooner too.")]
	[InlineData(1, 2, 0.8f, "Fast virus", "The virus spreads faster from the start, but the cure comes sooner too.")]
	public void NewVirusGameLoadsTheGameWithTheChosenModeAndDifficulty(int mode, int difficulty, float nowDifficult, string name, string desc)
	{
		Start("click Play", "click OfferClose", "click Mode" + mode);
		Assert.Equal("Mode" + mode, Find<Image>("ModeImage").sprite.name);
		Assert.Equal(name, Find<Text>("ModeName").text);
		Assert.Equal(desc, Find<Text>("ModeDesc").text);
		Assert.Null(Find("ModeLocked"));

		Do("click Next");
		Assert.True(Find("LevelPanel").activeInHierarchy);
		Assert.Null(Find("GameModePanel"));

		StaticData.loadedGame = true;
		StaticData.NowDifficult = 0f;
		Do("click Difficulty" + difficulty, "wait 1");
		Assert.Equal("game", SceneManager.GetActiveScene().name);
		Assert.False(StaticData.loadedGame);
		Assert.True(StaticData.isVirusGame);
		Assert.Equal(nowDifficult, StaticData.NowDifficult);
		Assert.Equal(mode, PlayerPrefsHelper.GetInt("PlayMode", -1));
	}

	// The first exit asks to rate; vote goes to the store page (no page is known for this
	// build's bundle id), then the program ends.
	[Fact]
	public void ExitFirstAsksToRateThenVoteQuits()
	{
		Start("click Exit", "wait 1");
		Assert.True(Find("ExitWindow/PleasePanel").activeInHierarchy);
		Assert.Null(Find("ExitWindow/QuitPanel"));

		Do("click Vote", "wait 1");
		Assert.True(Engine.QuitRequested);
	}

	// The exit window's branches: cancel (button or Escape) returns to the menu; later exits ask
	// only whether to quit, and quit ends the program without the store page.
	[Fact]
	public void ExitAsksToRateOnlyTheFirstTimeAndCancelReturns()
	{
		Start("click Exit", "wait 1", "click PleaseCancel", "wait 1");
		Assert.Null(Find("ExitWindow"));
		Assert.True(Find("MainPanel").activeInHierarchy);

		Do("click Exit", "wait 1");
		Assert.True(Find("ExitWindow/QuitPanel").activeInHierarchy);
		Assert.Null(Find("ExitWindow/PleasePanel"));
		Do("key escape", "wait 1");
		Assert.Null(Find("ExitWindow"));
		Assert.False(Engine.QuitRequested);

		Do("click Exit", "wait 1");
		Assert.Null(Find("ExitWindow/PleasePanel"));
		string output = Output(() => Do("click Quit", "wait 1"));
		Assert.True(Engine.QuitRequested);
		Assert.DoesNotContain("OpenURL", output);
	}

	// The loading screen counts up with a tip, then the countries are set up and the
	// main interface shows.
	[Fact]
	public void MapLoadingShowsProgressAndTipsThenTheMainInterface()
	{
		string[] tips = Enumerable.Range(1, 10).Select(i => Localizator.GetString("vp_" + i)).ToArray();
		Start("click Play", "click OfferClose", "click Mode0", "click Next", "click Difficulty0", "wait 3");
		Assert.Null(Find("MainUI"));
		Assert.Matches(@"^[1-9]\d? %$", Find<Text>("LoadingText").text);
		float slider = Find<Slider>("LoadingSlider").value;
		Assert.InRange(slider, 0.01f, 0.5f);
		string tip = Find<Text>("LoadingHeader").text;
		Assert.Contains(tip, tips);
		Assert.DoesNotContain("", tips);

		Do("wait 10");
		Assert.True(Find<Slider>("LoadingSlider").value > slider);
		Assert.NotEqual(tip, Find<Text>("LoadingHeader").text);
		Assert.Contains(Find<Text>("LoadingHeader").text, tips);

		Do("wait 50");
		Assert.Null(Find("LoadingScreen"));
		Assert.True(Find("MainUI").activeInHierarchy);
		CountryMap[] countries = Find("Map").GetComponentsInChildren<CountryMap>();
		Assert.NotEmpty(countries);
		Assert.Equal(countries.Length, Find("Map/ForSelecting").transform.childCount);
		Assert.Equal(countries.Sum(c => c.FullPopulation), StaticData.FullPopulation);
		Assert.Equal(StaticData.FullPopulation, StaticData.NowHealthy);
	}

	// `quit` ends the program as the player does: OnApplicationQuit saves the running game, and the
	// next start loads it.
	[Fact]
	public void QuitSavesTheRunningGameAndTheNextStartLoadsIt()
	{
		Start("click Play", "click OfferClose", "click Mode0", "click Next", "click Difficulty1", "wait 50",
			"type VirusNameInput Flu", "click VirusNameOK", "wait 1");
		Assert.False(Host.Do("quit"));
		Assert.True(Engine.QuitRequested);

		StaticData.SetClearGame();
		StaticData.NowVirus.NameVirus = null;
		Start("click Play", "click Load", "wait 50");
		Assert.Equal("game", SceneManager.GetActiveScene().name);
		Assert.Equal("Flu", StaticData.NowVirus.NameVirus);
	}

	// CameraMoveScale: a finger dragged over the map moves the camera the other way; a pinch
	// zooms, clamped to 4..10, and the camera stays within the bounds of that zoom.
	[Fact]
	public void DragMovesTheCameraAndPinchZoomsWithinTheMapsBounds()
	{
		Start("click Play", "click OfferClose", "click Mode0", "click Next", "click Difficulty1", "wait 50");
		Transform camera = Camera.main.transform;
		Do("drag 8 0 -16 0");
		Assert.True(camera.position.x > 0.1f, "the camera follows the drag");
		Do("pinch 0 0 -50");
		Assert.Equal(6f, Camera.main.orthographicSize, 3);
		Do("pinch 0 0 -1000");
		Assert.Equal(10f, Camera.main.orthographicSize);
		Assert.Equal(new Vector2(-3f, 0f), (Vector2)camera.position);
	}

	static string Output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return writer.ToString();
	}
}
