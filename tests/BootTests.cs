/*
 * Checks that _Init stays error-free for 0.8 seconds and _Title loads by 1.2.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void SplashFadesThenTitleLoads()
	{
		Start("_Init");
		Wait(0.8f);
		Assert.Equal("_Init", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
		Wait(0.4f);
		Assert.Equal("_Title", Application.loadedLevelName);
	}
}
