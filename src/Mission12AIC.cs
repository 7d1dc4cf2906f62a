/*
 * Drives the main vehicle of mission 12 around the waypoint children of wp and handles its damage
 * and death. Start names it CMain, which Mission12Finish looks for, tags it Player, and detaches a
 * nav-agent object that CarAIControl chases. CheckTarget runs every 0.1 s: it advances the agent
 * through the waypoints in the direction set by wpMoveForward and holds the agent while the car
 * lags behind. ApplyDamage shows smoke, fires onHit and, at zero health, starts StartDestroy.
 * StartDestroy fires onDie and disables driving, then DestroyAI removes the wreck once it is off
 * screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Car;

public class Mission12AIC : AICControllerBase
{
    public int aiHealth = 25;
    /// <summary>
    /// Speed the agent runs at while the car keeps up with it.
    /// </summary>
    public int aiSpeed = 10;
    Transform aiTransform;
    Vector3 dir;
    float aiPHealth;
    GameObject booEffect;
    GameObject navAgentObject;
    NavMeshAgent navMeshAgent;
    Transform navAgentObjectTransform;
    GameObject particleHit;
    bool startDestroy;
    float setSpeed = 5f;
    Renderer aiRenderer;
    GameObject smokeParticle;

    public GameObject wp;
    [HideInInspector]
    public List<Transform> wpList;
    /// <summary>
    /// Current waypoint index; it starts at the first child of wp.
    /// </summary>
    int cwpItem = 0;
    float cwpDistance;
    /// <summary>
    /// Waypoint count cached after Start fills wpList.
    /// </summary>
    int wpListCount;

    //wheels
    Transform W;
    Transform W1;
    Transform W2;
    /// <summary>
    /// Direction of travel: true counts the index up, false counts it down.
    /// </summary>
    public bool wpMoveForward = true;


    void Start()
    {
        gameObject.name = "CMain";
        // The Player tag lets this vehicle pass checks that look for that tag.
        gameObject.tag = "Player";
        aiTransform = transform;
        smokeParticle = aiTransform.Find("SmokeParticle").gameObject;
        navAgentObject = aiTransform.Find("NavAgentObject").gameObject;
        navAgentObjectTransform = navAgentObject.transform;

        for (int i = 0; i < wp.transform.childCount; i++)
            wpList.Add(wp.transform.GetChild(i));
       
        wpListCount = wpList.Count;

        InvokeRepeating("CheckTarget", 0.5f, 0.1f);

        // Detached so the agent moves on its own; the car is steered toward it.
        navAgentObjectTransform.parent = null;
        gameObject.GetComponent<CarAIControl>().SetTarget(navAgentObjectTransform);
        navMeshAgent = navAgentObject.GetComponent<NavMeshAgent>();
        navMeshAgent.updateRotation = false;
        booEffect = Resources.Load<GameObject>("CarBoo");

        // Percent per hit point, e.g. 100 / 25 = 4.
        aiPHealth = 100f / aiHealth;

        // W is the rear-right wheel model; Update copies its rotation to the two middle wheels so
        // they turn with it.
        W = transform.Find("Wheel Models/br/GUNTRUCK_WHEEL_REAR_RIGHT");
        W1 = transform.Find("Chassis/GUNTRUCK_v2/GUNTRUCK_WHEEL_MIDDLE_LEFT");
        W2 = transform.Find("Chassis/GUNTRUCK_v2/GUNTRUCK_WHEEL_MIDDLE_RIGHT");
    }

    void Update()
    {
        W1.rotation = W.rotation;
        W2.rotation = W.rotation;
    }

    void CheckTarget()
    {
        if (startDestroy)
            return;

        cwpDistance = Vector3.Distance(navAgentObjectTransform.position, wpList[cwpItem].position);

        //check wp
        if (cwpDistance <= 3)
        {
            // Within 3 units the index steps on and wraps at both ends: with 8 waypoints, going
            // forward from 7 gives 0 and going backward from 0 gives 7.
            if(wpMoveForward)
                cwpItem++;
            else
                cwpItem--;

            if (cwpItem >= wpListCount)
                cwpItem = 0;

            if (cwpItem < 0)
                cwpItem = wpListCount-1;

        }

        navMeshAgent.SetDestination(wpList[cwpItem].position);

        //if distance car is far -> speed 0
        if (Vector3.Distance(navAgentObjectTransform.position, aiTransform.position) > 7)
        {
                SetSpeed(0);
        }
        else
        {
            SetSpeed(aiSpeed);
        }
    }


    //player
    public void ApplyDamage(int damage)
    {
        aiHealth -= damage;

        if (aiHealth > 0)
        {
            // For example, 5 hit points × 4 = 20%, which shows smoke at scale 0.8 and also turns
            // on the smoke's first child, since 20 ≤ 25.
            float nH = aiHealth * aiPHealth;

            if (nH <= 50)
            {
                smokeParticle.SetActive(true);
                smokeParticle.GetComponent<ParticleScaler>().particleScale = (100 - nH) / 100;
                smokeParticle.transform.GetChild(0).gameObject.SetActive(nH <= 25);
            }

            // onHit fires only while alive; Mission12 uses it to refresh the health bar.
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
        startDestroy = true;
        LevelScores.AddK();
        Instantiate(booEffect, transform.position, transform.rotation);

        navMeshAgent.enabled = false;
        // Mission12 listens here and fails the mission.
        onDie.Invoke();
        GetComponent<CarAIControl>().enabled = false;
        GetComponent<CarController>().enabled = false;
        GetComponent<CarAudio>().enabled = false;

        smokeParticle.SetActive(true);

        // The wreck coasts for 1.5 s before being stopped.
        yield return new WaitForSeconds(1.5f);

        gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;

        // Wheel colliders are swapped for box colliders so the wreck rests on its chassis.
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
        // Destroys the car and its agent only once the chassis renderer is not visible; otherwise
        // retries in 1 s.
        if (!aiRenderer.isVisible)
        {
            Destroy(gameObject);
            Destroy(navAgentObject);
        }
        else
            Invoke("DestroyAI", 1);
    }


    public void SetSpeed(float f)
    {
        if (f != setSpeed)
        {
            navMeshAgent.speed = f;
            setSpeed = f;
        }
    }


    void OnDrawGizmos()
    {

        if (Application.isPlaying)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, navAgentObject.transform.position);
        }

    }
}
