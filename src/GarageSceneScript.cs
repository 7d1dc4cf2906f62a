using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The garage screen. It browses the four cars, buys and selects them, and buys and installs the
/// selected car's upgrades and its weapon's upgrades, with the texts and prices of GarageScript.
/// </summary>
public class GarageSceneScript : MonoBehaviour
{
    // The four car models, in GarageScript's order, each with its GarageUpgradeScript.
    public List<GarageUpgradeScript> cars;
    public GameObject store;

    public UILabel textMoney, textPanel, textCarName, textCarPrice;
    public UIProgressBar barSpeed, barDeadliness, barProtection;
    public UILabel textTitle, textName, textDescription, textPrice, textBuy;
    public UILabel textWName, textWDescription, textWPrice;

    public UIButton btnL, btnR, btnBuyCar, btnSelectCar, btnBuy, btnBuyW, btnStore, btnPlay, btnBack;
    // Category buttons in GarageScript's order: weapon, engine, armor, bumper, spikes.
    public List<UIButton> btnCategories;
    public List<UIButton> btnLevels;

    private GarageScript gs;
    private int c;
    private int cu;
    private int cl;

    private void Start()
    {
        gs = FindObjectOfType<GarageScript>();

        // First visit: the start money, and the first car owned.
        if (MyGameSaver.PlayerMoney == -1)
        {
            MyGameSaver.PlayerMoney = gs.playerStartMoney;
            CarInfo first = MyGameSaver.GetCar(0);
            first.hasCar = true;
            MyGameSaver.SaveCar(0, first);
        }
        c = MyGameSaver.PlayerCCar;
        textBuy.text = gs.upgrText;

        btnL.onClick.Add(new EventDelegate(delegate { BtnLR(-1); }));
        btnR.onClick.Add(new EventDelegate(delegate { BtnLR(1); }));
        btnBuyCar.onClick.Add(new EventDelegate(BtnBuyCar));
        btnSelectCar.onClick.Add(new EventDelegate(BtnSelectCar));
        btnBuy.onClick.Add(new EventDelegate(BtnBuy));
        btnBuyW.onClick.Add(new EventDelegate(BtnBuyW));
        btnStore.onClick.Add(new EventDelegate(delegate { Instantiate(store); }));
        btnPlay.onClick.Add(new EventDelegate(delegate { MyLevelLoader.LoadLevel("SelectLevelScene"); }));
        btnBack.onClick.Add(new EventDelegate(delegate { MyLevelLoader.LoadLevel("MainMenuScene"); }));
        for (int i = 0; i < btnCategories.Count; i++)
        {
            int category = i;
            btnCategories[i].onClick.Add(new EventDelegate(delegate { ShowUpgrade(category, 0); }));
        }
        for (int i = 0; i < btnLevels.Count; i++)
        {
            int level = i;
            btnLevels[i].onClick.Add(new EventDelegate(delegate { ShowUpgrade(cu, level); }));
        }

        ShowCar();
    }

    private bool HasCar(int car)
    {
        return MyGameSaver.BuyAllCars == 1 || MyGameSaver.GetCar(car).hasCar;
    }

    public void BtnLR(int a)
    {
        cars[c].DisablePreviewUpgrade();
        c += a;
        if (c < 0)
            c = cars.Count - 1;
        if (c >= cars.Count)
            c = 0;
        ShowCar();
    }

    /// <summary>
    /// Shows the browsed car with its installed upgrades and bars. A level of -1 counts as none.
    /// </summary>
    public void ShowCar()
    {
        textMoney.text = "$" + MyGameSaver.PlayerMoney;
        for (int i = 0; i < cars.Count; i++)
            cars[i].gameObject.SetActive(i == c);

        CarInfo ci = MyGameSaver.GetSelectedCar(c);
        for (int t = 0; t < 5; t++)
            cars[c].SetUpgredeLevel(t, ci.cu[t]);

        bool owned = HasCar(c);
        textCarName.text = gs.carName[c];
        textCarPrice.text = owned ? string.Empty : "$" + gs.carPrice[c];
        textPanel.text = c == MyGameSaver.PlayerCCar ? gs.carUpgrText : gs.selectTextCar;
        btnBuyCar.gameObject.SetActive(!owned);
        btnSelectCar.gameObject.SetActive(owned && c != MyGameSaver.PlayerCCar);

        float p = gs.procentPerLevel / 100f;
        GarageScript.CarUpgradeBar bar = gs.carUpgradeBar[c];
        barSpeed.value = bar.speedPB + p * (ci.cu[1] + 1);
        barDeadliness.value = bar.deadlinessPB + p * (ci.cu[4] + 1);
        barProtection.value = bar.protectionPB + p * (ci.cu[2] + 1 + ci.cu[3] + 1);

        ShowUpgrade(cu, cl);
    }

