/*
 * Completes mission 12 when the main vehicle, named CMain, enters this trigger.
 */
using UnityEngine;

public class Mission12Finish : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "CMain")
        {
            FindObjectOfType<Mission12>().DoneMission();
        }
    }

  

}
