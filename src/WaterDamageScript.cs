/*
 * Adds a trigger box at Start. A Player-tagged collider entering it takes 1000 damage through the
 * PlayerHealth found in the scene.
 */
using UnityEngine;

public class WaterDamageScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Logs an error naming this object when it is marked static.
        if (gameObject.isStatic)
            Debug.LogError("ZROBI VODU NE STATIC", gameObject);

        gameObject.AddComponent<BoxCollider>().isTrigger = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            FindObjectOfType<PlayerHealth>().ApplyDamage(1000);
        }
    }
}
