/*
 * Holds the static language index cgl, which stays -1 until the CLanguage setter assigns it, and a
 * per-object cId.
 */
using UnityEngine;

public class MyLocalization : MonoBehaviour
{
    public static int cgl = -1;
    public int cId;
}
