/*
 * Holds balance values tuned in the inspector: per-level tables for the four car upgrades, damage
 * and starting bullets for each weapon type, and starting stats for four cars. The nested classes
 * are serializable, so Unity shows and saves them as fields of this component.
 */
using UnityEngine;

public class MyGameBalance : MonoBehaviour
{
    [Header("Upgrades")]
    [Space(5)]
    public SpikesUpgrade spikesUpgrade;
    public BumperUpgrade bumperUpgrade;
    public ArmorUpgrade armorUpgrade;
    public EngineUpgrade engineUpgrade;

    [Header("Weapon")]
    public WeaponBalance weaponBalanceCarabin = new WeaponBalance(WeaponController.WeaponType.carabin);
    public WeaponBalance weaponBalanceFiregun = new WeaponBalance(WeaponController.WeaponType.firegun);
    public WeaponBalance weaponBalanceMachinegun = new WeaponBalance(WeaponController.WeaponType.machinegun);
    public WeaponBalance weaponBalanceRocketLauncher = new WeaponBalance(WeaponController.WeaponType.rocketLauncher);
    public WeaponBalance weaponBalanceShotgun = new WeaponBalance(WeaponController.WeaponType.shotgun);

    [Space(5)]
    public float wL1PlusAmmo = 50f;
    public float wL2PlusDamage = 50f;

    [Header("CarBalance")]
    [Space(5)]
    public CarBalance car1 = new CarBalance();
    public CarBalance car2 = new CarBalance();
    public CarBalance car3 = new CarBalance();
    public CarBalance car4 = new CarBalance();

    /// <summary>
    /// Maps indexes 0 to 3 onto car1 to car4; any other value returns null, so callers need a valid
    /// index.
    /// </summary>
    public CarBalance GetCarBalance(int a)
    {
        CarBalance c = null;
        if (a == 0)
        {
            c = car1;
        }
        else if (a == 1)
        {
            c = car2;
        }
        else if (a == 2)
        {
            c = car3;
        }
        else if (a == 3)
        {
            c = car4;
        }
        return c;
    }

    [System.Serializable]
    public class SpikesUpgrade
    {
        /// <summary>
        /// Four entries, one per upgrade level counted from index 0; the first entry is 1.
        /// </summary>
        public float[] collisionDamage = new float[4] { 1, 1.2f, 1.5f, 1.7f };
    }

    [System.Serializable]
    public class BumperUpgrade
    {
        public float[] armor = new float[4] { 1, 1.2f, 1.5f, 1.7f };
    }

    [System.Serializable]
    public class ArmorUpgrade
    {
        public float[] armor = new float[4] { 1, 1.2f, 1.5f, 1.7f };
    }

    [System.Serializable]
    public class EngineUpgrade
    {
        /// <summary>
        /// The engine table steps by 0.1 per level, smaller steps than the other upgrade tables.
        /// </summary>
        public float[] speed = new float[4] { 1, 1.1f, 1.2f, 1.3f };
    }

    [System.Serializable]
    public class WeaponBalance
    {
        public int weaponDamage = 1;
        public int weaponStartBullets = 100;

        /// <summary>
        /// Hidden from the inspector because the field initializers above fix each weapon's type
        /// through the constructor.
        /// </summary>
        [HideInInspector]
        public WeaponController.WeaponType weaponType;

        public WeaponBalance(WeaponController.WeaponType a)
        {
            weaponType = a;
        }
    }

    [System.Serializable]
    public class CarBalance
    {
        public int startHealth = 100;
        public float startCollisionDamage = 1f;
        public float startCarSpeed = 10f;
    }
}
