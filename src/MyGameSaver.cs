/*
 * Static wrappers over PlayerPrefs for settings, purchases, money, cars, upgrades, missions and
 * the saved level state. Each getter supplies a default when its key is missing, mostly -1 for not
 * set, and some values change what others return: while buyM is 1 the money is fixed, and while
 * buyAllUpgr is 1 upgrade reads report 2. NewGame wipes everything except the eight settings and
 * purchase keys it writes back.
 */
using UnityEngine;

public class MyGameSaver : MonoBehaviour
{
    /// <summary>
    /// A plain static, not stored in PlayerPrefs, so it starts at 0 on each app launch.
    /// </summary>
    public static int CLevel = 0;

    public static int PlayerMoney
    {
        get
        {
            // While buyM is 1, reads return 9999999 and writes store that value instead of the
            // given one; otherwise an unset balance reads as -1.
            if (BuyM == 1)
            {
                return 9999999;
            }
            return PlayerPrefs.GetInt("playerMoney", -1);
        }
        set
        {
            PlayerPrefs.SetInt("playerMoney", BuyM == 1 ? 9999999 : value);
        }
    }

    public static int PlayerCCar
    {
        get
        {
            return PlayerPrefs.GetInt("playerCCar", 0);
        }
        set
        {
            PlayerPrefs.SetInt("playerCCar", value);
        }
    }

    public static int CLanguage
    {
        get
        {
            return GetLocalization();
        }
        set
        {
            MyLocalization.cgl = value;
            PlayerPrefs.SetInt("cLanguage", value);
            Lean.Localization.LeanLocalization.SetCGL();
        }
    }

