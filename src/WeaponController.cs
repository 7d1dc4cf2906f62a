using UnityEngine;

/// <summary>
/// The gun on a weapon model of the player's car. It fires while the scene's BtnFire is held, one
/// shot per shotInterval, and each shot takes a bullet unless ammo is unlimited.
/// </summary>
public class WeaponController : MonoBehaviour
{
    public enum WeaponType { carabin, firegun, machinegun, rocketLauncher, shotgun }

    public WeaponType weaponType;
    public int bullets;
    public int damage;
    [HideInInspector]
    public bool unlimW;

    public float shotInterval = 0.2f;
    public float range = 50;
    public LayerMask lMask = Physics.DefaultRaycastLayers;
    // Rocket launcher: the projectile carrying PhysicBulletScript, launched forward at rocketSpeed.
    public GameObject rocketPrefab;
    public float rocketSpeed = 30;

    private BtnFire btnFire;
    private FireBulletScript flame;
    private int carId;
    private int weaponId;
    private float nextShot;
    private bool mirrored;

    private void Start()
    {
        // A mirrored copy made for the weapon upgrade is only a model; the first gun fires.
        if (FindObjectOfType<WeaponController>() != this)
        {
            mirrored = true;
            enabled = false;
            return;
        }
        MyGameBalance.WeaponBalance wb = GetBalance(FindObjectOfType<MyGameBalance>());
        bullets = wb.weaponStartBullets;
        damage = wb.weaponDamage;
        FindObjectOfType<CarUpgrades>().UpgradeAmunition();

        carId = MyGameSaver.PlayerCCar;
        weaponId = MyGameSaver.GetSelectedCar(carId).cu[0];
        int saved = MyGameSaver.LoadCBullets(carId, weaponId);
        if (saved != -1)
            bullets = saved;

        btnFire = FindObjectOfType<BtnFire>();
        flame = GetComponentInChildren<FireBulletScript>(true);
        if (flame)
        {
            flame.damage = damage;
            flame.gameObject.SetActive(false);
        }
        MyGameMenu.SetBullets(bullets);
    }

    private MyGameBalance.WeaponBalance GetBalance(MyGameBalance mgb)
    {
        if (weaponType == WeaponType.firegun)
            return mgb.weaponBalanceFiregun;
        else if (weaponType == WeaponType.machinegun)
            return mgb.weaponBalanceMachinegun;
        else if (weaponType == WeaponType.rocketLauncher)
            return mgb.weaponBalanceRocketLauncher;
        else if (weaponType == WeaponType.shotgun)
            return mgb.weaponBalanceShotgun;
        else
            return mgb.weaponBalanceCarabin;
    }

    private void Update()
    {
        bool firing = btnFire && btnFire.pressing && bullets > 0;
        if (flame && !firing)
            flame.gameObject.SetActive(false);
        if (!firing || Time.time < nextShot)
            return;
        nextShot = Time.time + shotInterval;
        Shoot();
    }

    private void Shoot()
    {
        if (!unlimW && MyGameSaver.BuyUAmmo != 1)
            bullets--;
        MyGameMenu.SetBullets(bullets);

        if (weaponType == WeaponType.firegun)
        {
            // The flame is lit anew for each shot, so whatever stands in it is burnt once a shot.
            flame.gameObject.SetActive(false);
            flame.gameObject.SetActive(true);
        }
        else if (weaponType == WeaponType.rocketLauncher)
        {
            GameObject rocket = Instantiate(rocketPrefab, transform.position, transform.rotation);
            rocket.GetComponent<Rigidbody>().velocity = transform.forward * rocketSpeed;
        }
        else
        {
            RaycastHit hit;
            if (Physics.Linecast(transform.position, transform.position + transform.forward * range, out hit, lMask)
                && (hit.collider.CompareTag("Enemy") || hit.collider.CompareTag("Bochka")))
            {
                hit.collider.SendMessage("GetDamage", damage);
            }
        }
    }

    public void AddAmmo(int a)
    {
        bullets += a;
        MyGameMenu.SetBullets(bullets);
    }

    private void OnDisable()
    {
        if (!mirrored)
            MyGameSaver.SaveCBullets(carId, weaponId, bullets);
    }
}
