// A level scene as it holds its objects: the in-game menu and its panels, the controls, the chase
// camera with the spawner, the game manager with its prefabs, balance, scores, music, ads, the start
// point and the missions. The player's car and the enemies are prefabs, as the scene holds them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using static Scenes;

/// <summary>
/// Builds the level scene and its prefabs, and gives shortcuts to the player's car, the menu, a
/// gun, panel checks, button clicks and car moves.
/// </summary>
public static class Level
{
    /// <summary>
    /// Panels go into the menu's panelsList in this order, each with a background sprite. Shown
    /// looks them up by name, so a name missing here makes First throw.
    /// </summary>
    public static readonly string[] Panels = { "PanelMission", "PanelMissionC", "PanelMissionF", "PanelWasted", "PanelPause", "PanelBgPause", "PanelMap", "PanelRPoint", "PanelRA", "PanelRH", "PanelMM", "PanelMA" };
    /// <summary>
    /// Added to the menu's uiButton list in this order.
    /// </summary>
    public static readonly string[] MenuButtons = { "BtnPause", "BtnResume", "BtnRestart", "BtnMStart", "BtnMCancel", "BtnMCContinue", "BtnMCGarage", "BtnMFTry", "BtnWStart", "BtnWGarage", "BtnRpointCancel", "M" };
    /// <summary>
    /// Weapon type i goes to the car's weapon part i, W0 to W4.
    /// </summary>
    public static readonly WeaponController.WeaponType[] Weapons = { WeaponController.WeaponType.machinegun, WeaponController.WeaponType.firegun, WeaponController.WeaponType.shotgun, WeaponController.WeaponType.carabin, WeaponController.WeaponType.rocketLauncher };

    /// <summary>
    /// Effects are bare named prefabs; the tests find what they spawn by clone name, as with
    /// Boom(Clone) and CarBoo(Clone).
    /// </summary>
    public static GameObject Effect(string name) { return Engine.Asset(() => Node(name)); }

    /// <summary>
    /// Returns the renderer. The Animator on the same node is what the tests reach with
    /// GetComponentInChildren&lt;Animator&gt;.
    /// </summary>
    static Renderer Model(Transform parent, string name = "Model")
    {
        var model = Node(name, parent);
        model.AddComponent<Animator>();
        return model.AddComponent<MeshRenderer>();
    }

    /// <summary>
    /// Tagged Player and holding PlayerHealth, which is how the chase camera and the Car shortcut
    /// find it; the collider is 2 by 2 by 4, lifted 0.5.
    /// </summary>
    public static GameObject PlayerCar(string name = "PlayerCar1")
    {
        return Engine.Asset(() =>
        {
            var car = Node(name);
            car.tag = "Player";
            car.AddComponent<Rigidbody>();
            var body = car.AddComponent<BoxCollider>();
            body.size = new Vector3(2, 2, 4);
            body.center = new Vector3(0, 0.5f, 0);
            car.AddComponent<AudioSource>().playOnAwake = false;
            var health = car.AddComponent<PlayerHealth>();
            health.dieSound = new AudioClip("Die", 1);
            health.smokeParticle = Node("Smoke", car.transform, false);
            health.smokeParticle.AddComponent<ParticleScaler>();
            Node("Fire", health.smokeParticle.transform, false);
            car.AddComponent<CollisionDamadeScript>().carHitSound = new AudioClip("Hit", 0.5f);
            car.AddComponent<CarController>();
            var parts = Garage.Model(car.transform);
            for (int i = 0; i < 5; i++)
            {
                // Each weapon part gets a WeaponController of type Weapons[i], placed 0.5 up and
                // 2.5 forward of its parent model.
                var w = parts.weaponList[i].AddComponent<WeaponController>();
                w.weaponType = Weapons[i];
                w.transform.localPosition = new Vector3(0, 0.5f, 2.5f);
                // The flame gun gets a trigger box 2 by 2 by 6 centred 3.5 ahead, so it covers 0.5
                // to 6.5 in front of the flame node.
                if (w.weaponType == WeaponController.WeaponType.firegun)
                {
                    var flame = Node<FireBulletScript>("Flame", w.transform);
                    var box = flame.gameObject.AddComponent<BoxCollider>();
                    box.isTrigger = true;
                    box.size = new Vector3(2, 2, 6);
                    box.center = new Vector3(0, 0, 3.5f);
                }
                // Only the rocket launcher gets a rocket prefab.
                if (w.weaponType == WeaponController.WeaponType.rocketLauncher)
                    w.rocketPrefab = Rocket();
            }
            return car;
        });
    }

