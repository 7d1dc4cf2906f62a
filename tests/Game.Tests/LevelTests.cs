/*
 * Plays a level scene through its main rules: each test writes saved progress through MyGameSaver,
 * calls Open with callbacks that add objects to the scene, advances simulated time with Engine,
 * then checks the car, weapon, health, HUD labels and saved values. Mission, Spawn, Box, Station
 * and Barrel build small objects that carry only the colliders, child nodes and components the
 * level scripts use. Saved values that choose the car, upgrades and missions are written before
 * Open so the level starts with them.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;
using static Level;
using static Scenes;

public class LevelTests : World
{
    /// <summary>
    /// Creates a trigger mission node with a MissionGUI and empty "MapObjects" and "Enemy" children
    /// under the parent. The mission component itself is added last, once the collider, GUI and
    /// children already exist.
    /// </summary>
    public static T Mission<T>(Transform parent, string name) where T : Component
    {
        var m = Node(name, parent);
        m.AddComponent<BoxCollider>().isTrigger = true;
        m.AddComponent<MissionGUI>();
        Node("MapObjects", m.transform);
        Node("Enemy", m.transform);
        return m.AddComponent<T>();
    }

    /// <summary>
    /// Copies the prefab at the given point with no rotation and returns the requested component
    /// from the root of the copy, which is null if the root lacks it.
    /// </summary>
    public static T Spawn<T>(GameObject prefab, Vector3 at) where T : Component
    {
        return Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<T>();
    }

    [Fact]
    public void LevelStartsWithTheSavedCarItsUpgradesAndTheCurrentMissions()
    {
        // Car index 3 is the fourth car, hence "PlayerCar4(Clone)" below. The upgrade array maps
        // in order to weapon 1, engine 2, armor 0, bumper -1 and spikes 1, and -1 leaves every
        // bumper inactive, as the part checks below confirm.
        MyGameSaver.PlayerCCar = 3;
        MyGameSaver.SaveSelectedCar(3, new CarInfo { cu = new[] { 1, 2, 0, -1, 1 } });
        MyGameSaver.CMission = 2;
        MyGameSaver.SaveMissionAdditive(2);
        // Seven missions are created in order, so child index 0 is Mission_1, 1 is Mission_2 and 2
        // to 6 are the additive ones. The second callback moves the start point, which sets where
        // the car appears.
        Open(all =>
        {
            Mission<Mission1>(all, "Mission_1");
            Mission<Mission1>(all, "Mission_2").transform.position = new Vector3(0, 0, 100);
            for (int i = 1; i <= 5; i++) Mission<MissionAdditive>(all, "MissionAdditive_" + i + " (1)");
        }, () => Object.FindObjectOfType<StartPointScript>().transform.position = new Vector3(5, 0, 5));
        Assert.Equal("PlayerCar4(Clone)", Car.name);
        Assert.Equal(new Vector3(5, 0, 5), Car.transform.position);
        Assert.Equal(8.17f, RCCCarCamera.instance.distance);
        Assert.Equal(120, PlayerHealth.instance.currentHealth);
        Assert.Equal(1.5f, Car.GetComponent<CollisionDamadeScript>().collisionDamage, 3);
        // The engine power curve is rounded before comparing so small float differences don't fail
        // the test.
        Assert.Equal(new[] { 0, 13f, 26, 26, 26, 26, 26 }, Car.GetComponent<CarController>().engine.powerArray.Select(p => (float)System.Math.Round(p)));
        var parts = Car.GetComponentInChildren<CarUpgrades>();
        Assert.True(parts.weaponList[1].activeSelf && parts.engineList[2].activeSelf && parts.armorList[0].activeSelf && parts.spikesList[1].activeSelf);
        Assert.DoesNotContain(parts.bumperList, b => b.activeSelf);
        Assert.Equal(WeaponController.WeaponType.firegun, Gun.weaponType);
        var missions = GameObject.Find("Missions").transform;
        // The active pattern follows from CMission = 2 and the additive save of 2 written above.
        Assert.Equal(new[] { false, true, true, false, true, true, false }, Enumerable.Range(0, 7).Select(i => missions.GetChild(i).gameObject.activeSelf));
        Engine.Seconds(1);
        // The car at (5,0,5) and Mission_2 at (0,0,100) are sqrt(5² + 95²) ≈ 95.1 apart, which the
        // label shows as "95 m".
        Assert.Equal("95 m", GameObject.Find("Label(Clone)").GetComponent<GUIText>().text);
        var marker = Object.FindObjectOfType<ScreanMarker>().gameObject;
        // Turning the marker off and on must leave its distance label working with the same text
        // on the next frame.
        marker.SetActive(false);
        marker.SetActive(true);
        Engine.Frame();
        Assert.Equal("95 m", GameObject.Find("Label(Clone)").GetComponent<GUIText>().text);
        Assert.Equal(Car.transform.position, Object.FindObjectOfType<ShadowScripr>().transform.position);

        // With a car already in the scene, the level uses that car instead of the saved one, and
        // only one PlayerHealth exists.
        Open(scene: () => Object.Instantiate(PlayerCar("SceneCar")));
        Assert.Equal("SceneCar(Clone)", Car.name);
        Assert.Single(Object.FindObjectsOfType<PlayerHealth>());
        Assert.Equal(6f, RCCCarCamera.instance.distance);

        // With no car present, a marker is pointed at a target; a label must still appear once a
        // car is added later.
        Object.Destroy(Car);
        Engine.Frame();
        var target = Node("Target").transform;
        target.position = new Vector3(0, 0, 100);
        Object.Instantiate(MarkerPrefab()).GetComponent<ScreanMarker>().SetMarker(target);
        Engine.Seconds(1);
        Object.Instantiate(PlayerCar());
        Engine.Seconds(1);
        Assert.NotNull(GameObject.Find("Label(Clone)"));
    }

    [Fact]
    public void ButtonsJoystickOrTiltDriveTheCar()
    {
        Open();
        // Control mode 0 (the default) drives with the on-screen gas button and shows the button
        // controller panel.
        Engine.Press(Object.FindObjectOfType<RCCMobileButtons>().gasButton.GetComponent<RCCNGUIController>(), true);
        Engine.Seconds(1);
        Assert.Equal(1f, MyCarInput.y);
        Assert.True(Car.transform.position.z > 2);
        Assert.True(Menu.btnControllerList[0].activeSelf);

        MyGameSaver.CControls = 1;
        Open();
        Assert.True(GameObject.Find("EasyTouchControlsCanvas").transform.GetChild(0).gameObject.activeSelf);
        // Writes the joystick axis directly and clears it afterwards so later opens don't inherit
        // a held input.
        CnControls.CnInputManager.axes["Vertical"] = -1;
        Engine.Seconds(1);
        CnControls.CnInputManager.axes.Clear();
        Assert.True(Car.transform.position.z < -2);

        MyGameSaver.CControls = 2;
        Open();
        // Tilt mode (2): a sideways tilt of 0.5 is expected to give full steering input of 1 while
        // gas is held.
        Input.acceleration = new Vector3(0.5f, 0, 0);
        Engine.Press(Object.FindObjectOfType<RCCMobileButtons>().gasButton.GetComponent<RCCNGUIController>(), true);
        Engine.Seconds(2);
        Assert.Equal(1f, MyCarInput.x);
        Assert.True(Car.transform.position.x > 1);
        Assert.True(Menu.accControllerList[0].activeSelf);
    }

    [Fact]
    public void TheGunKillsAZombieCountingBulletsDown()
    {
        // Upgrade slot 0 set to 0 with all others -1 fits the default gun; bullets start at 100 on
        // the HUD.
        MyGameSaver.SaveSelectedCar(0, new CarInfo { cu = new[] { 0, -1, -1, -1, -1 } });
        MyGameSaver.PlayerMoney = 0;
        AIController z = null;
        Open(scene: () => z = Spawn<AIController>(Zombie(), new Vector3(0, 0, 12)));
        Assert.Equal("100", Menu.textBullets.text);
        var fire = Object.FindObjectOfType<BtnFire>();
        Engine.Press(fire, true);
        Engine.Seconds(5);
        Assert.True(z.aiHealth <= 0);
        Assert.InRange(Gun.bullets, 70, 80);
        Assert.Equal(Gun.bullets.ToString(), Menu.textBullets.text);
        // The kill pays 25 from an empty purse and counts one kill in LevelScores.
        Assert.Equal(25, MyGameSaver.PlayerMoney);
        Assert.Equal(1, LevelScores.getK);

        z = Spawn<AIController>(Zombie(), Car.transform.position + new Vector3(0, 0, 6));
        // With no bullets left, holding fire must leave the new zombie's health at 20.
        Gun.bullets = 0;
        Engine.Seconds(1);
        Assert.Equal(20, z.aiHealth);
        Engine.Press(fire, false);
        // Once the car is destroyed, the saved bullet count read back for car 0 is 0.
        Object.Destroy(Car);
        Engine.Frame();
        Assert.Equal(0, MyGameSaver.LoadCBullets(0, 0));
    }

    [Fact]
    public void TheFlameBurnsAndTheRocketBlasts()
    {
        // Weapon 1 is the flamethrower (the firegun type seen in the first test); one second of
        // flame takes 2 to 10 from 30 health.
        MyGameSaver.SaveSelectedCar(0, new CarInfo { cu = new[] { 1, -1, -1, -1, -1 } });
        AIController z = null;
        Open(scene: () => { z = Spawn<AIController>(Zombie(), new Vector3(0, 0, 5)); z.aiHealth = 30; });
        var fire = Object.FindObjectOfType<BtnFire>();
        Engine.Press(fire, true);
        Engine.Seconds(1);
        Assert.InRange(z.aiHealth, 20, 28);
        Engine.Press(fire, false);
        Engine.Frame();
        // The inactive search is needed because releasing fire disables the flame object.
        Assert.False(Gun.GetComponentInChildren<FireBulletScript>(true).gameObject.activeSelf);

        // Weapon 4 fires physical rockets; three frames of holding fire must launch one, and the
        // blast takes 100 to 125 health.
        MyGameSaver.SaveSelectedCar(0, new CarInfo { cu = new[] { 4, -1, -1, -1, -1 } });
        Open(scene: () => { z = Spawn<AIController>(Zombie(), new Vector3(0, 0, 25)); z.aiHealth = 500; });
        Engine.Press(Object.FindObjectOfType<BtnFire>(), true);
        Engine.Frames(3);
        Engine.Press(Object.FindObjectOfType<BtnFire>(), false);
        Assert.NotNull(Object.FindObjectOfType<PhysicBulletScript>());
        Engine.Seconds(1.5f);
        Assert.InRange(z.aiHealth, 375, 400);
    }

    [Fact]
    public void UnlimitedAmmoAndWeaponUpgrades()
    {
        // Unlimited ammo bought plus a weapon upgrade: the base damage of 10 set before start
        // shows as 15, and 150 bullets stay at 150 while firing.
        MyGameSaver.BuyUAmmo = 1;
        MyGameSaver.SaveWeaponUpgrade(0, -1, 2);
        Open(scene: () => Object.FindObjectOfType<MyGameBalance>().weaponBalanceCarabin.weaponDamage = 10);
        Assert.Equal(150, Gun.bullets);
        Assert.Equal(15, Gun.damage);
        Assert.Equal(2, Object.FindObjectsOfType<WeaponController>().Length);
        Engine.Press(Object.FindObjectOfType<BtnFire>(), true);
        Engine.Seconds(1);
        Assert.Equal(150, Gun.bullets);
    }

    [Fact]
    public void DamageSmokeDeathAndUnlimitedHealth()
    {
        Open();
        // Written after Open; dying must restore this state of money 700, bullets 42 and health
        // 80.
        MyGameSaver.SaveCurrentState(700, 42, 80);
        var health = PlayerHealth.instance;
        health.ApplyDamage(60);
        Assert.Equal("40", Menu.textHealth.text);
        Assert.True(health.smokeParticle.activeSelf);
        // Smoke scale 0.6 matches 60 of 100 health lost; the child smoke only turns on after a
        // further 20 damage.
        Assert.Equal(0.6f, health.smokeParticle.GetComponent<ParticleScaler>().particleScale, 3);
        Assert.False(health.smokeParticle.transform.GetChild(0).gameObject.activeSelf);
        health.ApplyDamage(20);
        Assert.True(health.smokeParticle.transform.GetChild(0).gameObject.activeSelf);
        health.ApplyDamage(50);
        // Overkill damage of 50 on 20 health shows as "0", not a negative number.
        Assert.Equal("0", Menu.textHealth.text);
        Engine.Seconds(1);
        Assert.True(Shown("PanelWasted"));
        // Death shows the Wasted panel, slows time to 0.001 and counts exactly one ad across both
        // ad services.
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Equal(80, health.currentHealth);
        Assert.Equal(700, MyGameSaver.PlayerMoney);
        Assert.Equal(42, Gun.bullets);
        Assert.Equal(1, UM_AdManager.interstitialsShown + UnityEngine.Advertisements.Advertisement.shown);

        // Restart sets health to 100 and time back to 1.
        Click("BtnWStart");
        Assert.Equal(100, health.currentHealth);
        Assert.Equal(1f, Time.timeScale);
        // With unlimHealth set, damage of 30 is expected to raise health from 100 to 130.
        health.unlimHealth = true;
        health.ApplyDamage(30);
        Assert.Equal(130, health.currentHealth);

        // Once mStart is set, death shows the mission-failed panel instead of Wasted.
        MyGameManager.instance.mStart = true;
        health.unlimHealth = false;
        health.ApplyDamage(500);
        Engine.Seconds(1);
        Assert.True(Shown("PanelMissionF"));
    }

    /// <summary>
    /// Builds a trigger box with an "Effect" child made with Node's false argument, adding the
    /// script component last.
    /// </summary>
    static GameObject Box<T>(Vector3 at) where T : Component
    {
        var box = Node("Box");
        box.transform.position = at;
        box.AddComponent<BoxCollider>().isTrigger = true;
        Node("Effect", box.transform, false);
        box.AddComponent<T>();
        return box;
    }

    static AmmoHealthStation Station(AmmoHealthStation.StationType type, Vector3 at)
    {
        var s = Box<AmmoHealthStation>(at).GetComponent<AmmoHealthStation>();
        // The AudioSource is added before the station type is set.
        s.gameObject.AddComponent<AudioSource>();
        s.stationType = type;
        return s;
    }

    [Fact]
    public void PickupsStationsAndWater()
    {
        MyGameSaver.PlayerMoney = 150;
        GameObject ammo = null, aid = null;
        AmmoHealthStation ammoStation = null, aidStation = null;
        Open(scene: () =>
        {
            ammo = Box<BoxAmmoScript>(new Vector3(0, 0, 20));
            aid = Box<BoxHealthScript>(new Vector3(0, 0, 40));
            ammoStation = Station(AmmoHealthStation.StationType.Ammo, new Vector3(50, 0, 0));
            aidStation = Station(AmmoHealthStation.StationType.Health, new Vector3(100, 0, 0));
            Node<WaterDamageScript>("Water").transform.position = new Vector3(200, 0, 0);
        });
        Engine.Frame();
        DriveTo(new Vector3(0, 0, 20));
        // The ammo box adds bullets up to 120 and is destroyed, so driving over its spot again
        // gives nothing.
        Assert.Equal(120, Gun.bullets);
        Assert.False(ammo);
        PlayerHealth.instance.ApplyDamage(50);
        DriveTo(new Vector3(0, 0, 40));
        DriveTo(new Vector3(0, 0, 20));
        // 50 damage leaves 50 health; the health box adds 20, giving 70.
        Assert.Equal(70, PlayerHealth.instance.currentHealth);

        DriveTo(new Vector3(50, 0, 0));
        Assert.True(Shown("PanelRPoint") && Shown("PanelRA"));
        // The ammo station costs $100 from 150, leaving 50; buying brings bullets to 221 and time
        // back to 1.
        Assert.Equal("$100", Menu.textRMoney.text);
        Assert.True(Menu.btnRpointBuy.isEnabled);
        Engine.Click(Menu.btnRpointBuy);
        Assert.Equal(221, Gun.bullets);
        Assert.Equal(50, MyGameSaver.PlayerMoney);
        Assert.Equal(1f, Time.timeScale);

        DriveTo(new Vector3(100, 0, 0));
        Assert.True(Shown("PanelRH"));
        // The health station's buy button is disabled when money is short, and clicking it changes
        // nothing.
        Assert.False(Menu.btnRpointBuy.isEnabled);
        Engine.Click(Menu.btnRpointBuy);
        Assert.Equal(70, PlayerHealth.instance.currentHealth);
        Engine.Click(GameObject.Find("BtnRpointCancel").GetComponent<UIButton>());

        // Water damage brings the shown health to 0 and leads to the Wasted panel.
        DriveTo(new Vector3(200, 0, 0));
        Assert.Equal("0", Menu.textHealth.text);
        Engine.Seconds(1);
        Assert.True(Shown("PanelWasted"));
    }

    [Fact]
    public void RammingHurtsEnemiesAndBarrels()
    {
        AIController z = null;
        BochkaScript barrel = null;
        Open(scene: () =>
        {
            z = Spawn<AIController>(Zombie(), new Vector3(0, 0, 6));
            z.aiHealth = 100;
            barrel = Barrel(new Vector3(0, 0, 30));
        });
        // The car controller is turned off and the car is pushed at 10 forward, so only the ram
        // itself hurts the zombie.
        Car.GetComponent<CarController>().Active(false);
        Car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        Engine.Frames(10);
        Assert.InRange(z.aiHealth, 0, 80);
        var hit = Car.GetComponentsInChildren<AudioSource>().First(a => a.clip && a.clip.name == "Hit");
        Assert.True(hit.isPlaying);
        // The hit sound plays at volume 0.5, and rammed barrels end at health -40 or lower.
        Assert.Equal(0.5f, hit.volume, 2);
        Engine.Seconds(3);
        Assert.True(barrel.health <= -40);
    }

    /// <summary>
    /// Builds a tagged barrel with a collider, a visible model and a "Boom" child made with Node's
    /// false argument, then links both into the script.
    /// </summary>
    static BochkaScript Barrel(Vector3 at)
    {
        var b = Node<BochkaScript>("Barrel");
        b.tag = "Bochka";
        b.transform.position = at;
        b.gameObject.AddComponent<BoxCollider>();
        b.booModel = Node("Model", b.transform);
        b.booParticle = Node("Boom", b.transform, false);
        return b;
    }

    [Fact]
    public void BlastsHurtByDistanceAndSetBarrelsOff()
    {
        BochkaScript first = null, second = null;
        AIController z = null;
        Open(scene: () =>
        {
            first = Barrel(new Vector3(0, 0, 5));
            second = Barrel(new Vector3(0, 0, 12));
            z = Spawn<AIController>(Zombie(), new Vector3(3, 0, 5));
            z.aiHealth = 500;
        });
        first.GetDamage(10);
        // Expected losses are written as two terms to match the two barrels that go off: the
        // player loses 32 (100 to 68) and the zombie 142.
        Assert.Equal(100 - 30 - 2, PlayerHealth.instance.currentHealth);
        // An exploded barrel shows its boom, hides its model, sets off the barrel 7 units away,
        // and is removed within four seconds.
        Assert.True(first.booParticle.activeSelf && !first.booModel.activeSelf);
        Assert.True(second.booParticle.activeSelf);
        Assert.Equal(500 - 95 - 47, z.aiHealth);
        Engine.Seconds(4);
        Assert.False(first);

        z = Spawn<AIController>(Zombie(), new Vector3(30, 0, 30));
        z.aiHealth = 500;
        // A rocket 4 units from the zombie moving at 20 hits within ten frames, is destroyed and
        // deals 100 to 125, the same range as the flamethrower test's rocket.
        var rocket = Spawn<PhysicBulletScript>(Rocket(), new Vector3(30, 0, 26));
        rocket.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        Engine.Frames(10);
        Assert.False(rocket);
        Assert.InRange(z.aiHealth, 375, 400);

        var small = Barrel(z.transform.position + new Vector3(7, 0, 0));
        // With its damage radius cut to 4, a barrel 7 units away must leave the zombie's health
        // unchanged.
        small.damageRadius = 4;
        int health = z.aiHealth;
        small.GetDamage(10);
        Assert.Equal(health, z.aiHealth);
    }
}
