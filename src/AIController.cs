/*
 * Drives a melee enemy that chases its target over the NavMesh and hits it when close. Start
 * initialises once, then SetAI waits until the target is within 50 units before it enables the
 * Animator, adds a Rigidbody and starts the AiMove loop, which re-aims the NavMeshAgent every 0.1
 * seconds. Each frame Update measures reach, and FixedUpdate switches between following and
 * attacking. Animation events reach AAttack and ADamage through AnimationEventScript to land a hit
 * or end the hit state. When the enemy is too far away it hands itself to AISpawner.DespawnAI, and
 * OnEnable resumes it once it is reactivated.
 */
using UnityEngine;
using System.Collections;

public class AIController : AICControllerBase {

	public GameObject aiTarget;

	[Range(1, 100)]
	public int aiDamage = 25;
	[Range(10, 3000)]
	public int aiHealth = 100;
	public int aiScores = 25;
	[Range(0.5f, 10)]
	public float aiSpeed = 2.5f;
	[Range(0.1f, 3)]
	public float attackRange = 2;
	[Range(5, 150)]
	public float detectRange = 20;
	[Range(1, 10)]
	public float preAttackRange = 5;
	public float stopDistance = 0.5f;


    [HideInInspector]
	public Transform attackObject;


    private Renderer aiRenderer;
    private AISounds aiSounds;
    private Transform aiTransform;
    private Animator anim;
    private bool attacking;
    private bool canAttack;

    private bool collisionDamage;
    private CollisionDamadeScript collisionDamageScript;
    private Vector3 destinationV3;
    private float distance;
    private float distanceToObstacle;
	private bool getDamage;
    private NavMeshAgent navMeshAgent;

    private Rigidbody rb;


    [HideInInspector]
    public bool setAI;

    private int setAnimation;
    private float setSpeed;

    private bool startDestroy;


    private Collider targetCollider;

    private Transform targetTransform;
	private bool firstStart = true;
	private bool despawned;
	private float despawnDistance = 0;
	private bool mainAI = false;


	private void Awake1()
	{
		anim = GetComponentInChildren<Animator>();
		// Animation events only reach AAttack and ADamage through AnimationEventScript on the
		// Animator's object, so it is added here if it is missing.
		if(!anim.gameObject.GetComponent<AnimationEventScript>()) anim.gameObject.AddComponent<AnimationEventScript>();
		anim.enabled = false;
		aiTransform = gameObject.transform;
		aiSounds = gameObject.GetComponent<AISounds>();
		navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
		// A distance of 10000 keeps AIFallow from ever despawning objects whose name contains
		// "Boss". Other enemies use the game manager's distance.
		if(gameObject.name.Contains("Boss"))
		{
			mainAI = true;
			despawnDistance = 10000;
		}
		else despawnDistance = MyGameManager.instance.despawnDistance;
		if(!aiTarget) SetTarget(FindObjectOfType<PlayerHealth>().gameObject);
	}


	private void OnEnable()
	{
		if(despawned)
		{
			// Setting the remembered animation to -1 lets the next SetAnimation(2) pass its
			// same-value check. AIFallow runs while despawned is still true, so it returns before
			// its distance check and cannot despawn the enemy again in the same call.
			setAnimation = -1;
			AIFallow();
			despawned = false;
		}
	}


    private void Start()
	{
		if(!firstStart) return;
		Awake1();
		distance = Vector3.Distance(aiTransform.position, targetTransform.position);
		SetAI();
		firstStart = false;
	}
	private void Update()
	{
		distance = Vector3.Distance(aiTransform.position, targetTransform.position);
        if (!setAI) return;
        // Reach is measured from attackObject to the nearest point on the target collider's
        // bounds, not to its centre. It is only computed inside preAttackRange; outside that range
        // canAttack is false.
        if (distance <= preAttackRange)
		{
			distanceToObstacle = Vector3.Distance(attackObject.position, targetCollider.ClosestPointOnBounds(attackObject.position));
			canAttack = distanceToObstacle <= attackRange;
        }
		else
		{
			canAttack = false;
		}
    }


    public void FixedUpdate()
	{
        if (!setAI) return;
        if (!getDamage && !attacking)
			AIFallow();
		if (canAttack && !getDamage)
			AIAttack();
		if (!canAttack) return;
		// Speed has a dead band. At or under stopDistance the agent stops, and above stopDistance
		// + 0.2 it moves again. Between the two the last speed is kept, so with stopDistance 0.5 a
		// gap of 0.6 changes nothing.
		if(distanceToObstacle <= stopDistance) SetSpeed(0);
		if(distanceToObstacle > stopDistance + 0.2f) SetSpeed(aiSpeed);
	}


	public override void SetTarget(GameObject a)
	{
		aiTarget = a;
		targetTransform = aiTarget.transform;
		targetCollider = aiTarget.GetComponent<Collider>();
	}

    private void SetAI()
	{
        if (setAI) return;
        // This polls every 0.5 seconds until the target is within 50 units. Update and FixedUpdate
        // do nothing until setAI turns true.
        if (distance <= 50)
		{
			attackObject = gameObject.transform.FindChild("attackObject");
		    collisionDamageScript = FindObjectOfType<CollisionDamadeScript>();

            anim.enabled = true;
			SetAnimation(2);

			rb = gameObject.AddComponent<Rigidbody>();
			rb.freezeRotation = true;
			rb.mass = 75;

            SetSpeed(aiSpeed);
			AiMove();
            setAI = true;
        }
		else Invoke("SetAI", 0.5f);
	}