    /// <summary>
    /// A physics bullet with its own Rigidbody and a 0.3 box, carrying two effects: Explosion and
    /// Sparks.
    /// </summary>
    public static GameObject Rocket()
    {
        return Engine.Asset(() =>
        {
            var rocket = Node<PhysicBulletScript>("Rocket");
            rocket.gameObject.AddComponent<Rigidbody>();
            rocket.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
            rocket.fxPrefab = Effect("Explosion");
            rocket.fxMetalPrefab = Effect("Sparks");
            return rocket.gameObject;
        });
    }

    // A zombie: AIController on a NavMeshAgent, the animated model first, and the attack point.
    public static GameObject Zombie(string name = "Zombie")
    {
        return Engine.Asset(() =>
        {
            var z = Node(name);
            z.tag = "Enemy";
            Model(z.transform);
            // The attack point sits 1 up and 0.5 ahead of the zombie.
            Node("attackObject", z.transform).transform.localPosition = new Vector3(0, 1, 0.5f);
            z.AddComponent<CapsuleCollider>();
            z.AddComponent<NavMeshAgent>();
            z.AddComponent<AudioSource>();
            var sounds = z.AddComponent<AISounds>();
            sounds.moveSound = new AudioClip("Groan", 2);
            // Health 20 is the zombie's whole pool; each 50-point hit in EnemyTests exceeds it.
            z.AddComponent<AIController>().aiHealth = 20;
            return z;
        });
    }

    public static GameObject Shooter(string name = "Shooter")
    {
        return Engine.Asset(() =>
        {
            var s = Node(name);
            s.tag = "Enemy";
            Model(s.transform);
            s.AddComponent<CapsuleCollider>();
            s.AddComponent<NavMeshAgent>();
            s.AddComponent<AudioSource>();
            var sounds = s.AddComponent<AIHSounds>();
            sounds.detectSound = new[] { new AudioClip("Hey", 1) };
            sounds.dieSound = new[] { new AudioClip("Argh", 1) };
            sounds.damageSound = new[] { new AudioClip("Ouch", 1) };
            var ai = s.AddComponent<AIHController>();
            ai.attackEffectTransform = Node("Muzzle", s.transform).transform;
            ai.attackEffectTransform.gameObject.AddComponent<MeshRenderer>();
            // Range 15, damage 10 and health 40 are the base values that the difficulty tests
            // compare against. tochnost is set to 100, and the ray mask uses Unity's default
            // raycast layers.
            ai.attackRange = 15;
            ai.tochnost = 100;
            ai.aiDamage = 10;
            ai.aiHealth = 40;
            ai.lMask = Physics.DefaultRaycastLayers;
            return s;
        });
    }

    /// <summary>
    /// Builds an AICControllerBase driver on a car body with CarController and CarAIControl, so it
    /// moves through the car stubs. Tests look up SmokeParticle and NavAgentObject by name, and
    /// Chassis for the escort truck's body nodes.
    /// </summary>
    public static GameObject ArmedCar<T>(string name = "EnemyCar") where T : AICControllerBase
    {
        return Engine.Asset(() =>
        {
            var c = Node(name);
            c.tag = "Enemy";
            c.AddComponent<Rigidbody>();
            c.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
            c.AddComponent<AudioSource>();
            c.AddComponent<CarController>();
            c.AddComponent<CarAIControl>();
            c.AddComponent<CarAudio>();
            var smoke = Node<ParticleScaler>("SmokeParticle", c.transform, false);
            Node("Fire", smoke.transform, false);
            var attack = Node<AudioSource>("AttackEffectTransform", c.transform);
            Node<ParticleSystem>("Flash", attack.transform);
            Node<NavMeshAgent>("NavAgentObject", c.transform);
            Node("ShootPoint", c.transform).transform.localPosition = new Vector3(0, 1, 2.5f);
            var chassis = Node<MeshRenderer>("Chassis", c.transform).transform;
            Model(chassis, "Driver");
            Node<WheelCollider>("Wheel", Node("Wheel Colliders", c.transform).transform);
            Node("MapObjects", c.transform);
            var ai = c.AddComponent<T>();
            // lMask is set only when the driver is an AICController.
            if (ai is AICController a) a.lMask = Physics.DefaultRaycastLayers;
            return c;
        });
    }

