/*
 * Drives a ranged enemy that halts and shoots when it has a clear line to its target, and walks
 * toward the target otherwise. Detection happens once, when the target comes within detectRange or
 * the enemy takes damage. SetAI then adds a Rigidbody, scales health and damage by difficulty and
 * starts the AiMove loop. Every physics step the wrapper from FixAnimR is turned toward the
 * target. AAttack, called from an animation event, fires the shot, while damage, speed, animation
 * and death follow the same pattern as AIController.
 */
using UnityEngine;
using QuickPool;
using System.Collections;

public class AIHController : AICControllerBase
{

    public int aiDamage = 1;

    [Range(10, 300)] public int aiHealth = 100;
    public int aiScores = 50;


    [Range(0.5f, 10)] public float aiSpeed = 2.5f;
    [HideInInspector] public GameObject aiTarget;
    public float attackRange = 2;
    [HideInInspector] public Transform attackObject;


    private Renderer aiRenderer;
    private AIHSounds aiSounds;
    private Transform aiTransform;
    private Animator anim;
    private Transform animTransform;
    public GameObject attackEffect;
    public Transform attackEffectTransform;
    private bool attacking;
    private bool canAttack;
    private bool collisionDamage;
    private CollisionDamadeScript collisionDamageScript;
    private float distance;

    [Range(5, 150)] public float detectRange = 20;
    private bool getDamage;
    private RaycastHit hit;
    public LayerMask lMask;
    private NavMeshAgent navMeshAgent;


    [HideInInspector] public GameObject particleHit;


    private bool playerDetect;

    private Rigidbody rb;
    private bool setAnim;


    private int setAnimation;
    private float setSpeed;

    private bool startDestroy;
    public int tochnost = 70;

    private Transform targetTransform;

	private void Awake1()
	{
		anim = GetComponentInChildren<Animator>();
        anim.enabled = false;
        aiTransform = gameObject.transform;
        aiSounds = gameObject.GetComponent<AIHSounds>();
        navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
        animTransform = anim.gameObject.transform;
        collisionDamageScript = FindObjectOfType<CollisionDamadeScript>();
        if(!aiTarget) SetTarget(FindObjectOfType<PlayerHealth>().gameObject);
	}

    private void Start()
	{
		Awake1();
        distance = Vector3.Distance(aiTransform.position, targetTransform.position);
        SetAnim();
		SetSpeed(aiSpeed);
        attackObject = gameObject.transform.FindChild("attackObject");
        // Only the marker's mesh is hidden; its transform still gives AAttack the muzzle position
        // and rotation.
        attackEffectTransform.gameObject.GetComponent<MeshRenderer>().enabled = false;
        particleHit = (GameObject)Resources.Load("ImpactMetalH");
		FixAnimR();
    }

	/// <summary>
	/// Inserts an empty parent between the model and its old parent, matching the model's world
	/// position and rotation, and points animTransform at that parent. FixedUpdate then turns this
	/// wrapper rather than the Animator's own object.
	/// </summary>
	private void FixAnimR()
	{
		GameObject go = new GameObject("fixedModel");
		go.transform.position = animTransform.position;
		go.transform.rotation = animTransform.rotation;
		go.transform.parent = animTransform.parent;
		animTransform.parent = go.transform;
		animTransform = go.transform;
	}


    private void Update()
	{
        distance = Vector3.Distance(aiTransform.position, targetTransform.position);
        if (!playerDetect && distance <= detectRange) SetAI();
		if(!playerDetect) return;
		if (distance <= attackRange)
		{
            // To attack, the target must be in range and in sight. A line to 1 unit above the
            // target, tested against lMask, must first hit a collider tagged Player.
            bool lineHit = Physics.Linecast(aiTransform.position, targetTransform.position + Vector3.up, out hit, lMask);
			canAttack = lineHit && hit.collider.CompareTag("Player");
		}
		else
		{
			canAttack = false;
		}
    }

    public void FixedUpdate()
	{
        if (playerDetect && !getDamage && !attacking)
            AIFallow();
        // Runs before and after detection, so the model keeps facing a point 1 unit above the
        // target.
        animTransform.rotation = Quaternion.LookRotation(targetTransform.position + Vector3.up - aiTransform.position);
        if (canAttack)
		{
            SetSpeed(0);
            if (!getDamage)
				AIAttack();
        }
		else SetSpeed(aiSpeed);
	}


	public override void SetTarget(GameObject a)
	{
		aiTarget = a;
		targetTransform = aiTarget.transform;
	}


    private void SetAnim()
	{
       	if (setAnim) return;
        if (distance <= 50)
        {
            anim.enabled = true;
            SetAnimation(1);
            setAnim = true;
        }
        else Invoke("SetAnim", 1);
    }

