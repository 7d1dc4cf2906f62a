/*
 * Drives an AI car that chases a separate navigation agent, and handles its shooting and death. On
 * start, a child nav-agent object is detached and handed to CarAIControl as the steering target.
 * Every 0.1 s, CheckTarget sends that agent toward a follow point or the player. It also fires
 * when the player lies in a narrow cone ahead. Damage drives smoke effects, and at zero health
 * StartDestroy disables driving and removes the wreck once it is off-screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityStandardAssets.Vehicles.Car;

public class AICController : AICControllerBase
{
	public int aiHealth=25;
	public float aiDamage=2;
	public Transform fallowTarget;
	
	/// <summary>
	/// Hit chance in percent; AAttack recalculates it on every shot.
	/// </summary>
	int tochnost=75;
	
	/// <summary>
	/// Last speed given to the agent; the starting 5 differs from both 0 and 9, so the first
	/// SetSpeed call always applies.
	/// </summary>
	float setSpeed=5;
	/// <summary>
	/// Percent per health point, so aiHealth times this gives percent health; with 25 it is 100/25
	/// = 4.
	/// </summary>
	float aiPHealth;
	
	float shootDirection;
	
	public float weaponSpeed=0.5f;
	
	GameObject smokeParticle;
	
	GameObject booEffect;
	
	public LayerMask lMask;

	public RaycastHit hit;
	
	GameObject navAgentObject;

	Vector3 shootDirectionV3;

	NavMeshAgent navMeshAgent;

	ParticleSystem attackEffect;

	Renderer aiRenderer;

	bool startDestroy, startAttack;
	
	AudioSource shootSound;
	
	Transform aiTransform;

	Transform attackEffectTransform;

	Transform playerTransform;

	Transform shootPoint;

	void Start ()
	{
		name+="CarAI";
		aiTransform=transform;
		smokeParticle=aiTransform.Find("SmokeParticle").gameObject;
		attackEffectTransform=aiTransform.Find("AttackEffectTransform");
		navAgentObject=aiTransform.Find("NavAgentObject").gameObject;
		shootPoint=aiTransform.Find("ShootPoint");
		playerTransform=FindObjectOfType<PlayerHealth>().gameObject.transform;
		
		InvokeRepeating("CheckTarget",0.5f,0.1f);
		
		// Once unparented, the agent moves on its own and the car steers after it instead of
		// carrying it along.
		navAgentObject.transform.parent=null;

		gameObject.GetComponent<CarAIControl>().SetTarget(navAgentObject.transform);

		navMeshAgent=navAgentObject.GetComponent<NavMeshAgent>();
		navMeshAgent.updateRotation=false;

		booEffect=Resources.Load<GameObject>("CarBoo");

		shootSound=attackEffectTransform.gameObject.GetComponent<AudioSource>();
		shootSound.spatialBlend=1;
		shootSound.rolloffMode=AudioRolloffMode.Linear;

		attackEffect=attackEffectTransform.gameObject.GetComponentInChildren<ParticleSystem>();

		aiPHealth=100f/aiHealth;

		// The destination becomes a new child of the follow target, 1 up and 5 back in its local
		// space, so the car trails behind it.
		if(fallowTarget){
			GameObject t=NGUITools.AddChild(fallowTarget.gameObject, new GameObject());
			t.transform.localPosition = new Vector3(0,1,-5);
			fallowTarget=t.transform;
		}
	}
	void CheckTarget(){
		if(startDestroy)return;

		if(fallowTarget)navMeshAgent.SetDestination(fallowTarget.position);
		else navMeshAgent.SetDestination(playerTransform.position);
		
		// When the agent gets more than 7 units ahead, it stops so the car can catch up; otherwise
		// it runs at 9.
		if(Vector3.Distance(navAgentObject.transform.position,aiTransform.position)>7){
			SetSpeed (0);
		}else {
			SetSpeed (9);
		}
		shootDirectionV3 = (playerTransform.position - aiTransform.position).normalized;
		// Both vectors are unit length, so this is the cosine of the angle; 0.95 allows about 18
		// degrees off the nose.
		shootDirection = Vector3.Dot(shootDirectionV3, aiTransform.forward);
		if(shootDirection>= 0.95f){
			Attack();
		}
	}

	public void Attack(){
		// The startAttack flag limits shots to one per weaponSpeed seconds.
		if(!startAttack)StartCoroutine("StartAttack");
	}
	public IEnumerator StartAttack()
	{
		startAttack=true;
		attackEffect.Play(true);
		shootSound.Play();

		AAttack();

		yield return new WaitForSeconds(weaponSpeed);
		startAttack=false;
	}
	public override void AAttack(){

		float distToOpponent = Vector3.Distance(playerTransform.position,aiTransform.position);
		// At 30 units this gives 100 - 20 = 80 percent; past 150 units every roll misses.
		tochnost = (int)(100f - distToOpponent / 1.5f);

		if(Random.Range(0,100) > tochnost){
			return; // Промах
		}
		// Aims one unit above the player's pivot, and only the first collider in lMask counts.
		if(Physics.Linecast(shootPoint.position, playerTransform.position + Vector3.up, out hit, lMask)){
			if (hit.collider.CompareTag("Player")){
				Quaternion hitRot = Quaternion.FromToRotation(Vector3.up, hit.normal);					
				// The small push along the normal keeps the impact effect off the surface.
				QuickPool.PoolsManager.Spawn("ImpactMetal10", hit.point + hit.normal * 0.001f, hitRot);
				playerTransform.gameObject.SendMessage("ApplyDamage",(int)aiDamage);
				Debug.Log(aiDamage +" "+ tochnost,gameObject);
			}
			Debug.Log(hit.collider.gameObject.name,gameObject);
		}
	}

	public void GetDamage(int damage){
		aiHealth -= damage;
		if(aiHealth>0){
			float health= aiHealth*aiPHealth;
			if(health<=50){
				smokeParticle.SetActive(true);
				// At 40 percent the smoke scale is 0.6; the first child turns on only at 25
				// percent or less.
				smokeParticle.GetComponent<ParticleScaler>().particleScale = (100-health)/100;
				smokeParticle.transform.GetChild(0).gameObject.SetActive(health<=25);
			}
			onHit.Invoke();
		}
		// The flag keeps further hits from restarting destruction.
		if(aiHealth<=0 && !startDestroy){
			StartCoroutine("StartDestroy");
		}
	}

	public void GetCollisinDamage(bool stay){
	}

	IEnumerator StartDestroy(){
		startDestroy=true;
		// Layer 2 is Unity's Ignore Raycast layer, so the wreck no longer blocks linecasts.
		gameObject.layer=2;
		LevelScores.AddK();
		Instantiate(booEffect,transform.position,transform.rotation);
		Destroy(aiTransform.Find("Chassis/Driver").gameObject);
		navMeshAgent.enabled=false;
		onDie.Invoke();

		GetComponent<CarAIControl>().enabled=false;
		GetComponent<CarController>().enabled=false;
		GetComponent<CarAudio>().enabled=false;

		smokeParticle.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		gameObject.GetComponent<Rigidbody>().velocity=Vector3.zero;
		// Wheel colliders become box colliders so the wreck rests on the ground without rolling.
		foreach(WheelCollider h in aiTransform.Find("Wheel Colliders").GetComponentsInChildren<WheelCollider>()){
			h.enabled=false;
			h.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f,1,1);
		}
		gameObject.GetComponent<AudioSource>().Stop();
		aiRenderer=aiTransform.Find("Chassis").gameObject.GetComponentInChildren<Renderer>();
		DestroyAI();
		yield return null;
	}
	void DestroyAI(){
		// Destroys the car and its detached agent only once no camera renders the chassis;
		// otherwise it retries every second.
		if(!aiRenderer.isVisible){
			Destroy(gameObject);
			Destroy(navAgentObject);
		}
		else
			Invoke("DestroyAI",1);
	}
	public void SetSpeed(float f){
		if(System.Math.Abs(f-setSpeed)<=0.1f){
			return;
		}
		navMeshAgent.speed=f;
		setSpeed=f;
	}
	public override void SetTarget(GameObject a){
		playerTransform=a.transform;
	}
	void OnDrawGizmos(){
		if(Application.isPlaying){
		}
	}
}