    /// <summary>
    /// A prefab of a marker that holds just this enemy.
    /// </summary>
    public static GameObject ZType(GameObject enemy)
    {
        return Engine.Asset(() => Marker(enemy, null).gameObject);
    }

    /// <summary>
    /// A ZType node, named Z unless given another name, whose zList holds the enemy prefab.
    /// </summary>
    public static ZType Marker(GameObject enemy, Transform parent, string name = "Z")
    {
        var z = Node<ZType>(name, parent);
        z.zList.Add(enemy);
        return z;
    }

    /// <summary>
    /// A ScreanMarker prefab with a GUIText prefab in its gt field; the game manager gets three
    /// separate copies.
    /// </summary>
    public static GameObject MarkerPrefab()
    {
        return Engine.Asset(() =>
        {
            var m = Node<ScreanMarker>("ScreanMarker");
            m.gt = Engine.Asset(() => Node<GUIText>("Label").gameObject);
            return m.gameObject;
        });
    }

    // Loads the level; `scene` adds the objects a job needs, `missions` the children of "Missions".
    public static void Open(Action<Transform> missions = null, Action scene = null, List<GameObject> missionPrefabs = null)
    {
        // Resources loaded by name (PanelSaving, CarBoo and ImpactMetalH) are registered before
        // the scene opens.
        Engine.AddResource("PanelSaving", Engine.Asset(() =>
        {
            var saving = Node<SavingGUI>("PanelSaving");
            saving.gameObject.AddComponent<UIPanel>();
            Label("Text", saving.transform, "Saving");
            return saving.gameObject;
        }));
        Engine.AddResource("CarBoo", Effect("CarBoo"));
        Engine.AddResource("ImpactMetalH", Effect("ImpactMetalH"));
        // Level_1 is scene 4, next to the garage (2), level select (3) and comix (5) scenes, which
        // hold only the loader.
        Engine.AddScene("Level_1", 4, () =>
        {
            Loader();
            var root = Node<UIRoot>("UI Root").transform;
            var menu = Node<MyGameMenu>("GameMenu", root);
            foreach (var p in Panels)
            {
                var panel = Node<UIPanel>(p, root, false);
                Node<UI2DSprite>("Background", panel.transform);
                menu.panelsList.Add(panel.gameObject);
            }
            foreach (var b in MenuButtons) menu.uiButton.Add(Button(b, root));
            // Every public UILabel, UIButton or UI2DSprite field of MyGameMenuBase and MyGameMenu
            // gets a widget named after the field, which is how Menu.textAMissionMoney and Click
            // by name work.
            foreach (var f in typeof(MyGameMenuBase).GetFields().Concat(typeof(MyGameMenu).GetFields()))
            {
                if (f.FieldType == typeof(UILabel)) f.SetValue(menu, Label(f.Name, root));
                if (f.FieldType == typeof(UIButton)) f.SetValue(menu, Button(f.Name, root));
                if (f.FieldType == typeof(UI2DSprite)) f.SetValue(menu, Node<UI2DSprite>(f.Name, root));
            }
            menu.btnRestartGameObject = Button("BtnRestartMission", root).gameObject;
            menu.btnToBaseGameObject = Button("BtnToBase", root).gameObject;
            menu.missionStartBGList.Add(new Sprite());
            menu.missionStartCharacterList.Add(new Sprite());
            // One controller node of each kind: pedals, joystick frame and tilt hint.
            menu.btnControllerList.Add(Node("Pedals", root, false));
            menu.joyControllerList.Add(Node("JoystickFrame", root, false));
            menu.accControllerList.Add(Node("TiltHint", root, false));
            Node("Joystick", Node("EasyTouchControlsCanvas").transform, false);
            var map = Node<MapScript>("Map", root);
            Node("MapView", map.transform, false);
            Node<Camera>("MapCamera", Node("LevelMap").transform, false).transform.eulerAngles = new Vector3(90, 30, 0);

            Node<BtnFire>("BtnFire", root);
            // The four mobile pedal buttons each carry an RCCNGUIController; Engine.Press on the
            // gas button drives the speed mission.
            var pedals = Node<RCCMobileButtons>("MobileButtons", root);
            pedals.gasButton = Node<RCCNGUIController>("Gas", pedals.transform).gameObject;
            pedals.brakeButton = Node<RCCNGUIController>("Brake", pedals.transform).gameObject;
            pedals.leftButton = Node<RCCNGUIController>("Left", pedals.transform).gameObject;
            pedals.rightButton = Node<RCCNGUIController>("Right", pedals.transform).gameObject;
            Node<MyCarInput>("CarInput");

            // The main camera carries the chase camera and AISpawner, whose instance the spawner
            // tests use; it starts 3 up and 8 back.
            var cam = Node<Camera>("Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 3, -8);
            cam.gameObject.AddComponent<RCCCarCamera>();
            cam.gameObject.AddComponent<AISpawner>();

            var gm = Node<MyGameManager>("GameManager");
            gm.despawnerGameObject = Engine.Asset(() => Node<AIDespawn>("Despawner").gameObject);
            gm.carShadow = Engine.Asset(() => Node<ShadowScripr>("Shadow").gameObject);
            gm.screanM = MarkerPrefab();
            gm.screanMDP = MarkerPrefab();
            gm.screanMPoint = MarkerPrefab();
            // Four player car prefabs, PlayerCar1 to PlayerCar4.
            gm.playerCarList = new List<GameObject> { PlayerCar("PlayerCar1"), PlayerCar("PlayerCar2"), PlayerCar("PlayerCar3"), PlayerCar("PlayerCar4") };
            gm.aiHitAudioClip = new AudioClip("AiHit", 0.3f);
            gm.mapGameObject = Engine.Asset(() => Node<MapSpriteFix>("MapMarker").gameObject);
            gm.healthBarGameObject = Engine.Asset(() =>
            {
                var hb = Node<HealthBar>("HealthBar");
                Node<SpriteRenderer>("Bar", hb.transform);
                return hb.gameObject;
            });
            gm.arrowGameObject = Engine.Asset(() => Node<ArrowAnimation>("Arrow").gameObject);
            // Mission prefabs replace the manager's list only when given.
            if (missionPrefabs != null) gm.missionsList = missionPrefabs;
            Node<MyGameBalance>("Balance");
            Node<LevelScores>("Scores");
            var music = Node<MusicScript>("Music");
            music.gameObject.AddComponent<AudioSource>().playOnAwake = false;
            // Two level clips and one mission clip.
            music.levelMusicClips = new List<AudioClip> { new AudioClip("Level1", 60), new AudioClip("Level2", 60) };
            music.missionMusicClips = new List<AudioClip> { new AudioClip("Mission1", 60) };
            Node<MyAdmobScript>("Ads");
            Node<StartPointScript>("startPoint");
            // Missions are built under the Missions node first, then the scene extras.
            var all = Node("Missions").transform;
            missions?.Invoke(all);
            scene?.Invoke();
        });
        Engine.AddScene("GarageScene", 2, () => Loader());
        Engine.AddScene("SelectLevelScene", 3, () => Loader());
        Engine.AddScene("ComixScene", 5, () => Loader());
        // Opening Level_1 runs the builder above, and two frames run before the test continues.
        Engine.Open("Level_1");
        Engine.Frames(2);
    }

    /// <summary>
    /// Each shortcut follows the current scene: PlayerHealth.instance, the menu's static field and
    /// the first WeaponController found.
    /// </summary>
    public static GameObject Car { get { return PlayerHealth.instance.gameObject; } }
    public static MyGameMenu Menu { get { return MyGameMenuBase.myGameMenu; } }
    public static WeaponController Gun { get { return UnityEngine.Object.FindObjectOfType<WeaponController>(); } }

    /// <summary>
    /// Reads activeSelf of the named panel; First throws if no panel has that name.
    /// </summary>
    public static bool Shown(string panel) { return Menu.panelsList.First(p => p.name == panel).activeSelf; }

    /// <summary>
    /// GameObject.Find returns only active objects, so the button must be active to be clicked.
    /// </summary>
    public static void Click(string name) { Engine.Click(GameObject.Find(name).GetComponent<UIButton>()); }

    // Drives the car to a point: it is placed there, as the player would have driven it.
    public static void DriveTo(Vector3 p)
    {
        // The car moves by position only, with no travel in between, and then two frames run
        // before the caller checks the result.
        Car.transform.position = p;
        Engine.Frames(2);
    }
}
