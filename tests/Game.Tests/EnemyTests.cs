/*
 * Runs enemy behaviour in a freshly opened level and checks it through public state. Zombies,
 * shooters and armed enemy cars come from the Level prefabs, time passes through Engine, and the
 * tests send animation events, damage and car moves by hand. Every test calls Open first, so Car
 * and PlayerHealth.instance refer to the scene just loaded. Values set in MyGameSaver beforehand
 * fix the rewards and scaled stats that the assertions expect.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Level;
using static Scenes;
using static LevelTests;

public class EnemyTests : World
{
    [Fact]
    public void ZombiesChaseAttackOnTheirAnimationEventsAndDie()
    {
        // Starting from zero makes the later check of 25 exactly the reward for this one kill.
        MyGameSaver.PlayerMoney = 0;
        AIController z = null, far = null;
        Open(scene: () =>
        {
            z = Spawn<AIController>(Zombie(), new Vector3(0, 0, 12));
            far = Spawn<AIController>(Zombie(), new Vector3(0, 0, 60));
        });
        Assert.True(z.GetComponent<AudioSource>().isPlaying);
        // From 12 the near zombie must get below 5 within five seconds, while the one spawned at
        // 60 stays exactly where it is.
        Engine.Seconds(5);
        Assert.True(z.transform.position.z < 5);
        Assert.Equal(60, far.transform.position.z);
        var anim = z.GetComponentInChildren<Animator>();
        Assert.Equal(3, anim.GetInteger("a"));
        anim.SendMessage("AAttack");
        Assert.Equal(75, PlayerHealth.instance.currentHealth);
        // A 5-point hit drops the agent speed to 1.25, and the next AAttack is expected to leave
        // health at 75; the ADamage event restores the speed to 2.5.
        z.GetDamage(5);
        Assert.Equal(1.25f, z.GetComponent<NavMeshAgent>().speed);
        anim.SendMessage("AAttack");
        Assert.Equal(75, PlayerHealth.instance.currentHealth);
        anim.SendMessage("ADamage");
        Assert.Equal(2.5f, z.GetComponent<NavMeshAgent>().speed);
        DriveTo(new Vector3(0, 0, -20));
        anim.SendMessage("AAttack");
        Assert.Equal(75, PlayerHealth.instance.currentHealth);
        // Two lethal hits in a row must raise onDie only once, pay 25 and count one kill in
        // LevelScores.
        int died = 0;
        z.onDie.AddListener(() => died++);
        z.GetDamage(50);
        z.GetDamage(50);
        Assert.Equal(1, died);
        Assert.Equal(5, anim.GetInteger("a"));
        Assert.Equal(25, MyGameSaver.PlayerMoney);
        Assert.Equal(1, LevelScores.getK);
        Engine.Seconds(4);
        Assert.True(z);
        Car.transform.eulerAngles = new Vector3(0, 180, 0);
        DriveTo(new Vector3(0, 0, -100));
        Engine.Seconds(1);
        Assert.False(z);
    }

    [Fact]
    public void ShootersDetectChaseShootAndFollowTheDifficulty()
    {
        // At difficulty 2 the expected 60 health and 15 damage are the prefab's 40 and 10 times
        // 1.5. At difficulty 0 below, 30 health (29 after a 1-point hit) and 7 damage are
        // expected.
        MyGameSaver.CDifficulty = 2;
        MyGameSaver.PlayerMoney = 0;
        AIHController s = null;
        Open(scene: () => s = Spawn<AIHController>(Shooter(), new Vector3(0, 0, 30)));
        Engine.Seconds(1);
        Assert.Equal(30, s.transform.position.z);
        // At 30 the shooter stays put. Moved to 19, it must come within 16, close to its attack
        // range of 15.
        s.transform.position = new Vector3(0, 0, 19);
        Engine.Seconds(2);
        Assert.Equal(60, s.aiHealth);
        Assert.Equal(15, s.aiDamage);
        Assert.True(s.transform.position.z < 16);
        var anim = s.GetComponentInChildren<Animator>();
        Assert.Equal(3, anim.GetInteger("a"));
        // An AnimationEventScript on the model gets one frame before AAttack is sent, and the shot
        // costs the player 15.
        anim.gameObject.AddComponent<AnimationEventScript>();
        Engine.Frame();
        anim.SendMessage("AAttack");
        Assert.Equal(85, PlayerHealth.instance.currentHealth);
        s.GetDamage(60);
        Assert.Equal(50, MyGameSaver.PlayerMoney);
        Engine.Seconds(4);
        Assert.False(s);

        MyGameSaver.CDifficulty = 0;
        Open(scene: () => s = Spawn<AIHController>(Shooter(), new Vector3(0, 0, 60)));
        Assert.False(s.GetComponentInChildren<Animator>().enabled);
        Engine.Seconds(4);
        s.GetDamage(1);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.name == "New Game Object" && a.transform.parent == null);
        Assert.Equal(29, s.aiHealth);
        Assert.Equal(7, s.aiDamage);
    }

    [Fact]
    public void ArmedCarsChaseShootAndBurn()
    {
        AICController c = null;
        Open(scene: () =>
        {
            c = Spawn<AICController>(ArmedCar<AICController>(), new Vector3(0, 0, 25));
            c.transform.rotation = Quaternion.Euler(0, 180, 0);
            c.aiDamage = 5;
        });
        Engine.Seconds(3);
        Assert.True(c.transform.position.z < 20);
        Assert.InRange(PlayerHealth.instance.currentHealth, 1, 95);
        // GetDamage arrives as a message. At 15 damage the smoke shows at scale 0.6, and 10 more
        // stops the AI driver; the car is then removed and leaves a CarBoo clone.
        c.SendMessage("GetDamage", 15);
        Assert.True(c.transform.Find("SmokeParticle").gameObject.activeSelf);
        Assert.Equal(0.6f, c.GetComponentInChildren<ParticleScaler>().particleScale, 2);
        c.SendMessage("GetDamage", 10);
        Assert.False(c.GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>().enabled);
        Engine.Seconds(3);
        Assert.False(c);
        Assert.NotNull(GameObject.Find("CarBoo(Clone)"));
    }

    [Fact]
    public void MarkersSpawnEnemiesNearThePlayerAndFarEnemiesAreParked()
    {
        ZType marker = null;
        Open(scene: () =>
        {
            marker = Marker(Zombie(), null);
            marker.transform.position = new Vector3(0, 0, 100);
            var points = Node("SpawnPoints");
            Node("InView", points.transform).transform.position = new Vector3(0, 0, 20);
            Node("Behind", points.transform).transform.position = new Vector3(0, 0, -30);
        });
        // The marker at 100 survives the first 1.5 seconds and is used up once the car reaches 60,
        // leaving a zombie between 95 and 100.
        Engine.Seconds(1.5f);
        Assert.True(marker);
        DriveTo(new Vector3(0, 0, 60));
        Engine.Seconds(1.5f);
        Assert.False(marker);
        var z = Object.FindObjectOfType<AIController>();
        Assert.InRange(z.transform.position.z, 95, 100);

        // Driving to 200 parks the zombie inactive under an AIDespawn, and returning to 110 wakes
        // it again.
        DriveTo(new Vector3(0, 0, 200));
        Engine.Seconds(1);
        Assert.False(z.gameObject.activeInHierarchy);
        Assert.NotNull(z.GetComponentInParent<AIDespawn>());
        DriveTo(new Vector3(0, 0, 110));
        Engine.Seconds(1.5f);
        Assert.True(z.gameObject.activeInHierarchy);

        AISpawner.instance.AddSpawnPoint(GameObject.Find("SpawnPoints"));
        DriveTo(Vector3.zero);
        // With the car at the origin, the spawn is expected at the point named Behind rather than
        // at InView.
        var spawned = AISpawner.instance.SpawnAI(Zombie());
        Assert.Equal(new Vector3(0, 0, -30), spawned.transform.position);
    }
}
