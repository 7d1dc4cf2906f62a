/*
 * Controls one enemy that waits until its target is within detectRange, then chases it with a
 * NavMeshAgent, stops and fires when a linecast reaches the target inside attackRange, and runs a
 * death sequence when health runs out. Update sets the detection and canAttack flags each frame,
 * and FixedUpdate turns them into movement, facing and attacks, gated by getDamage and attacking.
 * Damage comes through GetDamage or the timed collision loop, and both start StartDestroy at zero
 * health.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class Mission14AIH : AICControllerBase{
	float distance;
	//public
	[Range(10,3000)] public int aiHealth = 100;
	public int aiDamage = 1;
	[Range(0.5f, 10)] public float aiSpeed = 2.5f;
	public int tochnost = 70; 
	public float attackRange = 2.0f;
	[Range(5, 150)] public float detectRange = 20.0f;
	public int aiScores = 50;
	
	//privatemain
	
	[HideInInspector] public GameObject aiTarget;
	Transform targetTransform;
	Transform aiTransform;
	AIHSounds aiSounds;
	Animator anim;
	bool playerDetect;
	bool canAttack;
	bool attacking = false;
	bool getDamage = false;
	bool startDestroy = false;
	RaycastHit hit;
	
	[HideInInspector] public Transform attackObject;
	
	//aiActions
	bool setAnim = false;
	float setSpeed;
	int setAnimation;
	
	//destroy
	Renderer aiRenderer;
	//actions
	bool collisionDamage = false;
	CollisionDamadeScript collisionDamageScript;
	
	//aimove
	NavMeshAgent navMeshAgent;
	Rigidbody rb;
	
	//Attack effects
	public GameObject attackEffect;
	public Transform attackEffectTransform;
	Transform animTransform;
	public LayerMask lMask;
	public GameObject particleHit;
	
	HealthBar mainAIHB;
	GameObject screanM;
	
	/// <summary>
	/// Runs from Start rather than as Unity's Awake, so references exist before SetAnim and
	/// SetSpeed use them; with no assigned target, the PlayerHealth object becomes the target.
	/// </summary>
	void Awake1(){
		anim = GetComponentInChildren<Animator>();
		anim.enabled = false;

		aiTransform = gameObject.transform;
		aiSounds = gameObject.GetComponent<AIHSounds>();
		navMeshAgent = gameObject.GetComponent<NavMeshAgent>();

		animTransform = anim.gameObject.transform;
		collisionDamageScript = FindObjectOfType<CollisionDamadeScript>();
		if(!aiTarget){
			SetTarget(FindObjectOfType<PlayerHealth>().gameObject);
		}
		gameObject.GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
	}

	void Start () {
		Awake1();
		SetAnim();
		SetSpeed(aiSpeed);
		
		attackObject = gameObject.transform.FindChild("attackObject");
		
		attackEffectTransform.gameObject.GetComponent<MeshRenderer>().enabled = false;
		
		FixAnimR();

		SetMainAI();
	}

	public void SetMainAI(){
		mainAIHB = GetComponentInChildren<HealthBar>();
		mainAIHB.SetStartAIHealth(aiHealth);
		if(!screanM){
			screanM = Instantiate(FindObjectOfType<MyGameManager>().screanMPoint);
			screanM.GetComponent<ScreanMarker>().SetMarker(gameObject.transform);
		}
		onDie.AddListener(FindObjectOfType<Mission14>().CheckDoneMission);
		onDie.AddListener(DieAIH);
		onHit.AddListener(MainAIHB);
		transform.Find("arrow_2").GetComponent<ArrowAnimation>().MyStartR(0.55f);
	}

	public void MainAIHB(){
		mainAIHB.SetHealth(aiHealth);
	}

	public void DieAIH(){
		Destroy(transform.Find("arrow_2").gameObject);
		Destroy(transform.Find("MapObject").gameObject);
		Destroy(screanM);
		mainAIHB.DestroyHealth();
	}
	
	
	
	/// <summary>
	/// Inserts an empty parent at the model's pose and repoints animTransform at it, so the facing
	/// rotation written in FixedUpdate lands on the wrapper instead of the animated model.
	/// </summary>
	void FixAnimR(){
		GameObject nAM = new GameObject("fixedModel");
		nAM.transform.position = animTransform.position;
		nAM.transform.rotation = animTransform.rotation;
		nAM.transform.parent = animTransform.parent;
		
		animTransform.parent = nAM.transform;
		animTransform = nAM.transform;
	}

	void Update () {
		distance = Vector3.Distance(aiTransform.position, targetTransform.position);
		if(!playerDetect && distance <= detectRange) SetAI();

		if(playerDetect){
			if(distance <= attackRange){
				// canAttack becomes true only when the line to one unit above the target's origin
				// hits something on lMask.
				if(Physics.Linecast(aiTransform.position, targetTransform.position+Vector3.up, lMask)){
					canAttack = true;
				}else{
					canAttack = false;
				}
			}else{
				canAttack = false;
			}
		}
	}

	public void FixedUpdate () {
		if(playerDetect && !getDamage && !attacking) AIFallow();
		animTransform.rotation = Quaternion.LookRotation((targetTransform.position+Vector3.up)-aiTransform.position);
		// While in range the agent halts; out of range, full speed returns only if no hit reaction
		// is running, because ADamage restores speed after one.
		if(canAttack){ 
			SetSpeed(0);
			if(!getDamage) AIAttack();
		}else if(!getDamage){
				SetSpeed(aiSpeed);
		}
	}

	public override void SetTarget(GameObject a){
		aiTarget = a;
		targetTransform = aiTarget.transform;
	}



	void SetAnim(){
		if(!setAnim){
			// From Start, Update has not run yet, so distance is still 0 and the animator turns on
			// at once; otherwise it retries every second until within 50 units.
			if(distance <= 50){
			anim.enabled = true;
			SetAnimation(1);
				setAnim = true;
			}else{
				Invoke("SetAnim", 1.0f);
			}
		}
	}

	void SetAI(){
		rb = gameObject.AddComponent<Rigidbody>();
		rb.freezeRotation = true;
		rb.mass = 75;
		SetSpeed(aiSpeed);

		aiSounds.DetectSound();
		playerDetect = true;
		AiMove();
	}

	public void AiMove(){
		if(aiHealth > 0){
		if(rb.velocity != Vector3.zero) rb.velocity = Vector3.zero;
		navMeshAgent.SetDestination(targetTransform.position);
			Invoke("AiMove", 0.1f);
		}
	}

	void AIFallow(){
		if(startDestroy) return;
		SetSpeed(aiSpeed);
		SetAnimation(2);
	}

	void AIAttack(){
		if(startDestroy) return;
		if(!attacking){
			attacking = true;
			SetAnimation(3);
			aiSounds.AttackSound();
		}
	}

	public override void AAttack(){
		if(startDestroy) return;
		QuickPool.PoolsManager.Spawn("PistolMuzzleFire", attackEffectTransform.position, attackEffectTransform.rotation);
		// The int overload excludes 100, so the roll is 0 to 99; with tochnost 70, rolls 0 to 70
		// pass, which is 71 in 100.
		if((Random.Range(0, 100) <= tochnost)){
			if(Physics.Linecast(aiTransform.position, targetTransform.position+Vector3.up, out hit, lMask)){
				if(!getDamage){
					Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
					Instantiate(particleHit, hit.point + hit.normal * 0.001f, rot, targetTransform);
					aiTarget.SendMessage("ApplyDamage", aiDamage);
					Debug.Log(aiDamage.ToString(), gameObject);
				}
			}
		}
		getDamage = false;
		attacking = false;
	}








	public void GetDamage(int damage){
		if(!playerDetect){
			SetAI();
		}
		aiHealth -= damage;
		
		if(aiHealth > 0){
			
			SetSpeed(aiSpeed/2);
			if(!getDamage){
				SetAnimation(4);
				}
			getDamage = true;
			onHit.Invoke();
		}
		if(aiHealth <= 0 && !startDestroy) StartCoroutine("StartDestroy");
	}
	
	public override void ADamage(){
			SetSpeed(aiSpeed);
			getDamage = false;
	}
	
	public void GetCollisinDamage(bool stay){
		collisionDamage = stay;
		if(aiHealth > 0 && collisionDamage){
		// The first tick of a staying collision deals double damage through GetDamage, firing
		// onHit and the hit reaction; later ticks subtract single damage directly every 0.15 s
		// without either.
		if(collisionDamageScript.GetCollisionDamage() > 0) GetDamage(collisionDamageScript.GetCollisionDamage()*2);
		if(aiHealth > 0) Invoke("StartCollisionDamage", 0.15f);
		}
	}

	public void StartCollisionDamage(){
		if(collisionDamage){
			aiHealth -= collisionDamageScript.GetCollisionDamage();
			if(aiHealth > 0) {
				Invoke("StartCollisionDamage", 0.15f);
			} else if(!startDestroy) StartCoroutine("StartDestroy");
		}
	}



	public void SetSpeed(float f){
		if(f != setSpeed)
		{navMeshAgent.speed = f; setSpeed = f;}
	}

	public void SetAnimation(int f){
		// Value 4 fires trigger d and any other value sets integer a; because of the cache, 4, 2,
		// 4 fires the trigger twice but 4, 4 only once.
		if(f != setAnimation)
		{if(f == 4) anim.SetTrigger("d");else anim.SetInteger("a", f); setAnimation = f;}
	}


	/// <summary>
	/// onDie fires before the 2.5 s wait, so mission checks and marker cleanup happen as death
	/// begins; afterwards physics, collider and sound go, and DestroyAI waits until the first
	/// child's renderer is off screen.
	/// </summary>
	IEnumerator StartDestroy(){
		startDestroy = true;
		LevelScores.AddK();
		MyGameMenu.AddScores(aiScores);
		navMeshAgent.enabled = false;
		onDie.Invoke();

		SetAnimation(5);

		aiSounds.DamageSound();
		yield return new WaitForSeconds(2.5f);
		Destroy(gameObject.GetComponent<Rigidbody>());
		gameObject.GetComponent<CapsuleCollider>().enabled = false;
		gameObject.GetComponent<AudioSource>().Stop();
		
		aiRenderer = gameObject.transform.GetChild(0).GetComponentInChildren<Renderer>();
		DestroyAI();
		yield return null;
	}
	
	void DestroyAI(){
		if(!aiRenderer.isVisible){
			Destroy(gameObject);	
		}else{
			Invoke("DestroyAI", 1.0f);
		}
	}
	
}
