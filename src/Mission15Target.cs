/*
 * Represents one defended target: MyStart activates the enemies under ais, gives each a
 * Mission15AI aimed at this target and death listeners, and shows a marker, arrow and health bar.
 * Damage counts only after the player has come within startGetDamageDistance, and zero health
 * shows the failure panel and pauses. Once every enemy, initial and spawned, has died, the target
 * is disabled and reported to Mission15.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class Mission15Target : MonoBehaviour {
	public int health = 100;
	public GameObject ais;
	int c;
	HealthBar hb;
	Transform myTransform, playerTransform;
	public float startGetDamageDistance = 25.0f;
	bool startGetDamage, startSpawn;
	public float spawnInterval = 1.0f;
	public List<GameObject> spawnList;
	int spawnc = 0, sc;
	AISpawner aiSpawner;
	List<Vector3> spawnV3List;
	GameObject screanM;
	public void MyStart(){
		aiSpawner = AISpawner.instance;
		spawnV3List = new List<Vector3>();

		screanM = Instantiate(FindObjectOfType<MyGameManager>().screanMPoint);
		screanM.GetComponent<ScreanMarker>().SetMarker(gameObject.transform);
		Transform aisT = ais.transform;
		myTransform = transform;
		playerTransform = FindObjectOfType<PlayerHealth>().gameObject.transform;
		c = ais.transform.childCount;
		sc = spawnList.Count;
		transform.Find("arrow_2").gameObject.AddComponent<ArrowAnimation>().MyStart(0.55f);
		hb = GetComponentInChildren<HealthBar>();
		hb.SetStartGreenHealth(health);
		for (int i = 0; i < c; i++){
			Transform t = aisT.GetChild(0);
			spawnV3List.Add(t.position);
			GameObject ai = t.gameObject.GetComponent<ZType>().ActivateZ();

			Mission15AI aT = ai.AddComponent<Mission15AI>();
			aT.MyStart(myTransform);
			
			ai.GetComponent<AICControllerBase>().onDie.AddListener(OnDieAI);
			// OnHitAI is bound to death as well, so the first death of an initial enemy starts the
			// spawn wave.
			ai.GetComponent<AICControllerBase>().onDie.AddListener(OnHitAI);
		}
		
		CheckTargetDistance();
	}
	
	public void CheckTargetDistance(){
		if(Vector3.Distance(myTransform.position, playerTransform.position) < startGetDamageDistance) startGetDamage = true;
		else Invoke("CheckTargetDistance", 1.0f);
	}
	
	public void ApplyDamage(int damage){
		if(!startGetDamage) return;
		
		health -= damage;
		if(hb)hb.SetHealth(health);
		if(health <= 0){
			MyGameMenu.ShowPanel("PanelMissionF");
			MyGameMenuBase.PauseGame(true);
		}
	}
	
	public void DisableTarget(){
		screanM.SetActive(false);
		hb.DestroyHealth();
		Destroy(transform.Find("arrow_2").gameObject);
		Destroy(transform.Find("MapObjects").gameObject);
	}

	public void SpawnAI(){
		if(spawnc < sc){
			GameObject fAI = aiSpawner.SpawnAIV3List(spawnList[spawnc], spawnV3List).GetComponent<ZType>().ActivateZ();
			
			Mission15AI fAIT = fAI.AddComponent<Mission15AI>();
			
			fAIT.MyStart(gameObject.transform);
			
			fAI.GetComponent<AIController>().onDie.AddListener(OnDieAI);
			spawnc++;
			Invoke("SpawnAI", spawnInterval);
		}
	}

	public void OnHitAI(){
		if(!startSpawn){startSpawn = true; SpawnAI();}
	}
	
	public void OnDieAI(){
		c--;
		//check target
		if(c+sc <= 0){
			DisableTarget();
			FindObjectOfType<Mission15>().CheckMission();
		}
				
	}
	
	void OnDisable(){
		if(screanM)screanM.SetActive(false);
	}
}
