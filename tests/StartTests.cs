/*
 * Booting with empty preferences passes the splash screen and reaches the main menu with
 * MainScripts present.
 */
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void SplashLeadsToTheMainMenuWithMainScriptsKept()
    {
        Start();
        Assert.Equal("MainMenu", Scene);
        Assert.NotNull(MainScripts<ScreenManager>());
        Assert.Contains("Button Weapons", Do("show"));
    }
}
