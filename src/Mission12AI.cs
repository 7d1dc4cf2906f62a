/*
 * Steers one enemy toward whichever is nearer, the main AI or the player. Start first aims it at
 * the main AI, then NearTarget checks the distances after 3 s and again every second after that.
 * onHit sets the hit flag.
 */
using UnityEngine;

public class Mission12AI : MonoBehaviour
{
    Transform maiTransform;
    Transform myTransform;
    Transform playerTransform;
    AICControllerBase ai;
    /// <summary>
    /// -1 means no target yet, so the first SetTarget(0) call is applied.
    /// </summary>
    int setTarget = -1;
    float pDistance;
    float maiDistance;
    bool hit;

    public void Start()
    {
        ai = GetComponent<AICControllerBase>();

        //main ai
        maiTransform = FindObjectOfType<Mission12AIC>().gameObject.transform;
        //player
        playerTransform = FindObjectOfType<PlayerHealth>().gameObject.transform;
        //my ai
        myTransform = transform;

        ai.onHit.AddListener(SetHit);

        myTransform.parent = null;
        SetTarget(0);

        gameObject.SetActive(true);
        Invoke("NearTarget", 3);
    }

    public void SetHit()
    {
        if(!hit)
        {
            hit = true;
        }
    }

    public void SetTarget(int a)
    {
        // Asking for the current target again does nothing, which avoids resetting the AI's target
        // every second.
        if (a == setTarget)
            return;

        //main ai
        if(a == 0)
            ai.SetTarget(maiTransform.gameObject);
        // player
        else
            ai.SetTarget(playerTransform.gameObject);

        setTarget = a;
    }

    public void NearTarget()
    {
        pDistance = Vector3.Distance(myTransform.position, playerTransform.position);
        maiDistance = Vector3.Distance(myTransform.position, maiTransform.position);

        // On a tie the enemy keeps to the main AI.
        if (pDistance < maiDistance)
            SetTarget(1);
        else
            SetTarget(0);

        // Reschedules itself, so the check runs once a second from then on.
        Invoke("NearTarget", 1);
    }

    

}