    private void SetAI()
	{
        rb = gameObject.AddComponent<Rigidbody>();
        rb.freezeRotation = true;
        rb.mass = 75;

		SetSpeed(aiSpeed);

        // Difficulty 0 and 2 scale health and damage by the manager's multipliers, and any other
        // value leaves them unchanged. The int cast truncates, so 100 health with a multiplier of
        // 0.755 becomes 75.
        int d = MyGameSaver.CDifficulty;
        if (d == 0)
        {
            aiHealth = (int)(aiHealth * MyGameManager.instance.aiHealthEasy);
            aiDamage = (int)(aiDamage * MyGameManager.instance.aiDamageEasy);
        }
        if (d == 2)
        {
            aiHealth = (int)(aiHealth * MyGameManager.instance.aiHealthHard);
            aiDamage = (int)(aiDamage * MyGameManager.instance.aiDamageHard);
        }
        aiSounds.DetectSound();
        playerDetect = true;
        AiMove();

    }





    public void AiMove()
	{
		if (aiHealth <= 0) return;
		// Clears Rigidbody velocity and re-aims the agent every 0.1 seconds until health is zero
		// or below.
		if (rb.velocity != Vector3.zero) rb.velocity = Vector3.zero;
		navMeshAgent.SetDestination(targetTransform.position);
		Invoke("AiMove", 0.1f);
    }

	private void AIFallow()
	{
		SetSpeed (aiSpeed);
		SetAnimation(2);
	}


	private void AIAttack()
	{
		if (startDestroy) return;
		if (attacking) return;
		{
			attacking = true;
			SetAnimation(3);
			aiSounds.AttackSound();
		}
	}


	public override void AAttack()
	{
		if (startDestroy) return;
		PoolsManager.Spawn("PistolMuzzleFire", attackEffectTransform.position, attackEffectTransform.rotation);

        // Random.Range(0, 100) returns 0 to 99, so with tochnost 70 a shot passes for 71 of the
        // 100 values. The muzzle flash above spawns on every shot.
        if (Random.Range(0, 100) <= tochnost)
		{
            if (Physics.Linecast(aiTransform.position, targetTransform.position + Vector3.up, out hit, lMask))
			{
                if (!getDamage)
				{
                    Quaternion hitRot = Quaternion.FromToRotation(Vector3.up, hit.normal);
					// The impact effect sits 0.001 along the surface normal, just off the hit
					// surface, with its up axis along the normal.
					PoolsManager.Spawn ("ImpactMetalH", hit.point + hit.normal * 0.001f, hitRot);
					aiTarget.SendMessage("ApplyDamage", aiDamage);
                    Debug.Log(aiDamage.ToString(), gameObject);
                }
            }
        }

        // Clearing attacking lets FixedUpdate start the next attack, and clearing getDamage ends
        // any hit state begun during the shot.
        getDamage = false;
		attacking = false;
	}
	public void GetDamage(int damage)
	{
        // Damage is taken even before detection, and it triggers detection.
        if (!playerDetect) SetAI();
        aiHealth -= damage;

        if (aiHealth > 0)
		{
			SetSpeed(aiSpeed / 2.0f);
			if (!getDamage)
				SetAnimation(4);
			getDamage = true;
			onHit.Invoke ();
		}

        if (aiHealth <= 0 && !startDestroy)
			StartCoroutine("StartDestroy");
	}

    public override void ADamage()
    {
        SetSpeed(aiSpeed);
        getDamage = false;
    }

    public void GetCollisinDamage(bool stay)
	{
		// Uses the same contact cycle as AIController: double damage at once, then single damage
		// every 0.15 seconds while stay is true. Here both methods stop once death has started.
		if (startDestroy) return;
        collisionDamage = stay;
        if (aiHealth > 0 && collisionDamage)
		{
            if (collisionDamageScript.GetCollisionDamage() > 0)
				GetDamage(collisionDamageScript.GetCollisionDamage() * 2);
            if (aiHealth > 0)
				Invoke("StartCollisionDamage", 0.15f);
        }
	}

    public void StartCollisionDamage() {
        if (startDestroy) return;
        if (!collisionDamage) return;
        aiHealth -= collisionDamageScript.GetCollisionDamage();
        if (aiHealth > 0) 
			Invoke("StartCollisionDamage", 0.15f);
		else if(!startDestroy) StartCoroutine("StartDestroy");
    }

    public void SetSpeed(float f)
	{
        // Only changes larger than 0.1 reach the agent.
        if (System.Math.Abs(f - setSpeed) > 0.1f)
		{
            navMeshAgent.speed = f;
            setSpeed = f;
        }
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
        // Death mirrors AIController: the Ignore Raycast layer, score, onDie and value 5 come
        // first. After 2.5 seconds physics and audio stop, and DestroyAI waits until the model is
        // no longer visible.
        startDestroy = true;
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
