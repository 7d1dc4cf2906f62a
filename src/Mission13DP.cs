/*
 * Drop point for mission 13. Start sizes its trigger to a 4-unit cube, starts its arrow and
 * creates a screen marker. The first player entry completes the mission, and the marker is removed
 * whenever this object is disabled.
 */
using UnityEngine;

public class Mission13DP : MonoBehaviour
{
    Mission13 m3;
    bool activeM;
    GameObject screanM;
    void Start ()
    {
        m3 = FindObjectOfType<Mission13>();
        gameObject.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        transform.Find("arrow_2").GetComponent<ArrowAnimation>().MyStart();

        screanM = Instantiate(FindObjectOfType<MyGameManager>().screanMDP);
        screanM.GetComponent<ScreanMarker>().SetMarker(gameObject.transform);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !activeM)
        {
            // Latched so repeated entries cannot call DoneMission again.
            activeM = true;
            m3.DoneMission();
        }
    }

    void OnDisable()
    {
        if (screanM)
            Destroy(screanM);
    }
}
