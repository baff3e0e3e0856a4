using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartLoadsThePersistentObjectsThenTheMenu()
	{
		Start();
		Assert.Equal("menu", SceneManager.GetActiveScene().name);
		Assert.NotNull(SavesController.current);
		Assert.NotNull(DDDStoreManager.Instance);
		Assert.True(Find("MainPanel").activeInHierarchy);
	}
}
