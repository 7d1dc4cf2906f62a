/*
 * Pickup point for mission 13. Start sizes its trigger, starts the arrow on its Trailer child and
 * creates a point marker. A player entering it calls SetPricep, then removes the marker and this
 * object.
 */
using UnityEngine;

public class Mission13Pricep : MonoBehaviour
{
    Mission13 m3;
    bool activeM;
    GameObject screanM;

    void Start ()
    {
        m3 = FindObjectOfType<Mission13>();
        gameObject.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        transform.Find("Trailer/arrow_2").GetComponent<ArrowAnimation>().MyStart();

        // Marker from screanMPoint, unlike the drop point, which uses screanMDP.
        screanM = Instantiate(FindObjectOfType<MyGameManager>().screanMPoint);
        screanM.GetComponent<ScreanMarker>().SetMarker(gameObject.transform);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !activeM)
        {
            m3.SetPricep();
            if (screanM)
                Destroy(screanM);
            // The pickup removes itself once its work is handed to Mission13.
            Destroy(gameObject);
        }
    }

    void OnDisable()
    {
        if (screanM)
            Destroy(screanM);
    }
}
