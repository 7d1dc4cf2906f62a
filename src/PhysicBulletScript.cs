/*
 * Handles a projectile's first collision. With makeHit set, it damages only the object it struck
 * and spawns an effect chosen by the target's tag. Otherwise it spawns fxPrefab and applies area
 * damage that falls off with distance. In both cases the bullet then destroys itself.
 */
using UnityEngine;

public class PhysicBulletScript : MonoBehaviour
{
    public bool makeHit;

    public void OnCollisionEnter(Collision collision)
    {
        if (makeHit)
            MakeHit(collision);
        else
        {
            GameObject g = Instantiate(fxPrefab, transform.position, transform.rotation);
            g.transform.parent = null;
            MakeBoo();
        }

        // The bullet is removed after either branch, so each bullet handles only one collision.
        Destroy(gameObject);
    }

    public GameObject fxPrefab;
    public GameObject fxMetalPrefab;

    [Range(1, 25)]
    public float damageRadius = 10;
    [Range(10, 150)]
    public int minAiDamage = 25;
    [Range(10, 150)]
    public int maxAiDamage = 125;
    [Range(10, 150)]
    public int minPlayerDamage = 25;
    [Range(10, 150)]
    public int maxPlayerDamage = 90;

    void MakeBoo()
    {
        // Finds every collider overlapping the blast sphere. Each collider is checked against all
        // three tags independently.
        Collider[] collidersHit = Physics.OverlapSphere(transform.position, damageRadius);
        foreach (Collider col in collidersHit)
        {
            if (col.tag == "Player")
            {
                float distance = Vector3.Distance(transform.position, col.transform.position);
                // Linear falloff from the max damage at the centre. With max 90, min 25 and radius
                // 10, k = 6.5, so at distance 4 the damage is 90 - 26 = 64, and at distance 10 it
                // is 25.
                float k = (maxPlayerDamage - minPlayerDamage) / damageRadius;
                float damage = maxPlayerDamage - (k * distance);
                // Damage goes to the PlayerHealth found in the scene rather than to the collider
                // that was hit. The float is truncated to an int.
                FindObjectOfType<PlayerHealth>().ApplyDamage((int) damage);
                Debug.Log(col.name + damage);
            }

            if (col.tag == "Enemy")
            {
                float distance = Vector3.Distance(transform.position, col.transform.position);
                float k = (maxAiDamage - minAiDamage) / damageRadius;
                int damage = (int) (maxAiDamage - (k * distance));
                col.SendMessage("GetDamage", damage);
                Debug.Log(col.name + damage);
            }

            if (col.tag == "Bochka")
                col.gameObject.SendMessage("GetDamage", maxAiDamage);
        }
    }

    void MakeHit(Collision h)
    {
        if (h.gameObject.tag == "Enemy")
        {
            // A direct hit deals the integer average, so 125 and 25 give 75.
            h.gameObject.SendMessage("GetDamage", (maxAiDamage + minAiDamage) / 2);
            GameObject g = Instantiate(fxPrefab, transform.position, transform.rotation);
            g.transform.parent = null;
        }
        else
        {
            if (h.gameObject.tag == "Bochka")
                h.gameObject.SendMessage("GetDamage", (maxAiDamage + minAiDamage) / 2);

            // The metal effect is turned 90 degrees about Y relative to the bullet's rotation.
            Quaternion rot = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0f, 90, 0f));
            GameObject g = Instantiate(fxMetalPrefab, transform.position, rot);
            g.transform.parent = null;
        }
    }
}
