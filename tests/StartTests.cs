using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
	// The start scene's objects stay, the menu shows its main panel with the special offer
	// over it, and the template menu's own buttons stay hidden.
	[Fact]
	public void StartLoadsThePersistentObjectsThenTheMenu()
	{
		Start();
		Assert.Equal("menu", SceneManager.GetActiveScene().name);
		Assert.NotNull(SavesController.current);
		Assert.True(Find("MainPanel").activeInHierarchy);
		Assert.True(Find("SpecialOfferPanel").activeInHierarchy);
		Assert.Null(Find("NPlay"));
	}

	// With the promo banner on (free version, bundle not bought) the countdown runs first, then
	// the menu loads again with its interface.
	[Fact]
	public void StartWithThePromoBannerCountsDownThenShowsTheMenu()
	{
		Scenes.PromoBanner = true;
		Start("wait 2.5");
		Assert.Equal("The application will launch in 8", Find<UILabel>("BannerController/BannerPanel/BannerCountdown").text);
		Assert.Null(Find("MainPanel"));

		Do("wait 9");
		Assert.Null(Find("BannerPanel"));
		Assert.True(Find("MainPanel").activeInHierarchy);
	}
}
