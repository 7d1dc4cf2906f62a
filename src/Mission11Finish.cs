/*
 * The player reaching the finish trigger completes mission 11; any other collider entering it
 * fails the mission.
 */
using UnityEngine;

public class Mission11Finish : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
            FindObjectOfType<Mission11>().DoneMission();
        else
            FindObjectOfType<Mission11>().FMission();
    }
}
