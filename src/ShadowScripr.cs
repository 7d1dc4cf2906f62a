using UnityEngine;

/// <summary>
/// Places the object on the player each frame and keeps only the yaw, so it stays flat.
/// </summary>
public class ShadowScripr : MonoBehaviour
{
    private Transform pTranfsorm;

    private Transform myTranfsorm;

    // Use this for initialization
    private void Start()
    {
        myTranfsorm = transform;

        pTranfsorm = FindObjectOfType<PlayerHealth>().gameObject.transform;
    }


    // Update is called once per frame
    private void Update()
    {
        myTranfsorm.position = pTranfsorm.position;

        myTranfsorm.rotation = Quaternion.Euler(0, pTranfsorm.rotation.eulerAngles.y, 0);
    }
}
