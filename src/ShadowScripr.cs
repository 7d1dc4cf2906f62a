using UnityEngine;

/// <summary>
/// Places the object on the player each frame and keeps only the yaw, so it stays flat.
/// </summary>
public class ShadowScripr : MonoBehaviour
{
    private Transform pTransform;

    private Transform myTransform;

    // Use this for initialization
    private void Start()
    {
        myTransform = transform;

        pTransform = FindObjectOfType<PlayerHealth>().gameObject.transform;
    }


    // Update is called once per frame
    private void Update()
    {
        myTransform.position = pTransform.position;

        myTransform.rotation = Quaternion.Euler(0, pTransform.rotation.eulerAngles.y, 0);
    }
}
