/*
 * Spins the object about local X while playing, accelerating toward rSpeed. After StopWFX it slows
 * at half that rate until crSpeed is no longer positive.
 */
using UnityEngine;

public class WFXRotation : MonoBehaviour
{
    private Transform myTransform;

    private bool s;

    public float rSpeed = 500;

    public float speedV = 900;

    private float crSpeed;


    // Use this for initialization
    private void Start()
    {
        myTransform = transform;
    }

    public void PlayWFX()
    {
        s = true;
    }

    public void StopWFX()
    {
        s = false;
    }

    // Update is called once per frame
    private void Update()
    {
        if (s)
        {
            // With speedV 900, reaching 500 takes about 0.56 seconds, and stopping takes about
            // twice as long.
            if (crSpeed < rSpeed)
                crSpeed += Time.deltaTime * speedV;

            myTransform.Rotate(crSpeed * Time.deltaTime, 0, 0);
        }
        else if (crSpeed > 0)
        {
            crSpeed -= Time.deltaTime * speedV / 2f;
            myTransform.Rotate(crSpeed * Time.deltaTime, 0, 0);
        }
    }
}
