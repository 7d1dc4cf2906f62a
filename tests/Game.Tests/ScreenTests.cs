using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : World
{
    [Fact]
    public void StartSceneLoadsTheMainMenuWithABannerWhileLoading()
    {
        Scenes.Register();
        Engine.Open("StartScene");
        var loader = Object.FindObjectOfType<MyLevelLoader>();
        Engine.Frames(2);
        Assert.True(loader.loadingPanel.activeSelf);
        Assert.True(loader.loadingBar.value > 0);
        Assert.Single(UM_AdManager.banners);

        Loaded("MainMenuScene");
        Assert.False(loader);
        Assert.Empty(UM_AdManager.banners);
        Assert.Equal(1f, Time.timeScale);
        var menu = Object.FindObjectOfType<MainMenuSceneScript>();
        Assert.True(menu.panelMain.activeInHierarchy);
        Assert.False(Object.FindObjectOfType<MyLevelLoader>().loadingPanel.activeSelf);
    }
}
