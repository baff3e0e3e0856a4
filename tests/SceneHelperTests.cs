// The scene helpers do their part, frame by frame, where the host places them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneHelperTests : GameTest
{
	static readonly string[] ToGame = { "click Play", "click Mode0", "click Next", "click Difficulty0" };

	// Menu: the title fades (CanvasTweenAlfa) and slides (CanvasTweenPosition) in, the music track
	// ramps up through its AudioFader, the sprite-less background is tinted (MissingImageColor) and
	// the title and the captions are translated (LocalizeUIText).
	[Fact]
	public void MenuFadesInTheTitleAndTheMusic()
	{
		Start();
		CanvasGroup title = Find<CanvasGroup>("Title");
		AudioSource music = Find<AudioSource>("MusicPlayer/menu_track");
		Assert.InRange(title.alpha, 0f, 0.1f);
		Assert.InRange(music.volume, 0f, 0.1f);
		Assert.NotNull(music.GetComponent<AudioFader>());

		Do("wait 0.5");
		Assert.InRange(title.alpha, 0.3f, 0.7f);
		Assert.InRange(music.volume, 0.2f, 0.6f);
		Assert.InRange(title.GetComponent<RectTransform>().anchoredPosition.y, 330f, 370f);

		Do("wait 1.5");
		Assert.Equal(1f, title.alpha);
		Assert.Equal(300f, title.GetComponent<RectTransform>().anchoredPosition.y, 3);
		Assert.Null(music.GetComponent<AudioFader>());
		Assert.Equal(music.GetComponent<CustomMusicSource>().MaxVolume, music.volume);
		Assert.Equal(Color.black, Find<Image>("Background").color);
		Assert.Equal(Translator.Trans("Title"), Find<Text>("TitleText").text);
		Assert.NotEqual("Title", Find<Text>("TitleText").text);
		Assert.Equal(Localizator.GetString("Shop"), Find<Text>("ShopText").text);
	}

	// The restore overlay's NURotator turns it at -180°/s while the store answers.
	[Fact]
	public void SpinnersTurnWhileTheyShow()
	{
		Start("click Shop", "click Restore", "wait 0.5");
		Assert.InRange(Find("ShopLoading").transform.eulerAngles.z, 250f, 290f);
		Do("wait 0.5");
		Assert.InRange(Find("ShopLoading").transform.eulerAngles.z, 160f, 200f);
	}

	// The loading screen's AnimateTrick shows the next virus sprite every 0.25 s and wraps round,
	// and its LoadingIndicator turns it at 180°/s; TransScriptNew translates the title.
	[Fact]
	public void LoadingScreenCyclesTheVirusSprites()
	{
		Start(ToGame);
		List<string> shown = new List<string>();
		for (int i = 0; i < 20; i++)
		{
			Sprite sprite = Find<Image>("LoadingVirus").sprite;
			if (sprite != null && (shown.Count == 0 || shown[shown.Count - 1] != sprite.name))
				shown.Add(sprite.name);
			Do("wait 0.05");
		}
		Assert.Equal(new[] { "Virus0", "Virus1", "Virus2", "Virus0", "Virus1" }, shown.Take(5));
		float angle = Find("LoadingVirus").transform.eulerAngles.z;
		Do("wait 0.5");
		// 31 frames: the wait's 30 and the command's own.
		Assert.Equal((angle + 31 * 3f) % 360f, Find("LoadingVirus").transform.eulerAngles.z, 1);
		// NULoadingLabel adds a dot to the translated title every third of a second, then starts over.
		List<string> titles = new List<string>();
		for (int i = 0; i < 8; i++)
		{
			titles.Add(Find<Text>("LoadingTitle").text);
			Do("wait 0.35");
		}
		string title = Translator.Trans("PleaseWaitLoading");
		Assert.NotEqual("PleaseWaitLoading", title);
		Assert.Contains(title + "...", titles);
		Assert.Contains(title, titles);
		Assert.All(titles, t => Assert.StartsWith(title, t));
	}

	// Taking the bonus raises DailyBonus.activeMessage: DailyBonus shows its container the next
	// frame, and its Take (CloseDaily) hides the container and the helper itself.
	[Fact]
	public void DailyBonusShowsItsContainerOnceTheBonusIsTaken()
	{
		Start(ToGame);
		Do("wait 5", "type VirusNameInput Flu", "click VirusNameOK", "wait 1", "click TutorialClose", "wait 1");
		Assert.Null(Find("DailyContainer"));
		Do("click BonusTake", "wait 0.1");
		Assert.NotNull(Find("DailyContainer"));
		Do("click DailyTake");
		Assert.Null(Find("DailyBonus"));
		Assert.False(DailyBonus.activeMessage);
	}

	// The game scene's Decor: AlignScript pins the logo to the view's top right corner,
	// OrderAndLayer puts the background behind, SetColor tints the glows with their alphas.
	[Fact]
	public void DecorIsPlacedAndTinted()
	{
		Start(ToGame);
		Do("wait 0.1");
		Camera camera = Camera.main;
		float half = camera.orthographicSize;
		Vector3 logo = Find("Decor/Logo").transform.position;
		Assert.Equal(camera.transform.position.x + half * camera.pixelWidth / camera.pixelHeight, logo.x, 3);
		Assert.Equal(camera.transform.position.y + half, logo.y, 3);
		Assert.Equal(-10, Find<SpriteRenderer>("Decor/Background").sortingOrder);
		Assert.Equal(new Color(0f, 1f, 0f, 1f), Find<SpriteRenderer>("Glow0").color);
		Assert.Equal(new Color(0f, 1f, 0f, 0.5f), Find<SpriteRenderer>("Glow1").color);
		Assert.Equal("Decor", Find<SpriteRenderer>("Glow1").sprite.name);
	}
}
