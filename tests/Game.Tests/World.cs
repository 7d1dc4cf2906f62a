// The tests' host: each test starts from an empty world with its own saved progress, then puts
// together the objects its scene would hold.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    protected World()
    {
        Engine.Reset();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        UnityEngine.Random.InitState(7);
        UM_InAppPurchaseManager.Client = new UM_InAppPurchaseManager();
        UM_AdManager.banners.Clear();
        UM_AdManager.interstitialsShown = 0;
        UnityEngine.Advertisements.Advertisement.shown = 0;
        MyLevelLoader.comixLevelGarage = false;
        AIHSounds.detectSoundTime = -10;
    }

    public void Dispose()
    {
        Engine.Reset();
        File.Delete(PlayerPrefs.path);
    }

    // The GameLocalization prefab that GetCL loads from Resources, with one entry.
    protected static void Localization()
    {
        Engine.AddResource("GameLocalization", Engine.Asset(() =>
        {
            var l = Scenes.Node<GameLocalization>("GameLocalization");
            l.clList.Add(new Cl { eng = "Wasted", ru = "Потрачено", de = "Verloren" });
            return l.gameObject;
        }));
    }

    protected static void Empty(string name, int index) { Engine.AddScene(name, index, () => Scenes.Loader()); }

    protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    // Runs frames until the scene that is loading is up.
    protected static void Loaded(string name)
    {
        Assert.True(Engine.Until(() => Scene == name, 100), "expected " + name + " but have " + Scene);
    }
}
