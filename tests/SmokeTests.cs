using Xunit;

public class SmokeTests
{
	[Fact]
	public void TheMenuStarts()
	{
		Play.start();
		Assert.True(Play.shown("/UIRoot/MainMenu"));
		Play.drive();
		Assert.Equal("Game", UnityEngine.Engine.sceneName);
	}
}
