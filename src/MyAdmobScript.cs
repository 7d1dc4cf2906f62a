/*
 * Shows full-screen ads and banners unless BuyNoAds is 1, and initializes UM_AdManager on first
 * use.
 */
using UnityEngine;

public class MyAdmobScript : MonoBehaviour
{
    public void Awake()
    {
        HideBanner();
    }

    /// <summary>
    /// A value of -1 means no banner is showing, and HideBanner resets it to -1 after destroying a
    /// banner.
    /// </summary>
    static int bannerId1 = -1;

    public static void ShowAd()
    {
        Debug.Log("ShowAd");
        if (MyGameSaver.BuyNoAds != 1)
        {
            if (adType)
            {
				if (!UM_AdManager.IsInited)
				{
					UM_AdManager.Init();
				}
				UM_AdManager.StartInterstitialAd();
            }
            else
            {
                UnityEngine.Advertisements.Advertisement.Show();
            }
            // adType flips after each shown ad, so calls alternate between the UM_AdManager
            // interstitial and Unity Ads, starting with the interstitial.
            adType = !adType;
        }
    }

	static bool adType = true;
    public static void ShowBanner()
    {
        if (MyGameSaver.BuyNoAds != 1)
        {
			if (!UM_AdManager.IsInited)
			{
				UM_AdManager.Init();
			}
			bannerId1 = UM_AdManager.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.BANNER);
        }
    }

    public static void HideBanner()
    {
        if (bannerId1 != -1)
        {
            UM_AdManager.DestroyBanner(bannerId1);
            bannerId1 = -1;
			UM_AdManager.ResetActions();
        }
    }
}
