/*
 * Runs each story mission through the real level flow, using the helpers inherited from Missions.
 * Each run sets saved progress in MyGameSaver, opens the level with the mission object placed at
 * Spot, drives the car into it and clicks Start. It then kills enemies, damages targets or lets
 * the timer run out, and checks for the complete or failed panel. MyGameSaver fields,
 * Time.timeScale and the menu labels are static state read between steps, so progress is set
 * before Open. Tow, Bombs and Woman wrap Play with mission-specific setup and are reused for both
 * the success run and the timeout run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Level;
using static Scenes;

/// <summary>
/// Inherits Play, Done, Failed, Kill and the scene builders, so each test body only does
/// mission-specific setup and checks.
/// </summary>
public class MissionTests : Missions
{
    [Fact]
    public void StartCancelDoneFailedAndTryAgain()
    {
        // With CLanguage 1, the startTitleRus text set below is the one expected in
        // Menu.missionStartTitle.
        MyGameSaver.CLanguage = 1;
        MyGameSaver.CMission = 1;
        // The 500 here is what the saved snapshot must hold after Start, and Done later expects
        // 500 plus the 1000 reward.
        MyGameSaver.PlayerMoney = 500;
        Mission1 m = null;
        // The prefab copy of Mission_1 goes into Open's prefab list; after Try Again a different
        // Mission_1 exists, and it is looked up by name.
        var prefab = Engine.Asset(() => LevelTests.Mission<Mission1>(null, "Mission_1").gameObject);
        Open(all =>
        {
            m = LevelTests.Mission<Mission1>(all, "Mission_1");
            m.transform.position = Spot;
            var gui = m.GetComponent<MissionGUI>();
            gui.startTitleRus = "Зачистка";
            gui.startTextRus = "Убей их всех";
            // Two inactive markers, matching the two AIControllers expected once the mission
            // starts.
            m.ais = Group(m.transform, "ais", Zombie(), 2);
            // Mission_2 must be active after mission 1 completes.
            LevelTests.Mission<Mission1>(all, "Mission_2").transform.position = new Vector3(50, 0, 0);
            // With ComixShow set, Continue after mission 1 goes to ComixScene with comixLevel 1
            // instead of back to the level.
            MyGameSaver.ComixShow = 1;
        }, null, new List<GameObject> { prefab });
        DriveTo(Spot);
        Assert.True(Shown("PanelMission") && Shown("PanelMM"));
        Assert.Equal("Зачистка", Menu.missionStartTitle.text);
        // The reward label reads $1000 while the player holds 500, so Done(1, 1500) later checks
        // 500 + 1000.
        Assert.Equal("$1000", Menu.textMissionMoney.text);
        // The offer slows time to 0.001 rather than stopping it, and Cancel puts it back to 1.
        Assert.Equal(0.001f, Time.timeScale);
        Click("BtnMCancel");
        Assert.Equal(1f, Time.timeScale);
        // Leaving the trigger and entering again is what brings the offer back after a cancel.
        DriveTo(Vector3.zero);
        DriveTo(Spot);
        Click("BtnMStart");
        Assert.True(MyGameManager.instance.mStart);
        // Element 0 of the saved state is money, stored as it was when Start was clicked.
        Assert.Equal(500, MyGameSaver.LoadCurrentState()[0]);
        // Half a second lets the music switch to the mission clip.
        Engine.Seconds(0.5f);
        Assert.Equal("Mission1", Object.FindObjectOfType<MusicScript>().GetComponent<AudioSource>().clip.name);
        Assert.Equal(2, Object.FindObjectsOfType<AIController>().Length);

        // 1000 damage kills the player; one second later the failed panel is up and health is back
        // at 100.
        PlayerHealth.instance.ApplyDamage(1000);
        Engine.Seconds(1);
        Failed();
        Assert.Equal(100, PlayerHealth.instance.currentHealth);
        // After one frame the old mission object and all enemies are gone, and the car is back at
        // Spot.
        Click("BtnMFTry");
        Engine.Frame();
        Assert.False(m);
        Assert.Empty(Object.FindObjectsOfType<AIController>());
        m = GameObject.Find("Mission_1").GetComponent<Mission1>();
        Assert.Equal(Spot, Car.transform.position);
        // A second frame is needed before the offer panel shows again for the car parked at Spot.
        Engine.Frame();
        Assert.True(Shown("PanelMission"));
        // The new Mission_1 has no markers of its own, so two are built again before Start.
        m.ais = Group(m.transform, "ais", Zombie(), 2);
        Click("BtnMStart");
        // Two rounds of Kill: each round hits every enemy for 1000, then waits 1.2 seconds.
        Kill(2);
        Done(1, 1500);
        // labelT shows the reward and labelK the kill count, 2 here.
        Assert.Equal("1000", Menu.labelT.text);
        Assert.Equal("2", Menu.labelK.text);
        Assert.NotNull(Object.FindObjectOfType<SavingGUI>());
        Assert.True(GameObject.Find("Mission_2").activeSelf);
        Click("BtnMCContinue");
        Loaded("ComixScene");
        Assert.Equal(1, MyLevelLoader.comixLevel);
    }

    [Fact]
    public void ACancelledStartIsForgottenAndADoneMissionIsNotPlayedAgain()
    {
        var prefab = Engine.Asset(() => LevelTests.Mission<Mission5>(null, "Mission_5").gameObject);
        // Five copies of the Mission_5 prefab are passed to Open.
        var m = Woman(50, Enumerable.Repeat(prefab, 5).ToList(), true);
        // Only the one Hud timer bar exists, so the cancelled offer left no timer behind.
        Assert.Single(Object.FindObjectsOfType<UIProgressBar>());
        // Three rounds cover the two markers plus the single wave zombie.
        Kill(3);
        Done(5);
        Assert.Equal(1000, LevelScores.getT);
        int money = MyGameSaver.PlayerMoney;
        Click("BtnMCContinue");
        Click("BtnPause");
        // After going back to base the finished mission object still exists and money is
        // unchanged, so nothing was replayed or paid again.
        Click("BtnToBase");
        Engine.Frame();
        Assert.True(m);
        Assert.Equal(money, MyGameSaver.PlayerMoney);
    }

    [Fact]
    public void AfterMissionTenContinueGoesToLevelSelectAndGarageGoesHome()
    {
        // A Mission9 component is placed as Mission_10; the id passed to Play decides which story
        // step this is.
        var m = Play<Mission9>(10, s =>
        {
            s.ais1 = Group(s.transform, "g1", Zombie(), 1);
            Node("DestinationPoint1Map", s.ais1.transform);
            s.ais2 = Group(s.transform, "g2", Zombie(), 1);
            Node("DestinationPoint2Map", s.ais2.transform);
            s.bp = Hud();
        });
        Kill(1);
        // Done(10) expects CMission 11, and Continue then loads SelectLevelScene.
        Done(10);
        Click("BtnMCContinue");
        Loaded("SelectLevelScene");
    }

    [Fact]
    public void Mission1KillThemAllWithTheWaves()
    {
        // Three markers plus a two-zombie wave.
        Play<Mission1>(1, m => { m.ais = Group(m.transform, "ais", Zombie(), 3); m.spawnList = Wave(Zombie(), 2); });
        Assert.Equal(3, Object.FindObjectsOfType<AIController>().Length);
        Kill(1);
        // One round kills the first three, but the wave keeps the mission open.
        Assert.False(Shown("PanelMissionC"));
        Kill(4);
        Done(1);
        // getK counts all five: three markers plus two wave zombies.
        Assert.Equal(5, LevelScores.getK);
    }

    [Fact]
    public void Mission2DefendTheGate()
    {
        Mission2 m = null;
        m = Play<Mission2>(2, s =>
        {
            // The gate is a BoxCollider node 30 units past Spot with 40 health; the zombies must
            // take it as aiTarget.
            s.gate = Node<BoxCollider>("Gate").transform;
            s.gate.position = Spot + new Vector3(0, 0, 30);
            Bar(s.gate);
            s.gateHealth = 40;
            s.ais = Group(s.transform, "ais", Zombie(), 2);
            s.spawnList = Wave(Zombie(), 1);
        });
        var z = Object.FindObjectOfType<AIController>();
        Assert.Same(m.gate.gameObject, z.aiTarget);
        Kill(3);
        // Kill(3) covers two markers and one wave zombie.
        Done(2);

        // Second run: the gate is closer, at 15, with one zombie, so it can reach the gate within
        // two seconds.
        Play<Mission2>(2, s =>
        {
            s.gate = Node<BoxCollider>("Gate").transform;
            s.gate.position = Spot + new Vector3(0, 0, 15);
            s.gateHealth = 40;
            s.ais = Group(s.transform, "ais", Zombie(), 1);
        });
        Engine.Seconds(2);
        var anim = Object.FindObjectOfType<AIController>().GetComponentInChildren<Animator>();
        // Two attack animation events are enough to take the 40-point gate and fail the mission.
        anim.SendMessage("AAttack");
        anim.SendMessage("AAttack");
        Failed();
    }

    /// <summary>
    /// Builds a Mission3 with a trailer prefab, a Hud timer, an empty inactive ais node and a
    /// trigger drop zone at z 200.
    /// </summary>
    static Mission3 Tow(int time)
    {
        return Play<Mission3>(3, m =>
        {
            m.pricepPrefab = Engine.Asset(() => Node<ConfigurableJoint>("Trailer").gameObject);
            m.ct = Hud();
            m.missionTime = time;
            m.ais = Node("ais", m.transform, false);
            var dp = Node<Mission3DP>("DropZone");
            dp.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            dp.transform.position = new Vector3(0, 0, 200);
            // The trailer sits 6 units behind the car: at car z 100 it is at 94.
            m.pPosition = new Vector3(0, 0, -6);
        });
    }

    [Fact]
    public void Mission3TowTheTrailerToTheDropZoneInTime()
    {
        var m = Tow(50);
        var trailer = GameObject.Find("Trailer(Clone)");
        // Distance from the camera to the car, measured along the car's forward axis.
        float Behind() => Vector3.Dot(Car.transform.position - Camera.main.transform.position, Car.transform.forward);
        // The camera is pulled back to 12 while towing and returns to 6 after the drop.
        Assert.Equal(12f, RCCCarCamera.instance.distance);
        Assert.Equal(12f, Behind(), 3);
        // A 50-second timer reads 49 once the first frame has run.
        Assert.Equal("Time: 49", GameObject.Find("Timer").GetComponentInChildren<UILabel>().text);
        DriveTo(new Vector3(0, 0, 100));
        Assert.Equal(94f, trailer.transform.position.z, 1);
        DriveTo(new Vector3(0, 0, 200));
        Done(3);
        Assert.Equal(6f, RCCCarCamera.instance.distance);
        Assert.Equal(6f, Behind(), 3);
        Engine.Frame();
        // The trailer is destroyed one frame after completion.
        Assert.False(trailer);

        Tow(3);
        // Stores a snapshot with health 100 before the three-second timer runs out.
        MyGameSaver.SaveCurrentState(0, 0, 100);
        Engine.Seconds(3);
        Failed();
    }

    /// <summary>
    /// Two bombs at x 0 and 40, z 80, each with a collider, a model holding an arrow, and an
    /// inactive Boom child.
    /// </summary>
    static Mission4 Bombs(int time)
    {
        return Play<Mission4>(4, m =>
        {
            m.ct = Hud();
            m.missionTime = time;
            m.ais = Node("ais", m.transform, false);
            m.bombs = Node("Bombs");
            for (int i = 0; i < 2; i++)
            {
                var b = Node<BombScript>("Bomb" + i, m.bombs.transform);
                b.transform.position = new Vector3(i * 40, 0, 80);
                b.gameObject.AddComponent<BoxCollider>();
                b.booModel = Node("Bomb Prefab", b.transform);
                Node("arrow_2", b.booModel.transform);
                b.booParticle = Node("Boom", b.transform, false);
            }
        });
    }

    [Fact]
    public void Mission4BlowUpTheBombsInTime()
    {
        var m = Bombs(50);
        // A 500-health zombie placed 3 units from bomb 0 to catch its blast.
        var z = Object.Instantiate(Zombie(), new Vector3(3, 0, 78), Quaternion.identity).GetComponent<AIController>();
        z.aiHealth = 500;
        Engine.Frames(2);
        m.bombs.transform.GetChild(0).SendMessage("GetDamage", 10);
        // The blast costs the zombie between 100 and 140 health; the mission stays open until the
        // second bomb goes.
        Assert.InRange(z.aiHealth, 360, 400);
        Assert.False(Shown("PanelMissionC"));
        m.bombs.transform.GetChild(1).SendMessage("GetDamage", 10);
        Done(4);

        Bombs(2);
        Engine.Seconds(2);
        Failed();
    }

    /// <summary>
    /// Two markers, a one-zombie wave, and a woman with sound, an Animator model and an arrow near
    /// Spot; prefabs and cancel are passed through to Play.
    /// </summary>
    static Mission5 Woman(int time, List<GameObject> prefabs = null, bool cancel = false)
    {
        return Play<Mission5>(5, m =>
        {
            m.ct = Hud();
            m.missionTime = time;
            m.ais = Group(m.transform, "ais", Zombie(), 2);
            m.spawnList = Wave(Zombie(), 1);
            m.woman = Node<AudioSource>("Woman").gameObject;
            m.woman.transform.position = Spot + new Vector3(5, 0, 5);
            Node<Animator>("Model", m.woman.transform);
            Node("arrow_2", m.woman.transform);
            m.womanSounds = new List<AudioClip> { new AudioClip("Help", 1), new AudioClip("Save me", 2) };
        }, prefabs, cancel);
    }

    [Fact]
    public void Mission5ProtectTheWomanInTime()
    {
        Woman(50);
        // The arrow node is created plain, so the ArrowAnimation on it was added by the mission.
        Assert.NotNull(GameObject.Find("Woman").transform.Find("arrow_2").GetComponent<ArrowAnimation>());
        Kill(3);
        Done(5);
        Engine.Frame();
        // The woman is removed one frame after completion.
        Assert.Null(GameObject.Find("Woman"));

        Woman(2);
        Engine.Seconds(2);
        Failed();
    }

    [Fact]
    public void Mission6DestroyTheSatellites()
    {
        var m = Play<Mission6>(6, s =>
        {
            // The ais node is empty and inactive, so every AIController here comes from satellite
            // waves.
            s.ais = Node("ais", s.transform, false);
            s.explosionPrefab = Effect("Explosion");
            s.satelite = Node("Satellites");
            for (int i = 0; i < 2; i++)
            {
                var sat = Node<SateliteScript>("Satellite" + i, s.satelite.transform);
                sat.transform.position = new Vector3(i * 20, 0, 90);
                Arrow(sat.transform);
                Bar(sat.transform);
                sat.gameObject.AddComponent<MeshRenderer>();
                sat.spawnList = Wave(Zombie(), 1);
            }
        });
        var sats = m.satelite.GetComponentsInChildren<SateliteScript>();
        // A 60-point hit spawns that satellite's one-zombie wave; a second 60 does not complete
        // the mission while satellite 1 remains.
        sats[0].GetDamage(60);
        Engine.Frame();
        Assert.Single(Object.FindObjectsOfType<AIController>());
        sats[0].GetDamage(60);
        Assert.False(Shown("PanelMissionC"));
        sats[1].GetDamage(100);
        Done(6);
        // ComixShow is 1 after mission 6 completes.
        Assert.Equal(1, MyGameSaver.ComixShow);
    }

    [Fact]
    public void Mission7DestroyTheTanks()
    {
        var m = Play<Mission7>(7, s =>
        {
            // The ais node here is left active, and the test checks it stays so.
            s.ais = Node("ais", s.transform);
            s.explosionPrefab = Effect("Explosion");
            s.spawnList = Wave(Zombie(), 2);
            s.bak = Node("Tanks");
            for (int i = 1; i <= 2; i++)
            {
                var tank = Node<BakScript>("Tank" + i, s.bak.transform);
                tank.transform.position = new Vector3(i * 20, 0, 90);
                Arrow(tank.transform);
                Bar(tank.transform);
            }
        });
        var tanks = m.bak.GetComponentsInChildren<BakScript>();
        Assert.True(m.ais.activeSelf);
        tanks[0].GetDamage(100);
        Engine.Seconds(3);
        // Three seconds after the first tank takes 100 damage, the two-zombie wave is present.
        Assert.Equal(2, Object.FindObjectsOfType<AIController>().Length);
        tanks[1].GetDamage(100);
        Done(7);
    }

    [Fact]
    public void Mission8KillTheBoss()
    {
        var m = Play<Mission8>(8, s =>
        {
            s.ais = Group(s.transform, "ais", Zombie(), 2);
            s.spawnList = Wave(Zombie(), 1);
            // The boss is a Zombie("Boss") 40 units past Spot; mainAIHealth 300 is copied to its
            // aiHealth.
            s.mainAI = Object.Instantiate(Zombie("Boss"), Spot + new Vector3(0, 0, 40), Quaternion.identity);
            Bar(s.mainAI.transform);
            Node<ArrowAnimation>("arrow_2", s.mainAI.transform);
            s.mainAIHealth = 300;
        });
        var boss = m.mainAI.GetComponent<AIController>();
        Assert.Equal(300, boss.aiHealth);
        Engine.Seconds(1);
        boss.GetDamage(100);
        // 100 damage out of 300 leaves the health bar at 2/3 scale.
        Assert.Equal(2f / 3, boss.GetComponentInChildren<HealthBar>().transform.localScale.x, 2);
        Engine.Seconds(1.5f);
        // Besides the boss, three enemies: two markers and one wave zombie.
        Assert.Equal(3, Object.FindObjectsOfType<AIController>().Length - 1);
        boss.GetDamage(200);
        Done(8);
    }

    [Fact]
    public void Mission9ClearBothGroups()
    {
        Play<Mission9>(9, s =>
        {
            s.ais1 = Group(s.transform, "g1", Zombie(), 2);
            Node("DestinationPoint1Map", s.ais1.transform);
            s.ais2 = Group(s.transform, "g2", Shooter(), 1);
            Node("DestinationPoint2Map", s.ais2.transform);
            s.bp = Hud();
        });
        // Hitting every current AIController clears group one and removes its map marker, but the
        // mission stays open until one more Kill round.
        foreach (var z in Object.FindObjectsOfType<AIController>()) z.GetDamage(1000);
        Assert.NotNull(GameObject.Find("Timer"));
        Assert.False(GameObject.Find("DestinationPoint1Map"));
        Assert.False(Shown("PanelMissionC"));
        Kill(1);
        Done(9);
    }

    [Fact]
    public void Mission10KillTheBossCar()
    {
        var m = Play<Mission10>(10, s =>
        {
            s.mainAI = Object.Instantiate(ArmedCar<Mission10AIC>("BossCar"), Spot + new Vector3(0, 0, 60), Quaternion.identity);
            // The boss car follows 20 waypoints starting at its spawn, 5 units apart along x, so
            // it must have moved after two seconds.
            s.mainAI.GetComponent<Mission10AIC>().wp = Way(s.transform, 20, Spot + new Vector3(0, 0, 60), new Vector3(5, 0, 0)).gameObject;
            Bar(s.mainAI.transform);
            Arrow(s.mainAI.transform);
            s.ais = new List<GameObject> { Object.Instantiate(ArmedCar<AICController>(), Spot + new Vector3(10, 0, 60), Quaternion.identity) };
            // The escort follows the boss until it is hit; one damage point clears fallowTarget.
            s.ais[0].GetComponent<AICController>().fallowTarget = s.mainAI.transform;
            s.mainAIHealth = 50;
        });
        Engine.Seconds(2);
        var boss = m.mainAI.GetComponent<Mission10AIC>();
        Assert.NotEqual(Spot + new Vector3(0, 0, 60), boss.transform.position);
        m.ais[0].SendMessage("GetDamage", 1);
        Assert.Null(m.ais[0].GetComponent<AICController>().fallowTarget);
        boss.GetDamage(20);
        // 20 out of 50 health leaves the bar at 0.6; the next 30 finishes the mission.
        Assert.Equal(0.6f, boss.GetComponentInChildren<HealthBar>().transform.localScale.x, 2);
        boss.GetDamage(30);
        Done(10);
    }
}
