/*
 * Tests level systems outside missions: pause, back to base, map, restart from a saved state,
 * health bars, arrows, path followers, target health, spinning parts, wheel effects, skid trails,
 * ad rotation, music switching and debug tools. Each test opens the level, with extra objects
 * built in the scene callback, steps the engine with Engine.Seconds or Engine.Frame, then checks
 * components and static state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;
using static Level;
using static Scenes;

public class PlayTests : World
{
    [Fact]
    public void PauseMutesAndStopsTimeMapAndBackToBase()
    {
        Open();
        var music = Object.FindObjectOfType<MusicScript>().GetComponent<AudioSource>();
        Engine.Seconds(0.5f);
        Click("BtnPause");
        Assert.True(Shown("PanelPause"));
        // Pausing sets timeScale to 0.001 and mutes the music; with no mission started, Restart is
        // hidden and To Base is shown.
        Assert.Equal(0.001f, Time.timeScale);
        Assert.True(music.mute);
        Assert.True(Menu.btnToBaseGameObject.activeSelf && !Menu.btnRestartGameObject.activeSelf);
        Click("BtnResume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(music.mute);
        Engine.Seconds(0.5f);
        // Half a second after Resume, both the pause panel and its background are gone.
        Assert.False(Shown("PanelPause") || Shown("PanelBgPause"));

        DriveTo(new Vector3(40, 0, 40));
        // Pause and To Base must still work after the menu object is switched off and on.
        Menu.gameObject.SetActive(false);
        Menu.gameObject.SetActive(true);
        Click("BtnPause");
        Engine.Click(Menu.btnToBaseGameObject.GetComponent<UIButton>());
        // To Base puts the car at the origin, shows the loading panel and shows exactly one
        // interstitial from either network; the panel is off 1.5 seconds later.
        Assert.Equal(Vector3.zero, Car.transform.position);
        Assert.True(Object.FindObjectOfType<MyLevelLoader>().loadingPanel.activeSelf);
        Assert.Equal(1, UM_AdManager.interstitialsShown + UnityEngine.Advertisements.Advertisement.shown);
        Engine.Seconds(1.5f);
        Assert.False(Object.FindObjectOfType<MyLevelLoader>().loadingPanel.activeSelf);

        var marker = Object.Instantiate(MyGameManager.instance.mapGameObject);
        Click("M");
        Assert.True(Shown("PanelMap"));
        Assert.True(GameObject.Find("MapCamera").activeSelf);
        // The copied map marker has a 30-degree yaw once the map is open.
        Assert.Equal(30f, marker.transform.eulerAngles.y, 2);
        // BtnX closes the map, removes MapCamera and sets time back to 1.
        Object.FindObjectOfType<MapScript>().BtnX();
        Assert.False(GameObject.Find("MapCamera"));
        Assert.Equal(1f, Time.timeScale);

        // Restart is only offered while mStart is true; the third value of the snapshot is health,
        // restored to 55 by Restart.
        MyGameManager.instance.mStart = true;
        MyGameSaver.SaveCurrentState(300, 10, 55);
        Click("BtnPause");
        Assert.True(Menu.btnRestartGameObject.activeSelf);
        Click("BtnRestart");
        Assert.True(Shown("PanelMissionF"));
        Assert.Equal(55, PlayerHealth.instance.currentHealth);
        Engine.Seconds(0.5f);
        Assert.False(Shown("PanelBgPause"));
    }

    [Fact]
    public void MarkersBarsArrowsAndPaths()
    {
        HealthBar bar = null;
        ArrowAnimation arrow = null;
        PathSplines path = null;
        TargetHealth gate = null;
        GameObject gateBar = null;
        Open(scene: () =>
        {
            bar = Object.Instantiate(MyGameManager.instance.healthBarGameObject).GetComponent<HealthBar>();
            arrow = Node<ArrowAnimation>("Arrow");
            var points = Node("Waypoints").transform;
            for (int i = 0; i < 3; i++) Node("P" + i, points).transform.position = new Vector3(i * 10, 0, 0);
            path = Node<PathSplines>("Bird");
            path.moveSpeed = 2;
            gate = Node<TargetHealth>("Gate");
            gateBar = Object.Instantiate(MyGameManager.instance.healthBarGameObject, gate.transform);
        });
        // SetStartHealth shows the bar's child; SetHealth(50) of 200 scales x and z to 0.25 and
        // leaves y at 1.
        bar.SetStartHealth(200);
        Assert.True(bar.transform.GetChild(0).gameObject.activeSelf);
        bar.SetHealth(50);
        Assert.Equal(new Vector3(0.25f, 1, 0.25f), bar.transform.localScale);
        arrow.MyStart();
        Engine.Seconds(1);
        // The arrow rises to y 1 in the first second and is back at 0 after the second.
        Assert.Equal(1f, arrow.transform.position.y, 1);
        Engine.Seconds(1);
        Assert.Equal(0f, arrow.transform.position.y, 1);
        // After two seconds the path follower is at the last waypoint, x 20.
        Assert.Equal(20f, path.transform.position.x, 0);

        gate.SetHealth(100);
        MyGameSaver.SaveCurrentState(10, 20, 30);
        gate.ApplyDamage(40);
        // The gate bar tracks its health: 40 damage of 100 leaves 0.6; the next 60 fails the
        // mission and restores the snapshot's health of 30.
        Assert.Equal(0.6f, gateBar.transform.localScale.x, 2);
        gate.ApplyDamage(60);
        Assert.True(Shown("PanelMissionF"));
        Assert.Equal(30, PlayerHealth.instance.currentHealth);
    }

    [Fact]
    public void MovingParts()
    {
        RotationScript spinner = null;
        WFXRotation fan = null;
        TruckWheel wheel = null;
        WheelCollidersScript wheels = null;
        GameObject trail = null;
        // The skid clip is registered before Open, so the wheels' audio finds a clip named Skid.
        Engine.AddResource("SkidClip", new AudioClip("Skid", 5));
        Open(scene: () =>
        {
            spinner = Node<RotationScript>("Spinner");
            spinner.rSpeed = 90;
            fan = Node<WFXRotation>("Fan");
            wheel = Node<TruckWheel>("Wheel");
            wheel.wTransform = spinner.transform;
            wheels = Node<WheelCollidersScript>("Wheels");
            Node("FL", wheels.transform);
            Node("FR", wheels.transform);
            var body = Node<Rigidbody>("Body");
            body.gameObject.AddComponent<CoMScript>().com = new Vector3(0, -1, 0);
            trail = Node<SkidTrail>("Trail", Node("Wheel", Node("Car").transform).transform).gameObject;
        });
        Engine.Seconds(1);
        // At rSpeed 90 the spinner turns about 90 degrees in one second, and the wheel copies the
        // spinner's rotation because wTransform points at it.
        Assert.InRange(spinner.transform.eulerAngles.y, 85, 100);
        Assert.Equal(spinner.transform.rotation.y, wheel.transform.rotation.y, 3);
        fan.PlayWFX();
        Engine.Seconds(1);
        Assert.True(fan.transform.rotation.w < 0.99f);
        Assert.Equal(new Vector3(0, -1, 0), Object.FindObjectOfType<CoMScript>().GetComponent<Rigidbody>().centerOfMass);
        // One WheelEffects is added per child wheel, FL and FR.
        Assert.Equal(2, wheels.GetComponentsInChildren<WheelEffects>().Length);
        wheels.PlayAudio();
        var skid = wheels.GetComponent<AudioSource>();
        // PlayAudio starts the skid clip, and it has stopped half a second later.
        Assert.True(skid.isPlaying && skid.clip.name == "Skid");
        Engine.Seconds(0.5f);
        Assert.False(skid.isPlaying);
        // Once detached from its wheel, the trail destroys itself within six seconds.
        trail.transform.parent.parent = null;
        Engine.Seconds(6);
        Assert.False(trail);
    }

    [Fact]
    public void AdsTakeTurnsAndStopAfterTheNoAdsPurchase()
    {
        // Two ShowAd calls show one interstitial on each network, so the calls alternate.
        MyAdmobScript.ShowAd();
        MyAdmobScript.ShowAd();
        Assert.Equal(1, UM_AdManager.interstitialsShown);
        Assert.Equal(1, UnityEngine.Advertisements.Advertisement.shown);
        MyAdmobScript.ShowBanner();
        Assert.Single(UM_AdManager.banners);
        MyAdmobScript.HideBanner();
        Assert.Empty(UM_AdManager.banners);
        // With BuyNoAds set, neither ShowAd nor ShowBanner shows anything: the total stays 2 and
        // there is no banner.
        MyGameSaver.BuyNoAds = 1;
        MyAdmobScript.ShowAd();
        MyAdmobScript.ShowBanner();
        Assert.Equal(2, UM_AdManager.interstitialsShown + UnityEngine.Advertisements.Advertisement.shown);
        Assert.Empty(UM_AdManager.banners);
    }

    [Fact]
    public void LevelMusicAndMissionMusic()
    {
        Open();
        var music = Object.FindObjectOfType<MusicScript>();
        var source = music.GetComponent<AudioSource>();
        Engine.Seconds(0.5f);
        Assert.StartsWith("Level", source.clip.name);
        Assert.True(source.isPlaying);
        // The source switches to Mission1 and back to a Level clip, each after half a second.
        music.StartMissionMusic();
        Engine.Seconds(0.5f);
        Assert.Equal("Mission1", source.clip.name);
        music.StartLevelMusic();
        Engine.Seconds(0.5f);
        Assert.StartsWith("Level", source.clip.name);
    }

    [Fact]
    public void DebugTools()
    {
        DebugScript debug = null;
        // Mission_2 starts at z 90; ShowAllMissions must make it active and set CMission to 11.
        Open(all =>
        {
            LevelTests.Mission<Mission1>(all, "Mission_1").transform.position = new Vector3(0, 0, 50);
            LevelTests.Mission<Mission1>(all, "Mission_2").transform.position = new Vector3(0, 0, 90);
        }, () => debug = Node<DebugScript>("Debug"));
        int events = 0;
        debug.myDebugEvent.AddListener(() => events++);
        MyGameSaver.PlayerMoney = 0;
        foreach (var b in new[] { "ShowAllMissions", "UnlimHealth&&Ammo", "Add50000", "Add50000" })
        {
            // Debug buttons are pressed by setting GUI.clicked, one per frame.
            GUI.clicked = b;
            Engine.Frame();
        }
        Assert.True(GameObject.Find("Mission_2").activeSelf);
        Assert.Equal(11, MyGameSaver.CMission);
        Assert.Equal(50000, MyGameSaver.PlayerMoney);
        Assert.True(PlayerHealth.instance.unlimHealth && Gun.unlimW);
        // UnlimHealth&&Ammo sets both unlimited flags and leaves Gun.bullets at 1.
        Assert.Equal(1, Gun.bullets);
        Engine.KeyUp(KeyCode.I);
        Engine.Frame();
        Assert.Equal(2f, Time.timeScale);
        Engine.KeyUp(KeyCode.U);
        Engine.KeyUp(KeyCode.B);
        Engine.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, events);
    }
}
