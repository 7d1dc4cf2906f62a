using UnityEngine;

public class RotationScript : MonoBehaviour
{
    private Transform gameobjectTransform;
    public int rSpeed = 100;

    // Use this for initialization
    void Start()
    {
        gameobjectTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime, so rSpeed is in degrees per second around Y.
        gameobjectTransform.Rotate(0, rSpeed * Time.deltaTime, 0);
    }
}