    protected static int GetLocalization()
    {
        // On first use with no saved language, a Russian system language gives 1 and any other
        // gives 0; the result is written through the CLanguage setter, which also updates
        // MyLocalization.cgl and the localization library.
        int q = PlayerPrefs.GetInt("cLanguage", -1);
        if (q == -1)
        {
            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                q = 1;
            }
            else
                q = 0;
            CLanguage = q;
        }
        return q;
    }

    public static int CControls
    {
        get
        {
            return PlayerPrefs.GetInt("cControls", 0);
        }
        set
        {
            PlayerPrefs.SetInt("cControls", value);
        }
    }

    public static int CDifficulty
    {
        get
        {
            return PlayerPrefs.GetInt("cDifficulty", 1);
        }
        set
        {
            PlayerPrefs.SetInt("cDifficulty", value);
        }
    }

    public static int CMusic
    {
        get
        {
            return PlayerPrefs.GetInt("cMusic", 10);
        }
        set
        {
            PlayerPrefs.SetInt("cMusic", value);
        }
    }

    public static int BuyM
    {
        get
        {
            return PlayerPrefs.GetInt("buyM", -1);
        }
        set
        {
            PlayerPrefs.SetInt("buyM", value);
        }
    }

    public static int BuyNoAds
    {
        get
        {
            return PlayerPrefs.GetInt("buyNoAds", -1);
        }
        set
        {
            PlayerPrefs.SetInt("buyNoAds", value);
        }
    }

    public static int BuyUAmmo
    {
        get
        {
            return PlayerPrefs.GetInt("buyUAmmo", -1);
        }
        set
        {
            PlayerPrefs.SetInt("buyUAmmo", value);
        }
    }

    public static int BuyAllUpgr
    {
        get
        {
            return PlayerPrefs.GetInt("buyAllUpgr", -1);
        }
        set
        {
            PlayerPrefs.SetInt("buyAllUpgr", value);
        }
    }

    public static int BuyAllCars
    {
        get
        {
            return PlayerPrefs.GetInt("buyAllCars", -1);
        }
        set
        {
            PlayerPrefs.SetInt("buyAllCars", value);
        }
    }

    public static int CMission
    {
        get
        {
            return PlayerPrefs.GetInt("cMission", 1);
        }
        set
        {
            PlayerPrefs.SetInt("cMission", value);
        }
    }

    public static void NewGame()
    {
        // Values are read before DeleteAll so they survive it; reading an unset key yields its
        // default, which is then stored, e.g. a fresh cDifficulty is saved as 1. The arrays a and
        // s must stay in the same order.
        int[] a = new int[]
        {CLanguage, CControls, CDifficulty, CMusic, BuyNoAds, BuyUAmmo, BuyAllUpgr, BuyAllCars};
        string[] s = new[]
        {
            "cLanguage", "cControls", "cDifficulty", "cMusic",
            "buyNoAds", "buyUAmmo", "buyAllUpgr", "buyAllCars"
        };
        // Every other key, including money, cars, cMission and buyM, goes back to its default.
        PlayerPrefs.DeleteAll();

        for (int l = 0; l < a.Length; l++)
        {
            PlayerPrefs.SetInt(s[l], a[l]);
        }
    }

    public static CarInfo GetCar(int car)
    {
        CarInfo c = new CarInfo();
        // hasCar is stored as the text of bool.ToString and parsed back, defaulting to false.
        c.hasCar = bool.Parse(PlayerPrefs.GetString("car" + car, "false"));

        // Slots 0 to 4 map to the key suffixes w, a, e, b, s, each -1 when unset. With all
        // upgrades bought, slots 1 to 4 read 2 and slot 0 keeps its saved value, defaulting to 0.
        if (BuyAllUpgr != 1)
        {
            c.cu[0] = PlayerPrefs.GetInt("car" + car + "w", -1);
            c.cu[1] = PlayerPrefs.GetInt("car" + car + "a", -1);
            c.cu[2] = PlayerPrefs.GetInt("car" + car + "e", -1);
            c.cu[3] = PlayerPrefs.GetInt("car" + car + "b", -1);
            c.cu[4] = PlayerPrefs.GetInt("car" + car + "s", -1);
        }
        else
        {
            c.cu[0] = PlayerPrefs.GetInt("car" + car + "w", 0);
            c.cu[1] = 2;
            c.cu[2] = 2;
            c.cu[3] = 2;
            c.cu[4] = 2;
        }
        return c;
    }

    public static CarInfo GetSelectedCar(int car)
    {
        CarInfo c = new CarInfo();
        if (BuyAllUpgr != 1)
        {
            // Same layout as GetCar with an extra s on each key, e.g. car 3 slot 0 reads car3ws;
            // hasCar is left at its default here.
            c.cu[0] = PlayerPrefs.GetInt("car" + car + "ws", -1);
            c.cu[1] = PlayerPrefs.GetInt("car" + car + "as", -1);
            c.cu[2] = PlayerPrefs.GetInt("car" + car + "es", -1);
            c.cu[3] = PlayerPrefs.GetInt("car" + car + "bs", -1);
            c.cu[4] = PlayerPrefs.GetInt("car" + car + "ss", -1);
        }
        else
        {
            c.cu[0] = PlayerPrefs.GetInt("car" + car + "ws", 0);
            c.cu[1] = 2;
            c.cu[2] = 2;
            c.cu[3] = 2;
            c.cu[4] = 2;
        }
        return c;
    }

    public static void SaveCar(int car, CarInfo carInfo)
    {

        PlayerPrefs.SetString("car" + car, carInfo.hasCar.ToString());
        PlayerPrefs.SetInt("car" + car + "w", carInfo.cu[0]);
        PlayerPrefs.SetInt("car" + car + "a", carInfo.cu[1]);
        PlayerPrefs.SetInt("car" + car + "e", carInfo.cu[2]);
        PlayerPrefs.SetInt("car" + car + "b", carInfo.cu[3]);
        PlayerPrefs.SetInt("car" + car + "s", carInfo.cu[4]);
    }

    public static void SaveSelectedCar(int car, CarInfo carInfo)
    {
        Debug.Log(carInfo.cu[0]);
        PlayerPrefs.SetInt("car" + car + "ws", carInfo.cu[0]);
        PlayerPrefs.SetInt("car" + car + "as", carInfo.cu[1]);
        PlayerPrefs.SetInt("car" + car + "es", carInfo.cu[2]);
        PlayerPrefs.SetInt("car" + car + "bs", carInfo.cu[3]);
        PlayerPrefs.SetInt("car" + car + "ss", carInfo.cu[4]);
    }

    public static int LoadWeaponUpgrade(int car, int weapon)
    {
        if (BuyAllUpgr == 1)
        {
            return 2;
        }
        // The key is wu followed by both numbers, e.g. car 2 weapon 1 reads wu21; unset gives -2,
        // and buying all upgrades makes every weapon read 2.
        return PlayerPrefs.GetInt("wu" + car + weapon, -2);
    }

    public static void SaveWeaponUpgrade(int car, int weapon, int upgrLevel)
    {
        PlayerPrefs.SetInt("wu" + car + weapon, upgrLevel);
    }

    public static int GetMissionAdditive(int a)
    {
        // Stays -1 until SaveMissionAdditive writes 1; ShowAllMissions only shows additive
        // missions still at -1.
        return PlayerPrefs.GetInt("aMission" + a, -1);
    }

    public static void SaveMissionAdditive(int a)
    {
        PlayerPrefs.SetInt("aMission" + a, 1);
    }

    public static int ComixShow
    {
        get
        {
            // -1 means no comic is pending; ShowComix loads any other value and resets it to -1.
            return PlayerPrefs.GetInt("cShow", -1);
        }
        set
        {
            PlayerPrefs.SetInt("cShow", value);
        }
    }

    public static void SaveCurrentState(int cMoney, int cBullets, int cHealth)
    {
        PlayerPrefs.SetInt("c_Money", cMoney);
        PlayerPrefs.SetInt("c_Bullets", cBullets);
        PlayerPrefs.SetInt("c_Health", cHealth);
    }

    public static int[] LoadCurrentState()
    {
        // The order is money, bullets, health, matching SaveCurrentState; each entry is -1 if
        // never saved.
        int[] currentState = new int[3];

        currentState[0] = PlayerPrefs.GetInt("c_Money", -1);
        currentState[1] = PlayerPrefs.GetInt("c_Bullets", -1);
        currentState[2] = PlayerPrefs.GetInt("c_Health", -1);

        return currentState;
    }

    public static void SaveCHealth(int car, int h)
    {
        PlayerPrefs.SetInt("CH" + car, h);
    }

    public static int LoadCHealth(int car)
    {
        // -1 when no health has been saved for this car; bullets use CB plus car and weapon
        // numbers the same way.
        return PlayerPrefs.GetInt("CH" + car, -1);
    }

    public static void SaveCBullets(int car, int w, int bullets)
    {
        PlayerPrefs.SetInt("CB" + car + w, bullets);
    }

    public static int LoadCBullets(int car, int w)
    {
        return PlayerPrefs.GetInt("CB" + car + w, -1);
    }
}
