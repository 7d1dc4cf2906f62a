/*
 * Tests the menu-side scenes: start loading, main menu buttons, settings, new game, menu music
 * across scenes, and store purchases. Menu() registers the scenes, adds an empty garage scene,
 * opens the main menu and returns its script; the local Click asserts that a named button handled
 * the click. Platform, opened URL, quit, ads and billing are checked through static fields on
 * Application and the ad and purchase clients.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scenes;

public class ScreenTests : World
{
    static MainMenuSceneScript Menu()
    {
        Register();
        // An empty GarageScene at index 2 gives Continue and New Game a scene to load.
        Empty("GarageScene", 2);
        Engine.Open("MainMenuScene");
        Engine.Frame();
        return Object.FindObjectOfType<MainMenuSceneScript>();
    }

    [Fact]
    public void StartSceneLoadsTheMainMenuWithABannerWhileLoading()
    {
        Register();
        Engine.Open("StartScene");
        var loader = Object.FindObjectOfType<MyLevelLoader>();
        Engine.Frames(2);
        // Two frames into the start scene, the loading panel shows progress and a banner is up.
        Assert.True(loader.loadingPanel.activeSelf);
        Assert.True(loader.loadingBar.value > 0);
        Assert.Single(UM_AdManager.banners);

        Loaded("MainMenuScene");
        // Once the main menu has loaded, the loader object is gone, the banner is hidden and time
        // runs at 1.
        Assert.False(loader);
        Assert.Empty(UM_AdManager.banners);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Object.FindObjectOfType<MainMenuSceneScript>().panelMain.activeInHierarchy);
        Assert.False(Object.FindObjectOfType<MyLevelLoader>().loadingPanel.activeSelf);
    }

    [Fact]
    public void MainMenuButtons()
    {
        var menu = Menu();
        Engine.Click(menu.btnMoreGames);
        Assert.Contains("itunes", Application.openedURL);
        Engine.Click(menu.btnShare);
        Assert.Equal("http://www.studio.example/mad-zombies-cleaner/", UM_ShareUtility.message);
        // Engine.Click reports the close button as unhandled on the default platform; on Android
        // it is handled and quits.
        Assert.False(Engine.Click(menu.btnX));
        Engine.Click(menu.btnStore);
        Assert.NotNull(Object.FindObjectOfType<StoreScript>());
        Engine.Click(menu.btnContinue);
        Loaded("GarageScene");

        // The platform is switched before reopening the menu, so More Games must open the Android
        // store page.
        Application.platform = RuntimePlatform.Android;
        menu = Menu();
        Engine.Click(menu.btnMoreGames);
        Assert.Contains("play.google.com", Application.openedURL);
        Assert.True(Engine.Click(menu.btnX));
        Assert.True(Application.quit);
    }

    /// <summary>
    /// Shadows the inherited Click and puts the button name in the failure message.
    /// </summary>
    static void Click(string name) { Assert.True(Engine.Click(GameObject.Find(name).GetComponent<UIButton>()), name); }

    [Fact]
    public void SettingsWrapSaveAndReload()
    {
        var menu = Menu();
        Engine.Click(menu.btnSettings);
        // Ten frames let the settings panel reach full alpha.
        Engine.Frames(10);
        Assert.True(menu.panelSettings.activeSelf && !menu.panelMain.activeSelf);
        Assert.Equal(1f, menu.panelSettings.GetComponent<UIPanel>().alpha);
        var settings = Object.FindObjectOfType<SettingsScript>();
        Click("BtnCL");
        // One left click shows controls entry 2, and two right clicks on difficulty land on entry
        // 0.
        Assert.True(settings.cControlsList[2].activeSelf);
        Click("BtnCR");
        Click("BtnDR");
        Click("BtnDR");
        Assert.True(settings.cDifficultyList[0].activeSelf);
        Click("BtnMR");
        Assert.Equal("10", settings.musicText.text);
        // Twelve left presses bring music to 0; it does not go below 0 or wrap.
        for (int i = 0; i < 12; i++) Click("BtnML");
        Assert.Equal("0", settings.musicText.text);
        // Back saves difficulty and music, sets mainMusic1 to volume 0 and returns to the main
        // panel; unlike the language change below, it does not leave the scene.
        Click("BtnBack");
        Assert.Equal(0, MyGameSaver.CDifficulty);
        Assert.Equal(0, MyGameSaver.CMusic);
        Assert.Equal(0f, GameObject.Find("mainMusic1").GetComponent<AudioSource>().volume);
        Assert.True(menu.panelMain.activeSelf);
        Engine.Frames(3);
        Assert.Equal("MainMenuScene", Scene);

        Localization();
        Assert.Equal("Wasted", GameLocalization.GetCL(0));
        // The rebuilt main menu gives the Continue label a localization component with Russian
        // text.
        Engine.AddScene("MainMenuScene", 1, () =>
        {
            MainMenu();
            var loc = GameObject.Find("BtnContinue").GetComponentInChildren<UILabel>().gameObject.AddComponent<MySimpleLocalization>();
            loc.textRus = "Продолжить";
        });
        Engine.Click(menu.btnSettings);
        Click("BtnLR");
        Click("BtnBack");
        Assert.Equal(1, MyGameSaver.CLanguage);
        // Changing the language and pressing Back reloads the menu: the old script is destroyed
        // within 10 frames, and the new one shows Russian labels and strings.
        Assert.True(Engine.Until(() => !menu, 10));
        menu = Object.FindObjectOfType<MainMenuSceneScript>();
        Assert.Equal("Продолжить", menu.btnContinue.GetComponentInChildren<UILabel>().text);
        Assert.Equal("Потрачено", GameLocalization.GetCL(0));
    }

    [Fact]
    public void NewGameKeepsSettingsAndPurchases()
    {
        var menu = Menu();
        MyGameSaver.CMission = 7;
        MyGameSaver.PlayerMoney = 5000;
        MyGameSaver.CDifficulty = 2;
        MyGameSaver.BuyNoAds = 1;
        Engine.Click(menu.btnSettings);
        Engine.Frame();
        Click("BtnNewGame");
        // New Game resets CMission to 1 and money to -1 but keeps difficulty and the no-ads
        // purchase, then loads the garage.
        Assert.Equal(1, MyGameSaver.CMission);
        Assert.Equal(-1, MyGameSaver.PlayerMoney);
        Assert.Equal(2, MyGameSaver.CDifficulty);
        Assert.Equal(1, MyGameSaver.BuyNoAds);
        Loaded("GarageScene");
    }

    [Fact]
    public void MenuMusicLivesAcrossScenesUntilALevel()
    {
        var menu = Menu();
        Empty("SelectLevelScene", 3);
        Empty("Level_1", 4);
        Engine.Click(menu.btnContinue);
        Loaded("GarageScene");
        var music = GameObject.Find("mainMusic1").GetComponent<AudioSource>();
        Assert.Equal("GarageTheme", music.clip.name);
        MyLevelLoader.LoadLevel("MainMenuScene");
        Loaded("MainMenuScene");
        Engine.Frames(2);
        // The same mainMusic1 source lives across scenes: garage theme, menu theme with a single
        // MainMusicScript, garage theme again, and it is destroyed when a level loads.
        Assert.Single(Object.FindObjectsOfType<MainMusicScript>());
        Assert.Equal("MenuTheme", music.clip.name);
        Assert.True(music.isPlaying);
        MyLevelLoader.LoadLevel("SelectLevelScene");
        Loaded("SelectLevelScene");
        Assert.Equal("GarageTheme", music.clip.name);
        MyLevelLoader.LoadLevel("Level_1");
        Loaded("Level_1");
        Engine.Frame();
        Assert.False(music);
    }

    /// <summary>
    /// Returns the first store button in the scene with the given id; First throws if there is
    /// none.
    /// </summary>
    static BtnStoreScript Item(BtnStoreScript.BuyItems id)
    {
        return Object.FindObjectsOfType<BtnStoreScript>().First(b => b.mId == id);
    }

    [Fact]
    public void StorePurchasesGoThroughBilling()
    {
        MyGameSaver.PlayerMoney = 100;
        var menu = Menu();
        Engine.Click(menu.btnStore);
        Engine.Frame();
        var store = Object.FindObjectOfType<StoreScript>();
        Assert.Equal("$100", store.textPlaterMoney.text);
        Engine.Click(store.btnR);
        Assert.True(store.panelSList[1].activeSelf);
        Assert.False(store.panelSList[0].activeSelf);
        Engine.Click(store.btnL);
        Assert.True(store.panelSList[0].activeSelf);

        Engine.Frame();
        int flows = 0;
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += r => flows++;
        var m1 = store.GetComponentsInChildren<BtnStoreScript>().First(b => b.mId == BtnStoreScript.BuyItems.m1);
        // An unapproved purchase still runs one purchase flow but leaves money at 100; once
        // approved, m1 adds 10000.
        Engine.Click(m1);
        Assert.Equal(1, flows);
        Assert.Equal(100, MyGameSaver.PlayerMoney);
        UM_InAppPurchaseManager.Client.ApproveNextPurchase();
        Engine.Click(m1);
        Assert.Equal(10100, MyGameSaver.PlayerMoney);
        Assert.Equal("$10100", store.textPlaterMoney.text);

        var m = store.GetComponentsInChildren<BtnStoreScript>().First(b => b.mId == BtnStoreScript.BuyItems.m);
        UM_InAppPurchaseManager.Client.ApproveNextPurchase();
        Engine.Click(m);
        // Buying m sets BuyM, disables the m1 and m buttons and sets restartLevel; Back then
        // closes the store without leaving the main menu.
        Assert.Equal(1, MyGameSaver.BuyM);
        Assert.False(m1.GetComponent<UIButton>().enabled);
        Assert.False(m.GetComponent<UIButton>().enabled);
        Assert.True(store.restartLevel);
        Engine.Click(store.btnBack);
        Engine.Frame();
        Assert.False(store);
        Assert.Equal("MainMenuScene", Scene);

        Engine.Click(menu.btnStore);
        Engine.Frame();
        store = Object.FindObjectOfType<StoreScript>();
        // The search includes inactive buttons because noads sits on the second panel; the m2
        // button is already disabled after the earlier purchase.
        var noads = store.GetComponentsInChildren<BtnStoreScript>(true).First(b => b.mId == BtnStoreScript.BuyItems.noads);
        Assert.True(store.GetComponentsInChildren<BtnStoreScript>().First(b => b.mId == BtnStoreScript.BuyItems.m2).GetComponent<UIButton>().enabled == false);
        Engine.Click(store.btnR);
        Engine.Frame();
        Engine.Click(noads);
        // An unapproved no-ads purchase stores -1 and leaves its button enabled.
        Assert.Equal(-1, MyGameSaver.BuyNoAds);
        Assert.True(noads.GetComponent<UIButton>().enabled);
    }
}
