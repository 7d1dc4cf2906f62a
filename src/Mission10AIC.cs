/*
 * Drives an AI car around a loop of waypoints and handles its damage and destruction. Start copies
 * the children of wp into wpList, detaches a separate nav-agent object and tells CarAIControl to
 * steer toward it. CheckTarget then runs every 0.1 s: it moves that agent toward the current
 * waypoint and stops the agent whenever the car falls behind it. GetDamage lowers health, shows
 * smoke and fires onHit; at zero health it starts StartDestroy, which shuts the car down.
 * DestroyAI then removes the car once it is off screen. The startDestroy flag, shared by these
 * methods, stops waypoint following once destruction has begun.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Car;

public class Mission10AIC : AICControllerBase
{
    /// <summary>
    /// Hit points; aiPHealth converts them to a percentage for the smoke thresholds.
    /// </summary>
    public int aiHealth = 25;
    Transform aiTransform;
    Vector3 dir;
    float aiPHealth;
    GameObject booEffect;
    GameObject navAgentObject;
    NavMeshAgent navMeshAgent;
    GameObject particleHit;
    bool startDestroy;
    /// <summary>
    /// Last speed given to the agent, so SetSpeed only writes when the value changes.
    /// </summary>
    float setSpeed = 5f;
    Renderer aiRenderer;
    GameObject smokeParticle;

    public GameObject wp;
    public List<Transform> wpList;
    /// <summary>
    /// Starting waypoint index, and CheckTarget counts down from it. wp therefore needs at least 20
    /// children, or the first CheckTarget reads past the end of wpList.
    /// </summary>
    int cwpItem = 19;
    public float cwpDistance;

    GameObject screanM1;

	void Start ()
    {
        gameObject.name += "CarAI";

        aiTransform = transform;
        smokeParticle = aiTransform.Find("SmokeParticle").gameObject;
        // The car does not path-find itself: it chases this nav-agent object, which walks the
        // NavMesh ahead of it.
        navAgentObject = aiTransform.Find("NavAgentObject").gameObject;


        for (int i = 0; i < wp.transform.childCount; i++)
        {
            wpList.Add(wp.transform.GetChild(i));
        }

        InvokeRepeating("CheckTarget", 0.5f,0.1f);


        // Detached so the agent moves independently of the car body instead of being carried along
        // with it.
        navAgentObject.transform.parent = null;
        gameObject.GetComponent<CarAIControl>().SetTarget(navAgentObject.transform);
        navMeshAgent = navAgentObject.GetComponent<NavMeshAgent>();
        // The car's own physics sets its heading, so the agent is not rotated.
        navMeshAgent.updateRotation = false;
        booEffect = Resources.Load<GameObject>("CarBoo");

        // Factor from hit points to percent, e.g. 100 / 25 = 4, so 10 hit points left reads as
        // 40%.
        aiPHealth = 100f / aiHealth;

        // On-screen marker instance that follows this car.
        screanM1 = Instantiate(MyGameManager.instance.screanMDP);
        screanM1.GetComponent<ScreanMarker>().SetMarker(aiTransform);
    }

    void CheckTarget()
    {
        if (startDestroy)
            return;

        // Measured from the agent, not the car, because the agent is what reaches the waypoints.
        cwpDistance = Vector3.Distance(navAgentObject.transform.position, wpList[cwpItem].position);

        // Within 3 units the agent moves on to the previous waypoint; stepping below 0 wraps to
        // the last index.
        if(cwpDistance <= 3)
        {
            cwpItem--;
            if (cwpItem >= wpList.Count)
                cwpItem = 0;

            if (cwpItem < 0)
                cwpItem = wpList.Count - 1;
        }


        navMeshAgent.SetDestination(wpList[cwpItem].position);

        // If the car is more than 7 units behind its agent, the agent halts until the car catches
        // up; otherwise it runs at speed 9.
        if (Vector3.Distance(navAgentObject.transform.position, aiTransform.position) > 7)
        {
            SetSpeed(0);
        }
        else
        {
            SetSpeed(9);
        }
    }

    //player
    public void GetDamage(int damage)
    {
        aiHealth -= damage;

        if(aiHealth > 0)
        {
            // Health as a percentage, e.g. 8 hit points × 4 = 32.
            float nH = aiHealth * aiPHealth;

            // At 50% or less, smoke appears with scale (100 − 32) / 100 = 0.68 in that example,
            // and the smoke's first child turns on at 25% or below.
            if (nH <= 50)
            {
                smokeParticle.SetActive(true);
                smokeParticle.GetComponent<ParticleScaler>().particleScale = (100 - nH)/100;
                smokeParticle.transform.GetChild(0).gameObject.SetActive(nH <= 25);
            }

            // onHit fires only while the car is still alive.
            onHit.Invoke();
        }

        //uncontrolled vehicle
        if (aiHealth <= 0 && !startDestroy)
            StartCoroutine("StartDestroy");
    }


    public void GetCollisinDamage(bool stay)
    {
    }

    IEnumerator StartDestroy()
    {
        // Set first so CheckTarget and GetDamage stop acting on the dying car.
        startDestroy = true;
        if (screanM1)
            screanM1.SetActive(false);

        LevelScores.AddK();

        Instantiate(booEffect, transform.position, transform.rotation);

        // Removes the driver model from the chassis.
        Destroy(aiTransform.Find("Chassis/Driver").gameObject);
        navMeshAgent.enabled = false;
        onDie.Invoke();
        GetComponent<CarAIControl>().enabled = false;
        GetComponent<CarController>().enabled = false;
        GetComponent<CarAudio>().enabled = false;

        smokeParticle.SetActive(true);

        // The disabled car coasts for 1.5 s before its velocity is zeroed.
        yield return new WaitForSeconds(1.5f);

        gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;

        // Each wheel collider is swapped for a small box collider, so the wreck rests on boxes and
        // no longer drives.
        WheelCollider[] wC = aiTransform.Find("Wheel Colliders").GetComponentsInChildren<WheelCollider>();
        foreach (WheelCollider w in wC)
        {
            w.enabled = false;
            w.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1f, 1f);
        }

        gameObject.GetComponent<AudioSource>().Stop();

        aiRenderer = aiTransform.Find("Chassis").gameObject.GetComponentInChildren<Renderer>();
        DestroyAI();

        yield return null;
    }


    void DestroyAI()
    {
        // The car and its detached agent are destroyed only once the chassis renderer is not
        // visible; otherwise this check repeats every second.
        if (!aiRenderer.isVisible)
        {
            Destroy(gameObject);
            Destroy(navAgentObject);
        }
        else
            Invoke("DestroyAI", 1);
    }


    /// <summary>
    /// Skips the agent write when the requested speed equals the last one set.
    /// </summary>
    public void SetSpeed(float f)
    {
        if (f != setSpeed)
        {
            navMeshAgent.speed = f;
            setSpeed = f;
        }
    }


    /// <summary>
    /// During play, draws a green line from the car to the agent it is chasing.
    /// </summary>
    void OnDrawGizmos()
    {

        if(Application.isPlaying)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, navAgentObject.transform.position);
        }
       
    }


}
