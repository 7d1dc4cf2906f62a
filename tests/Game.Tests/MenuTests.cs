/*
 * Runs the menu scenes (garage, level select, comic, end screen) and text localization through the
 * Engine test host. Each scene is registered with a builder that creates only the nodes, buttons
 * and labels its script reads. The test then clicks through it and checks saved values, labels and
 * which scene Loaded reports next. Empty is called for every scene a click may lead to. The garage
 * test ends by opening a level to confirm the purchases carry into play.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

public class MenuTests : World
{
    [Fact]
    public void GarageBuysCarsUpgradesAndWeaponUpgrades()
    {
        Empty("SelectLevelScene", 3);
        Empty("MainMenuScene", 1);
        var g = Garage.Build();
        // A fresh save starts with $10000 and car 0 owned.
        Assert.Equal(10000, MyGameSaver.PlayerMoney);
        Assert.True(MyGameSaver.GetCar(0).hasCar);
        Assert.Equal("$10000", g.textMoney.text);

        Engine.Click(g.btnR);
        Engine.Click(g.btnR);
        Assert.True(g.cars[2].gameObject.activeSelf && !g.cars[0].gameObject.activeSelf);
        // Two clicks right reach car 2 at $20000, which is more than the balance, so buying it
        // fails.
        Assert.Equal("$20000", g.textCarPrice.text);
        Engine.Click(g.btnBuyCar);
        Assert.False(MyGameSaver.GetCar(2).hasCar);
        Engine.Click(g.btnL);
        Engine.Click(g.btnBuyCar);
        Assert.True(MyGameSaver.GetCar(1).hasCar);
        // Car 1 costs 5000 of the 10000.
        Assert.Equal(5000, MyGameSaver.PlayerMoney);
        Engine.Click(g.btnSelectCar);
        Assert.Equal(1, MyGameSaver.PlayerCCar);

        var engines = g.cars[1].GetComponentInChildren<CarUpgrades>(true).engineList;
        Engine.Click(g.btnCategories[1]);
        Assert.Equal("Engine", g.textTitle.text);
        Assert.Equal("Turbo", g.textName.text);
        Assert.Equal("$300", g.textPrice.text);
        Assert.True(engines[0].activeSelf);
        // Turbo costs $300 (to 4700) and writes engine level 0 into slot 1; level 1 then costs
        // 3000, to 1700.
        Engine.Click(g.btnBuy);
        Assert.Equal(4700, MyGameSaver.PlayerMoney);
        Assert.Equal(0, MyGameSaver.GetSelectedCar(1).cu[1]);
        Engine.Click(g.btnLevels[1]);
        Engine.Click(g.btnBuy);
        Assert.Equal(1700, MyGameSaver.PlayerMoney);
        Assert.True(engines[1].activeSelf && !engines[0].activeSelf);
        // An owned level shows no price, and buying it again is free and sets slot 1 back to 0.
        Engine.Click(g.btnLevels[0]);
        Assert.Equal("", g.textPrice.text);
        Engine.Click(g.btnBuy);
        Assert.Equal(1700, MyGameSaver.PlayerMoney);
        Assert.Equal(0, MyGameSaver.GetSelectedCar(1).cu[1]);
        // Level 2 can't be afforded with 1700, so the slot and money stay the same.
        Engine.Click(g.btnLevels[2]);
        Engine.Click(g.btnBuy);
        Assert.Equal(0, MyGameSaver.GetSelectedCar(1).cu[1]);
        Assert.Equal(1700, MyGameSaver.PlayerMoney);
        Assert.Equal(0.25f + 0.1f, g.barSpeed.value, 3);

        Engine.Click(g.btnCategories[0]);
        Engine.Click(g.btnBuy);
        Assert.Equal(0, MyGameSaver.GetSelectedCar(1).cu[0]);
        Assert.Equal("More ammo", g.textWName.text);
        // "More ammo" costs 400, from 1700 to 1300.
        Engine.Click(g.btnBuyW);
        Assert.Equal(0, MyGameSaver.LoadWeaponUpgrade(1, 0));
        Assert.Equal(1300, MyGameSaver.PlayerMoney);

        Engine.Click(g.btnStore);
        Engine.Frame();
        var m1 = Object.FindObjectsOfType<BtnStoreScript>().First(b => b.mId == BtnStoreScript.BuyItems.m1);
        // The store purchase is approved ahead of the click; pack m1 adds 10000, giving $11300.
        UM_InAppPurchaseManager.Client.ApproveNextPurchase();
        Engine.Click(m1);
        Assert.Equal("$11300", g.textMoney.text);
        Engine.Click(g.btnPlay);
        Loaded("SelectLevelScene");

        Level.Open();
        // Car index 1 spawns as "PlayerCar2(Clone)" with the bought engine and weapon parts; the
        // More ammo upgrade fits the 150 bullets.
        Assert.Equal("PlayerCar2(Clone)", Level.Car.name);
        var parts = Level.Car.GetComponentInChildren<CarUpgrades>();
        Assert.True(parts.engineList[0].activeSelf && parts.weaponList[0].activeSelf);
        Assert.Equal(150, Level.Gun.bullets);
    }

    /// <summary>
    /// Registers a level-select scene whose builder uses reflection to give every public UIButton
    /// field its own node. It adds two group titles with progress labels and two dots, registers
    /// every scene the buttons may load, opens it and waits a frame for setup.
    /// </summary>
    static SelectLevelSceneScript SelectLevel()
    {
        Engine.AddScene("SelectLevelScene", 3, () =>
        {
            Loader();
            var s = Node<SelectLevelSceneScript>("SelectLevel");
            s.gameObject.AddComponent<AudioSource>();
            foreach (var f in typeof(SelectLevelSceneScript).GetFields().Where(f => f.FieldType == typeof(UIButton)))
                f.SetValue(s, Node("b" + f.Name, s.transform).AddComponent<UI2DSprite>().gameObject.AddComponent<UIButton>());
            for (int i = 0; i < 2; i++)
            {
                var title = Node<UI2DSprite>("Title" + i, s.transform);
                Label("LabelP", title.transform);
                s.levelTitles.Add(title.gameObject);
                s.levelDots.Add(Node<UI2DSprite>("Dot" + i, s.transform).gameObject);
            }
        });
        foreach (var n in new[] { "GarageScene", "Level_1", "Level_3", "ComixScene" }) Empty(n, 2);
        Engine.Open("SelectLevelScene");
        Engine.Frame();
        return Object.FindObjectOfType<SelectLevelSceneScript>();
    }

    [Fact]
    public void LevelSelectLocksTheSecondGroupAndStartsLevelsOrComics()
    {
        MyGameSaver.CMission = 4;
        var s = SelectLevel();
        // Mission 4 shows "3 / 10" in the first group, and the second group stays locked.
        Assert.Equal("3 / 10", s.levelTitles[0].transform.Find("LabelP").GetComponent<UILabel>().text);
        Assert.True(s.btnStart.gameObject.activeSelf && !s.btnLock.gameObject.activeSelf);
        Engine.Click(s.btnR);
        Assert.True(s.levelTitles[1].activeSelf && s.btnLock.gameObject.activeSelf && !s.btnStart.gameObject.activeSelf);
        Engine.Click(s.btnL);
        Engine.Click(s.btnStart);
        Loaded("Level_1");

        MyGameSaver.CMission = 1;
        // Mission 1 opens the comic first, with comic index 0.
        Engine.Click(SelectLevel().btnStart);
        Loaded("ComixScene");
        Assert.Equal(0, MyLevelLoader.comixLevel);

        // Mission 11 unlocks the second group at "0 / 10" and opens comic 2; mission 12 goes
        // straight to Level_3.
        MyGameSaver.CMission = 11;
        s = SelectLevel();
        Assert.True(s.levelTitles[1].activeSelf && !s.btnLock.gameObject.activeSelf);
        Assert.Equal("0 / 10", s.levelTitles[1].transform.Find("LabelP").GetComponent<UILabel>().text);
        Engine.Click(s.btnStart);
        Loaded("ComixScene");
        Assert.Equal(2, MyLevelLoader.comixLevel);

        MyGameSaver.CMission = 12;
        Engine.Click(SelectLevel().btnStart);
        Loaded("Level_3");
        Engine.Click(SelectLevel().btnBack);
        Loaded("GarageScene");
    }

    /// <summary>
    /// Registers the comic resources and a scene with two localized strings and one comic of three
    /// pages leading to Level_1. The third page's text uses string 1 and the EffectY side, and the
    /// others use string 0. comixLevel is reset to 0 so the first comic is shown.
    /// </summary>
    static ComixSceneScript Comic()
    {
        Engine.AddResource("ComixEffectFont", Engine.Asset(() => Node<UIFont>("Font").gameObject));
        Engine.AddResource("CSprite1", Engine.Asset(() => Node<UISprite>("CSprite1").gameObject));
        Engine.AddResource("CSprite2", Engine.Asset(() => Node<UI2DSprite>("CSprite2").gameObject));
        Engine.AddScene("ComixScene", 5, () =>
        {
            Loader();
            var cl = Node<ComixLocalization>("ComixLocalization");
            cl.clList.Add(new ComixLocalization.CLStruct { eng = "Run!", ru = "Беги!" });
            cl.clList.Add(new ComixLocalization.CLStruct { eng = "BOOM", ru = "БУМ" });
            var c = Node<ComixSceneScript>("Comix");
            c.gameObject.AddComponent<AudioSource>();
            c.btnL = Button("BtnL", c.transform);
            c.btnR = Button("BtnR", c.transform);
            c.btnStart = Button("BtnStart", c.transform);
            c.btnSkip = Button("BtnSkip", c.transform);
            c.comixSprite = Node<UITexture>("Page", c.transform);
            var pages = Node("Pages", c.transform, false);
            for (int i = 0; i < 3; i++)
            {
                var text = Node<ComixText>("Text", Node("P" + i, pages.transform).transform);
                text.rSide = i == 2 ? ComixText.RSide.EffectY : ComixText.RSide.Left;
                text.cId = i == 2 ? 1 : 0;
                Label("Label", text.transform);
            }
            c.comixList.Add(new ComixSceneScript.Comix { comixPagesPanel = pages, comixPagesList = new List<Texture> { new Texture(), new Texture(), new Texture() }, levelLoad = "Level_1", comixMusicClip = new AudioClip("Comic", 60) });
        });
        Empty("Level_1", 4);
        Empty("GarageScene", 2);
        MyLevelLoader.comixLevel = 0;
        Engine.Open("ComixScene");
        Engine.Frame();
        return Object.FindObjectOfType<ComixSceneScript>();
    }

    [Fact]
    public void ComicPagesTextsAndStart()
    {
        var c = Comic();
        // The first page hides the back button and shows texture 0; going forward shows back and
        // skip.
        Assert.False(c.btnL.gameObject.activeSelf);
        Assert.Same(c.comixList[0].comixPagesList[0], c.comixSprite.mainTexture);
        var texts = c.comixList[0].comixPagesPanel.GetComponentsInChildren<UILabel>(true);
        Assert.Equal("Run!", texts[0].text);
        Engine.Click(c.btnR);
        Assert.True(c.btnL.gameObject.activeSelf && c.btnSkip.gameObject.activeSelf);
        Engine.Click(c.btnR);
        Engine.Frame();
        Assert.Same(c.comixList[0].comixPagesList[2], c.comixSprite.mainTexture);
        // The last page shows Start in place of next and skip, and the EffectY text gets an
        // outline.
        Assert.True(c.btnStart.gameObject.activeSelf && !c.btnR.gameObject.activeSelf && !c.btnSkip.gameObject.activeSelf);
        Assert.Equal(UILabel.Effect.Outline, texts[2].effectStyle);
        Assert.Equal("BOOM", texts[2].text);
        Engine.Click(c.btnStart);
        Loaded("Level_1");

        // In language 1 the Russian text is used, and skipping with comixLevelGarage set goes to
        // the garage and clears the flag.
        MyGameSaver.CLanguage = 1;
        MyLevelLoader.comixLevelGarage = true;
        c = Comic();
        Assert.Equal("Беги!", c.comixList[0].comixPagesPanel.GetComponentInChildren<UILabel>().text);
        Engine.Click(c.btnSkip);
        Loaded("GarageScene");
        Assert.False(MyLevelLoader.comixLevelGarage);
    }

    [Fact]
    public void EndScreenGoesToTheGarageOrContinues()
    {
        Engine.AddScene("EndScene", 6, () =>
        {
            Loader();
            var e = Node<EndSceneScript>("End");
            e.garageButton = Button("Garage", e.transform);
            e.continueButton = Button("Continue", e.transform);
        });
        Empty("GarageScene", 2);
        Empty("Level_3", 4);
        Engine.Open("EndScene");
        Engine.Frame();
        // Continue loads Level_3 and Garage loads GarageScene.
        Engine.Click(Object.FindObjectOfType<EndSceneScript>().continueButton);
        Loaded("Level_3");
        Engine.Open("EndScene");
        Engine.Frame();
        Engine.Click(Object.FindObjectOfType<EndSceneScript>().garageButton);
        Loaded("GarageScene");
    }

    [Fact]
    public void TextsFollowTheChosenLanguage()
    {
        // Language 1 chooses Russian for labels, garage car names and Lean localization, while
        // GetAll joins the three languages with newlines.
        MyGameSaver.CLanguage = 1;
        Localization();
        UILabel label = null;
        GarageScript gs = null;
        Engine.Build(() =>
        {
            label = Label("Title", null, "Title");
            var loc = label.gameObject.AddComponent<MySimpleLocalization>();
            loc.textEng = "Garage";
            loc.textRus = "Гараж";
            gs = Node<GarageScript>("Garage");
            gs.car1NameRu = "Багги";
        });
        Assert.Equal("Гараж", label.text);
        Assert.Equal("Wasted\nПотрачено\nVerloren", GameLocalization.GetAll(0));
        Assert.Equal("Потрачено", GameLocalization.GetCL(0));
        Assert.Equal("Багги", gs.carName[0]);
        Assert.Equal("Выбери машину", gs.selectTextCar);
        Assert.Equal("Item name ru", gs.uEngine.L1.uLevelName);
        Assert.Equal(1, Lean.Localization.LeanLocalization.CurrentLanguage);
    }
}
