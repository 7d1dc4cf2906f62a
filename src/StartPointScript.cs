/*
 * Returns the transform of the first StartPointScript found in the scene, or null when there is
 * none.
 */
using UnityEngine;

public class StartPointScript : MonoBehaviour
{
    public static Transform GetStartPoint()
    {
        StartPointScript x = FindObjectOfType<StartPointScript>();

        if (x)
            return x.transform;

        return null;
    }
}