    public void AiMove()
	{
		if (aiHealth <= 0) return;
		// Each tick discards Rigidbody velocity, leaving the agent as the only source of movement.
		// The loop stops once health is zero or below. While despawned it skips SetDestination and
		// checks once a second.
		if (rb.velocity != Vector3.zero) rb.velocity = Vector3.zero;
		destinationV3 = distance < preAttackRange ? targetCollider.ClosestPointOnBounds(attackObject.position) : targetTransform.position;
		if(!despawned)
		{
			navMeshAgent.SetDestination(destinationV3);
			Invoke("AiMove", 0.1f);
		}
		else Invoke("AiMove", 1);

    }

	private void AIFallow()
	{
		if(mainAI && distance > 50)
		{
			SetSpeed(0);
			return;
		}
		SetSpeed (aiSpeed);
		SetAnimation(2);

		if(despawned) return;
		if(distance > despawnDistance)
		{
			despawned = true;
			AISpawner.DespawnAI(gameObject);
		}
	}


	private void AIAttack()
	{
		if (startDestroy) return;
		if (attacking) return;
		attacking = true;
		SetAnimation(3);
		aiSounds.AttackSound();
	}

    public override void AAttack()
    {
		if (startDestroy) return;
		distanceToObstacle = Vector3.Distance(attackObject.position, targetCollider.ClosestPointOnBounds(attackObject.position));
		// The extra 0.2 lets a hit land when the target is slightly beyond attackRange at the
		// moment of the event. No damage is sent while a hit state is active.
		if (distanceToObstacle <= attackRange + 0.2f && !getDamage)
			aiTarget.SendMessage("ApplyDamage", aiDamage);
		getDamage = false;
		attacking = false;
    }





    public void GetDamage(int damage)
	{
		if (startDestroy) return;
        if (!setAI) return;
        // Hits are ignored before SetAI and after death. Each hit halves speed (2.5 becomes 1.25)
        // and raises onHit, but the "d" trigger only fires on the first hit before ADamage clears
        // getDamage.
        aiHealth -= damage;

        if (aiHealth > 0)
		{
			SetSpeed(aiSpeed / 2);
			if (!getDamage)
				SetAnimation(4);
			getDamage = true;
			onHit.Invoke ();
		}

        if(aiHealth > 0) return;
		if(!startDestroy) StartCoroutine("StartDestroy");
	}

    public override void ADamage()
    {
        SetSpeed(aiSpeed);
        getDamage = false;
    }


    public void GetCollisinDamage(bool stay)
	{
        collisionDamage = stay;
        // The first call with stay true deals double the collision damage. StartCollisionDamage
        // then subtracts the single amount every 0.15 seconds, until a false call or death, so a
        // value of 10 gives 20, then 10 per tick. Ticks bypass GetDamage, so they raise no onHit.
        if (aiHealth > 0 && collisionDamage)
		{
            if (collisionDamageScript.GetCollisionDamage() > 0)
				GetDamage(collisionDamageScript.GetCollisionDamage() * 2);
            if (aiHealth > 0)
				Invoke("StartCollisionDamage", 0.15f);
        }
	}

    public void StartCollisionDamage() {
		if (aiHealth <= 0) return;
        if (!collisionDamage) return;
        aiHealth -= collisionDamageScript.GetCollisionDamage();
        if (aiHealth > 0) 
			Invoke("StartCollisionDamage", 0.15f);
		else if(!startDestroy) StartCoroutine("StartDestroy");
    }




    public void SetSpeed(float f)
	{
        // setSpeed starts at 0, so a first request for 0 is dropped along with any change smaller
        // than 0.1.
        if (System.Math.Abs(f - setSpeed) < 0.1f) return;
        navMeshAgent.speed = f;
        setSpeed = f;
    }

    public void SetAnimation(int f)
	{
        if (aiHealth <= 0)
		{
            anim.SetInteger("a", 5);
            return;
        }
        if (f == setAnimation) return;
        if (f == 4) anim.SetTrigger("d");
        else anim.SetInteger("a", f);
        setAnimation = f;
    }


    private IEnumerator StartDestroy()
	{
        startDestroy = true;
        // Layer 2 is Unity's built-in Ignore Raycast layer. After 2.5 seconds, physics and audio
        // stop. DestroyAI then checks once a second and destroys the object when the first child's
        // renderer is no longer visible to any camera.
        gameObject.layer = 2;
        LevelScores.AddK();
        MyGameMenu.AddScores(aiScores);
        navMeshAgent.enabled = false;
		onDie.Invoke ();
		SetAnimation(5);
        aiSounds.DieSound();
        yield return new WaitForSeconds(2.5f);
        Destroy(gameObject.GetComponent<Rigidbody>());
        gameObject.GetComponent<CapsuleCollider>().enabled = false;
        gameObject.GetComponent<AudioSource>().Stop();
        aiRenderer = gameObject.transform.GetChild(0).GetComponentInChildren<Renderer>();
        DestroyAI();
        yield return null;
    }



    private void DestroyAI()
	{

        if (!aiRenderer.isVisible)
			Destroy(gameObject);
        else Invoke("DestroyAI", 1);

    }

}
