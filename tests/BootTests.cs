using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void FirstRunShowsLogoAndStartLeadsToTutorial()
	{
		Play.Start();
		Play.Do("wait 3");
		Assert.Equal("Menu", Play.Scene);
		Assert.Equal("START", Play.TextOf("startButton"));
		Play.Do("click MenuController LogoHolderStartBtn", "wait 8");
		Assert.Equal("Tutorial", Play.Scene);
	}
}
