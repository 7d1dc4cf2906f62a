// Stand-ins for the mobile services the game calls: Ultimate Mobile's in-app billing, ads and
// sharing, Unity Ads, the QuickPool object pool and the CnControls joystick. Billing answers unpaid:
// a purchase finishes without success and nothing is owned, unless a test's own call approves the
// next one. Ads and sharing show nothing and keep what they were asked for.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_InAppProduct
{
    public string id;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager
{
    public static UM_InAppPurchaseManager Client = new UM_InAppPurchaseManager();
    readonly HashSet<string> owned = new HashSet<string>();
    bool approveNext;

    public bool IsConnected { get; private set; }
    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    public void Connect() { IsConnected = true; }

    // Only a test calls this: the next purchase succeeds.
    public void ApproveNextPurchase() { approveNext = true; }

    public bool IsProductPurchased(string id) { return owned.Contains(id); }

    public void Purchase(string id)
    {
        bool paid = approveNext && IsConnected;
        approveNext = false;
        if (paid) owned.Add(id);
        OnPurchaseFinished?.Invoke(new UM_PurchaseResult { isSuccess = paid, product = new UM_InAppProduct { id = id } });
    }
}

public enum GADBannerSize { BANNER }

public static class UM_AdManager
{
    public static bool IsInited { get; private set; }
    public static int interstitialsShown;
    public static readonly List<int> banners = new List<int>();
    static int lastBanner;

    public static void Init() { IsInited = true; }
    public static void StartInterstitialAd() { interstitialsShown++; }

    public static int CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        banners.Add(++lastBanner);
        return lastBanner;
    }

    public static void DestroyBanner(int id) { banners.Remove(id); }
    public static void ResetActions() { }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static int shown;
        public static void Show() { shown++; }
    }
}

public static class UM_ShareUtility
{
    public static string caption, message;

    public static void ShareMedia(string caption, string message)
    {
        UM_ShareUtility.caption = caption;
        UM_ShareUtility.message = message;
    }
}

namespace QuickPool
{
    // The scene's pool: each prefab is pooled under its name.
    public class PoolsManager : MonoBehaviour
    {
        public List<GameObject> prefabs;

        public static GameObject Spawn(string name, Vector3 position, Quaternion rotation)
        {
            var pools = FindObjectOfType<PoolsManager>();
            var prefab = pools ? pools.prefabs.Find(p => p.name == name) : null;
            return prefab ? Instantiate(prefab, position, rotation) : null;
        }
    }
}

namespace CnControls
{
    public static class CnInputManager
    {
        // The on-screen joystick's axes, as the host moves it.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0; }
    }
}
