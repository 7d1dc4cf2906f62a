/*
 * Plays missions 11 to 20, the side missions and the test mission in a loaded level. Each one goes
 * through Play or Open with a setup action that builds only the objects that mission uses. Most
 * tests reach Done or Failed, and where both outcomes are covered, the mission is built a second
 * time to take the losing path. The car reaches a trigger by being placed inside it with DriveTo.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Level;
using static Scenes;

public class LateMissionTests : Missions
{
    /// <summary>
    /// A gate for the car: a component T on a node at the given point, with a trigger box 20 wide,
    /// 5 high and 4 deep, so a car placed at its centre is inside it.
    /// </summary>
    static Transform Trigger<T>(string name, Transform parent, Vector3 at) where T : Component
    {
        var t = Node<T>(name, parent).transform;
        t.position = at;
        var box = t.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(20, 5, 4);
        return t;
    }

    /// <summary>
    /// The race has its finish 100 ahead of Spot with an arrow over it, and one rival body 5 to the
    /// side as the only entry in ais.
    /// </summary>
    static Mission11 Race()
    {
        return Play<Mission11>(11, s =>
        {
            Node<ArrowAnimation>("Arrow", Trigger<Mission11Finish>("FinishObject", s.transform, Spot + new Vector3(0, 0, 100)));
            var racer = Node<Rigidbody>("Racer");
            racer.gameObject.AddComponent<BoxCollider>();
            racer.transform.position = Spot + new Vector3(5, 0, 0);
            s.ais = new List<GameObject> { racer.gameObject };
        });
    }

    [Fact]
    public void Mission11WinTheRace()
    {
        Race();
        Assert.True(GameObject.Find("FinishObject").activeSelf);
        DriveTo(Spot + new Vector3(0, 0, 100));
        Done(11);
        Assert.False(GameObject.Find("Racer"));

        // In the second race the rival is put on the finish first, and the mission is expected to
        // fail.
        Race();
        GameObject.Find("Racer").transform.position = Spot + new Vector3(0, 0, 100);
        Engine.Frames(2);
        Failed();
    }

    static GameObject Escort()
    {
        GameObject truck = null;
        Play<Mission12>(12, s =>
        {
            // The truck is a copy of an armed-car prefab driven by Mission12AIC. The wheel and
            // body nodes below are made with the names and paths given, under its Wheel Models and
            // Chassis children.
            truck = Object.Instantiate(ArmedCar<Mission12AIC>("Truck"), Spot + new Vector3(10, 0, 0), Quaternion.identity);
            truck.GetComponent<Mission12AIC>().wp = Way(s.transform, 5, Spot + new Vector3(10, 0, 10), new Vector3(0, 0, 10)).gameObject;
            Node("GUNTRUCK_WHEEL_REAR_RIGHT", Node("br", Node("Wheel Models", truck.transform).transform).transform);
            var v2 = Node("GUNTRUCK_v2", truck.transform.Find("Chassis")).transform;
            Node("GUNTRUCK_WHEEL_MIDDLE_LEFT", v2);
            Node("GUNTRUCK_WHEEL_MIDDLE_RIGHT", v2);
            Bar(truck.transform);
            Arrow(truck.transform);
            s.mainAI = truck;
            // An enemy car marker sits 10 to the left and 20 ahead; the finish gate lies 200
            // ahead, in line with the truck.
            Marker(ArmedCar<AICController>(), s.transform.Find("Enemy")).transform.position = Spot + new Vector3(-10, 0, 20);
            Trigger<Mission12Finish>("FinishObject", s.transform, Spot + new Vector3(10, 0, 200));
        });
        return truck;
    }

    [Fact]
    public void Mission12EscortTheTruckToTheFinish()
    {
        var truck = Escort();
        Engine.Seconds(2);
        // After two seconds the truck is expected to be renamed CMain and to stand more than 2
        // ahead of Spot.
        Assert.Equal("CMain", truck.name);
        Assert.True(truck.transform.position.z > Spot.z + 2);
        Assert.NotNull(Object.FindObjectOfType<Mission12AI>());
        var raider = Object.FindObjectOfType<Mission12AI>().GetComponent<AICController>();
        raider.fallowTarget = truck.transform;
        // Console output is captured during the hit on the raider so the test can check that no
        // text containing Error was written. The hit must also clear the raider's follow target.
        var log = new System.IO.StringWriter();
        var output = System.Console.Out;
        System.Console.SetOut(log);
        raider.SendMessage("GetDamage", 1);
        System.Console.SetOut(output);
        Assert.DoesNotContain("Error", log.ToString());
        Assert.Null(raider.fallowTarget);
        truck.transform.position = Spot + new Vector3(10, 0, 200);
        Engine.Frames(2);
        Done(12);

        truck = Escort();
        // In the second run, 10 damage leaves the truck's bar at 0.6 of its width, and 20 more
        // must fail the mission.
        truck.SendMessage("ApplyDamage", 10);
        Assert.Equal(0.6f, truck.GetComponentInChildren<HealthBar>().transform.localScale.x, 2);
        truck.SendMessage("ApplyDamage", 20);
        Failed();
    }

    [Fact]
    public void Mission13PickUpTheTrailerAndDeliverIt()
    {
        var m = Play<Mission13>(13, s =>
        {
            s.ais1 = Node("ais1", s.transform);
            s.ais2 = Node("ais2", s.transform);
            s.pricepPrefab = Engine.Asset(() => Node<ConfigurableJoint>("Trailer").gameObject);
            s.ct = Hud();
            s.pPosition = new Vector3(0, 0, -6);
            // Both gates lie in the car's path: the pickup at 100 and the drop point at 200, each
            // with an arrow.
            Arrow(Trigger<Mission13DP>("DropPoint", null, Spot + new Vector3(0, 0, 200)));
            Arrow(Node("Trailer", Trigger<Mission13Pricep>("Pickup", null, Spot + new Vector3(0, 0, 100))).transform);
        });
        // Only ais1 is active at the start. Reaching the pickup must turn on ais2, spawn a trailer
        // clone from pricepPrefab and pull the chase camera back from 6 to 12; delivery restores
        // 6.
        Assert.True(m.ais1.activeSelf && !m.ais2.activeSelf);
        DriveTo(Spot + new Vector3(0, 0, 100));
        Assert.True(m.ais2.activeSelf);
        Assert.Equal(12f, RCCCarCamera.instance.distance);
        Assert.NotNull(GameObject.Find("Trailer(Clone)"));
        DriveTo(Spot + new Vector3(0, 0, 200));
        Done(13);
        Assert.Equal(6f, RCCCarCamera.instance.distance);
    }

    /// <summary>
    /// A boss for Mission14AIH built from parts: tagged Enemy, with an animated model, collider,
    /// agent, sounds that share one clip for detect and damage, a muzzle, a bar, an arrow and a map
    /// object.
    /// </summary>
    static GameObject Boss(Transform parent, Vector3 at)
    {
        var b = Node("Boss", parent);
        b.tag = "Enemy";
        b.transform.position = at;
        Node<MeshRenderer>("Model", b.transform).gameObject.AddComponent<Animator>();
        b.AddComponent<CapsuleCollider>();
        b.AddComponent<NavMeshAgent>();
        b.AddComponent<AudioSource>();
        var sounds = b.AddComponent<AIHSounds>();
        sounds.detectSound = sounds.damageSound = new[] { new AudioClip("Roar", 1) };
        b.AddComponent<Mission14AIH>().attackEffectTransform = Node<MeshRenderer>("Muzzle", b.transform).transform;
        Bar(b.transform);
        Arrow(b.transform);
        Node("MapObject", b.transform);
        return b;
    }

    [Fact]
    public void Mission14ClearTheSpawnGroups()
    {
        Play<Mission14>(14, s =>
        {
            // Two groups, 20 apart, each with a boss, a zombie marker 5 beyond it and a one-zombie
            // spawn wave.
            for (int i = 0; i < 2; i++)
            {
                var g = Node<Mission14Spawn>("Group" + i, s.transform);
                Boss(g.transform, Spot + new Vector3(i * 20, 0, 40));
                Marker(Zombie(), g.transform).transform.position = Spot + new Vector3(i * 20, 0, 45);
                g.spawnList = Wave(Zombie(), 1);
                s.ais.Add(g.gameObject);
            }
        });
        var boss = Object.FindObjectOfType<Mission14AIH>();
        // A lethal hit on one boss must set its animator value to 5 within two frames. Kill(2)
        // then completes the mission and sets ComixShow to 4.
        boss.GetDamage(1000);
        Engine.Frames(2);
        Assert.Equal(5, boss.GetComponentInChildren<Animator>().GetInteger("a"));
        Kill(2);
        Done(14);
        Assert.Equal(4, MyGameSaver.ComixShow);
    }

    static Mission15Target Defend()
    {
        Mission15Target t = null;
        Play<Mission15>(15, s =>
        {
            var targets = Node("Targets", s.transform);
            t = Node<Mission15Target>("Target", targets.transform);
            t.transform.position = Spot + new Vector3(0, 0, 10);
            t.gameObject.AddComponent<BoxCollider>();
            // The target holds a group of two zombies plus a one-zombie wave. The first run
            // expects two Mission15AI and finishes after Kill(3).
            t.ais = Group(t.transform, "ais", Zombie(), 2, true);
            t.spawnList = Wave(Zombie(), 1);
            Node("arrow_2", t.transform);
            Bar(t.transform);
            Node("MapObjects", t.transform);
        });
        return t;
    }

    [Fact]
    public void Mission15DefendTheTargets()
    {
        Defend();
        Assert.Equal(2, Object.FindObjectsOfType<Mission15AI>().Length);
        Kill(3);
        Done(15);

        var t = Defend();
        // In the losing run, after three seconds every zombie sends two attack events, which must
        // bring the target's health to zero or below.
        Engine.Seconds(3);
        foreach (var z in Object.FindObjectsOfType<AIController>())
            for (int i = 0; i < 2; i++) z.GetComponentInChildren<Animator>().SendMessage("AAttack");
        Assert.True(t.health <= 0);
        Failed();
    }

    [Fact]
    public void Mission16DestroyTheTargets()
    {
        var m = Play<Mission16>(16, s =>
        {
            s.ais = Node("ais", s.transform);
            s.explosionPrefab = Effect("Boom");
            s.targets = Node("Targets");
            for (int i = 0; i < 2; i++)
            {
                var t = Target<Mission16Target, Mission16TargetObject>(s.targets.transform, Spot + new Vector3(i * 20, 0, 60));
                t.spawnList = Wave(Zombie(), 1);
                t.booMaterial = new Material();
            }
        });
        // Parts are taken in the order FindObjectsOfType returns them. Two 60-point hits on the
        // first are expected to turn on ais, leave exactly one zombie and give its parent's
        // renderer the boo material.
        var parts = Object.FindObjectsOfType<Mission16TargetObject>();
        parts[0].GetDamage(60);
        parts[0].GetDamage(60);
        Assert.True(m.ais.activeSelf);
        Assert.Single(Object.FindObjectsOfType<AIController>());
        Assert.Same(m.targets.GetComponentInChildren<Mission16Target>().booMaterial, parts[0].transform.parent.GetComponent<Renderer>().material);
        parts[1].GetDamage(100);
        Done(16);
    }

    static void Speed(int time)
    {
        Play<Mission17>(17, s =>
        {
            s.ais = Node("ais", s.transform);
            s.ct = Hud();
            s.booParticle = Effect("Boom");
            s.missionTime = time;
            s.gameObject.AddComponent<AudioSource>().clip = new AudioClip("Beep", 0.1f);
        });
    }

    [Fact]
    public void Mission17KeepAboveTheSpeedUntilTimeRunsOut()
    {
        // With a 4-second limit and the gas held, 4.5 seconds completes the mission. With 30
        // seconds and no gas, it must fail within 4 and leave a Boom clone.
        Speed(4);
        Engine.Press(Object.FindObjectOfType<RCCMobileButtons>().gasButton.GetComponent<RCCNGUIController>(), true);
        Engine.Seconds(4.5f);
        Done(17);

        Speed(30);
        Engine.Seconds(4);
        Failed();
        Assert.NotNull(GameObject.Find("Boom(Clone)"));
    }

    [Fact]
    public void Mission18KillTheThreeBosses()
    {
        Play<Mission18>(18, s =>
        {
            for (int i = 0; i < 3; i++)
            {
                var g = Node<Mission18Spawn>("Group" + i, s.transform);
                // The bosses are plain zombie copies. The mission is expected to add Mission18AI
                // to each one, and only the third kill shows the complete panel.
                var boss = Object.Instantiate(Zombie("Boss"), Spot + new Vector3(i * 15, 0, 40), Quaternion.identity, g.transform);
                Bar(boss.transform);
                Arrow(boss.transform);
                Node("MapObject", boss.transform);
                Marker(Zombie(), g.transform).transform.position = Spot + new Vector3(i * 15, 0, 45);
                g.spawnList = Wave(Zombie(), 1);
                s.ais.Add(g.gameObject);
            }
        });
        Assert.Equal(3, Object.FindObjectsOfType<Mission18AI>().Length);
        var bosses = Object.FindObjectsOfType<Mission18AI>().Select(b => b.GetComponent<AIController>()).ToArray();
        bosses[0].GetDamage(1000);
        bosses[1].GetDamage(1000);
        Assert.False(Shown("PanelMissionC"));
        bosses[2].GetDamage(1000);
        Done(18);
    }

    [Fact]
    public void Mission19DestroyTheTargets()
    {
        Play<Mission19>(19, s =>
        {
            s.ais = Node("ais", s.transform);
            s.explosionPrefab = Effect("Boom");
            s.targets = Node("Targets");
            for (int i = 0; i < 2; i++)
                Target<Mission19Target, Mission19TargetObject>(s.targets.transform, Spot + new Vector3(i * 20, 0, 60)).spawnList = Wave(Zombie(), 1);
        });
        var parts = Object.FindObjectsOfType<Mission19TargetObject>();
        // One frame after the first target falls, its single wave zombie must exist while the
        // mission is still open.
        parts[0].GetDamage(100);
        Engine.Frame();
        Assert.Single(Object.FindObjectsOfType<AIController>());
        Assert.False(Shown("PanelMissionC"));
        parts[1].GetDamage(100);
        Done(19);
    }

    [Fact]
    public void Mission20CatchTheFleeingCars()
    {
        Play<Mission20>(20, s =>
        {
            var cars = Node("Cars", s.transform).transform;
            for (int i = 0; i < 2; i++)
            {
                var car = Object.Instantiate(ArmedCar<AICController>("Runner" + i), Spot + new Vector3(i * 10, 0, 50), Quaternion.identity, cars);
                var ft = Node<Mission20FT>("FT", car.transform);
                ft.wp = Way(s.transform, 4, Spot + new Vector3(i * 10, 0, 50 + i * 10), new Vector3(0, 0, 20)).gameObject;
                ft.navAgentObject = car.transform.Find("NavAgentObject");
            }
        });
        // Both runners must have a Mission20FT and a follow target after two seconds. One kill
        // completes the mission, sets ComixShow to 3 and removes every Mission20FT.
        Engine.Seconds(2);
        Assert.Equal(2, Object.FindObjectsOfType<Mission20FT>().Length);
        Assert.All(Object.FindObjectsOfType<AICController>(), c => Assert.NotNull(c.fallowTarget));
        Kill(1);
        Done(20);
        Assert.Equal(3, MyGameSaver.ComixShow);
        Assert.Empty(Object.FindObjectsOfType<Mission20FT>());
    }

    [Fact]
    public void SideMissionsPayAreSavedAndNotShownAgain()
    {
        // Main mission 5 and zero money are set so the checks can show that the side mission
        // leaves the main index alone and pays at least its 1000.
        MyGameSaver.CMission = 5;
        MyGameSaver.PlayerMoney = 0;
        MissionAdditive a = null;
        System.Action<Transform> missions = all =>
        {
            // The side mission is a child of Missions, with an enemy marker under its Enemy child
            // and a one-zombie wave.
            a = LevelTests.Mission<MissionAdditive>(all, "MissionAdditive_1 (1)");
            a.transform.position = Spot;
            Marker(Zombie(), a.transform.Find("Enemy")).transform.position = Spot + new Vector3(0, 0, 15);
            a.spawnList = Wave(Zombie(), 1);
        };
        Open(missions);
        DriveTo(Spot);
        Assert.True(Shown("PanelMA") && Shown("PanelMission"));
        Assert.Equal("$1000", Menu.textAMissionMoney.text);
        Click("BtnMStart");
        // Starting it leaves mStart false and adds one entry to the manager's side-mission list.
        // After three kills, slot 1 is expected to read 1.
        Assert.False(MyGameManager.instance.mStart);
        Assert.Single(MyGameManager.instance.sceneAdditiveMissionsList);
        Kill(3);
        Assert.True(Shown("PanelMissionC"));
        Assert.Equal(1, MyGameSaver.GetMissionAdditive(1));
        Assert.Equal(5, MyGameSaver.CMission);
        Assert.True(MyGameSaver.PlayerMoney >= 1000);
        // Reopening the level with the same setup must leave the finished side mission inactive.
        Open(missions);
        Assert.False(a.gameObject.activeSelf);
    }

    [Fact]
    public void TheTestMission()
    {
        MyGameSaver.PlayerMoney = 0;
        MissionTest t = null;
        Open(scene: () =>
        {
            t = Trigger<MissionTest>("TestMission", null, Spot).GetComponent<MissionTest>();
            Node("Marker", t.transform);
            Node("Arrow", t.transform);
            for (int i = 0; i < 2; i++)
            {
                // Two inactive zombies form the mission's ais. Starting the mission must turn both
                // on, since FindObjectsOfType finds only active objects, and hide its first child,
                // the Marker node.
                var z = Object.Instantiate(Zombie(), Spot + new Vector3(i * 3, 0, 20), Quaternion.identity, t.transform);
                z.SetActive(false);
                t.ais.Add(z);
            }
        });
        DriveTo(Spot);
        Assert.True(Shown("PanelMission"));
        Click("BtnMStart");
        Engine.Frame();
        Assert.Equal(2, Object.FindObjectsOfType<AIController>().Length);
        Assert.False(t.transform.GetChild(0).gameObject.activeSelf);
        Kill(1);
        Assert.True(Shown("PanelMissionC"));
        Assert.True(MyGameSaver.PlayerMoney >= 1000);
    }
}
