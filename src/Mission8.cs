/*
 * Runs a boss mission that completes when mainAI dies, while the ordinary enemies under ais are
 * released and activated at start. The first hit on the boss, or the death of any released enemy,
 * starts a timed chain that spawns the spawnList enemies, and startSpawn keeps that chain from
 * starting twice. PreDoneMission removes the boss's health bar, arrow, map marker and screen
 * marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission8 : MissionBase
{
    public int missionMoney = 1000;
    public GameObject ais;
	int c;
	int spawnc;
	public List<GameObject> spawnList;
	
	private bool startSpawn;
	
	public GameObject mainAI;
	public int mainAIHealth = 100;
	
	private AIController mainAIController;
	private HealthBar mainAIHB;
	
	public float spawnInterval = 1f;
	
	private GameObject mapMarker;
	
	private GameObject screanM1;
	
	void Awake()
	{
		ais.SetActive(false);
		mainAI.SetActive(false);
	}
	
	public void Start()
	{
		cMissionMoney = missionMoney;
		gameObject.GetComponent<BoxCollider>().size = new Vector3(3,3,3);
	}

    public override void StartMission()
    {
		AISpawner.instance.AddSpawnPoint(ais);
		
		Transform t = ais.transform;
		c = t.childCount;
		
		SetMainAI();
		
		// Each pass detaches the first child, so GetChild(0) walks the whole group while the child
		// count shrinks; c holds the count taken before the loop.
		for (int i = 0; i < c; i++)
		{
			GameObject child = t.GetChild(0).gameObject;
			child.transform.parent = null;
			child.GetComponent<ZType>().ActivateZ().GetComponent<AIController>().onDie.AddListener(StartSpawnAI);
		}
		
		transform.Find("MapObjects").gameObject.SetActive(false);
        FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();
		activeM = true;
    }
	
	private void SetMainAI()
	{
		mainAI.SetActive(true);
		mainAIController = mainAI.GetComponent<AIController>();
		// The health bar receives this same starting value, and MainAIHB pushes the current value
		// to it on each hit.
		mainAIController.aiHealth = mainAIHealth;
		mainAIController.onDie.AddListener(DoneMission);
		
		mainAIHB = mainAI.GetComponentInChildren<HealthBar>();
		mainAIHB.SetStartAIHealth(mainAIController.aiHealth);
		// Both hit listeners run on every hit, but StartSpawnAI ignores all but the first.
		mainAIController.onHit.AddListener(MainAIHB);
		mainAIController.onHit.AddListener(StartSpawnAI);
		
		mainAI.transform.Find("arrow_2").GetComponent<ArrowAnimation>().MyStartR(.55f);
		
		mapMarker = Instantiate(MyGameManager.instance.mapGameObject, mainAI.transform);
		mapMarker.transform.localPosition = Vector3.zero;
		
		screanM1 = Instantiate(MyGameManager.instance.screanMDP);
		screanM1.GetComponent<ScreanMarker>().SetMarker(mainAI.transform);
	}
	
	public void MainAIHB()
	{
		mainAIHB.SetHealth(mainAIController.aiHealth);
	}

	public void SpawnAI()
	{
		if (spawnc < spawnList.Count)
		{
			AISpawner.instance.SpawnAI(spawnList[spawnc]).GetComponent<ZType>().ActivateZ();
			spawnc++;
			Invoke("SpawnAI", spawnInterval);
		}
	}
	
	public void StartSpawnAI()
	{
		if (!startSpawn)
		{
			startSpawn = true;
			SpawnAI();
		}
	}
    public override void PreDoneMission()
    {
		if (mainAIHB)
		{
			mainAIHB.DestroyHealth();
		}
		// Find returns null once the arrow is gone, so this runs only while the arrow still exists.
		if (mainAI.transform.Find("arrow_2"))
		{
			Destroy(mainAI.transform.Find("arrow_2").gameObject);
		}
		if (mapMarker)
		{
			mapMarker.SetActive(false);
		}
		if (screanM1)
		{
			Destroy(screanM1);
		}
    }
}