    public void BtnBuyCar()
    {
        if (MyGameSaver.PlayerMoney < gs.carPrice[c])
            return;
        MyGameSaver.PlayerMoney -= gs.carPrice[c];
        CarInfo ci = MyGameSaver.GetCar(c);
        ci.hasCar = true;
        MyGameSaver.SaveCar(c, ci);
        ShowCar();
    }

    public void BtnSelectCar()
    {
        MyGameSaver.PlayerCCar = c;
        ShowCar();
    }

    /// <summary>
    /// Shows category t at level l for the selected car, previewed on its model.
    /// </summary>
    public void ShowUpgrade(int t, int l)
    {
        cu = t;
        cl = l;
        string[] text = gs.GetText(cu, cl);
        textTitle.text = gs.GetTitles(cu);
        textName.text = text[1].Length > 0 ? text[1] : text[0];
        textDescription.text = cu == 0 ? gs.wDescription[cl] : text[2];
        textPrice.text = MyGameSaver.GetCar(c).cu[cu] >= cl ? string.Empty : "$" + gs.GetUPrice(cu, cl);
        btnBuy.isEnabled = c == MyGameSaver.PlayerCCar;
        if (c == MyGameSaver.PlayerCCar)
            cars[c].SetUpgredeLevelPreview(cu, cl);
        ShowWeaponUpgrade();
    }

    /// <summary>
    /// Buys the shown level when the money allows, or installs it again without paying when it was
    /// bought before.
    /// </summary>
    public void BtnBuy()
    {
        CarInfo bought = MyGameSaver.GetCar(c);
        if (bought.cu[cu] < cl)
        {
            int price = gs.GetUPrice(cu, cl);
            if (MyGameSaver.PlayerMoney < price)
                return;
            MyGameSaver.PlayerMoney -= price;
            bought.cu[cu] = cl;
            MyGameSaver.SaveCar(c, bought);
        }
        CarInfo selected = MyGameSaver.GetSelectedCar(c);
        selected.cu[cu] = cl;
        MyGameSaver.SaveSelectedCar(c, selected);
        ShowCar();
    }

    /// <summary>
    /// The installed weapon w and its upgrade level. Levels run 0 to 2, and below 0 there is none yet.
    /// </summary>
    private int WeaponLevel(out int w)
    {
        w = MyGameSaver.GetSelectedCar(c).cu[0];
        return Mathf.Max(MyGameSaver.LoadWeaponUpgrade(c, w), -1);
    }

    /// <summary>
    /// The next upgrade of the installed weapon.
    /// </summary>
    private void ShowWeaponUpgrade()
    {
        int w;
        int level = WeaponLevel(out w);
        btnBuyW.gameObject.SetActive(w >= 0 && level < 2);
        if (w < 0 || level >= 2)
            return;
        string[] text = gs.GetWText(w, level);
        textWName.text = text[1];
        textWDescription.text = text[2];
        textWPrice.text = "$" + gs.upgradesWList[w].GetUItem(level + 1).uLevelPrice;
    }

    public void BtnBuyW()
    {
        int w;
        int level = WeaponLevel(out w);
        int price = gs.upgradesWList[w].GetUItem(level + 1).uLevelPrice;
        if (MyGameSaver.PlayerMoney < price)
            return;
        MyGameSaver.PlayerMoney -= price;
        MyGameSaver.SaveWeaponUpgrade(c, w, level + 1);
        ShowCar();
    }

    /// <summary>
    /// Redraws money and owned state after the store changed them.
    /// </summary>
    public void StoreRefresh()
    {
        ShowCar();
    }
}
