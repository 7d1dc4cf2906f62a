/*
 * Runs a mission like the satellite one for the objects under bak. On start they get health bars
 * and arrows, and each CheckMissionBak call lowers c until DoneMission runs. SpawnAI separately
 * releases the spawnList enemies one at a time on a timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission7 : MissionBase
{
    public int missionMoney = 1000;
    public GameObject ais;
	public GameObject bak;
	
	[HideInInspector]
	public GameObject aaaaa;
	
	public Material booMaterial;
	
	public GameObject explosionPrefab;
	int c;
	
	private bool doneMission;
	
    void Start()
    {
        cMissionMoney = missionMoney;
		gameObject.GetComponent<BoxCollider>().size = new Vector3(3,3,3);
		bak.SetActive(false);
    }

    void Awake()
    {
		// Awake hides the enemy group before any Start runs, so it stays inactive until
		// StartMission turns it on.
		ais.SetActive(false);
    }
	
    public override void StartMission()
    {
		AISpawner.instance.AddSpawnPoint(ais);
		activeM = true;
		
		transform.Find("MapObjects").gameObject.SetActive(false);
        FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();
		
		bak.SetActive(true);
		c = bak.transform.childCount;
		foreach (BakScript s in bak.GetComponentsInChildren<BakScript>())
		{
			s.SetHB();
			s.gameObject.transform.Find("arrow_2").gameObject.AddComponent<ArrowAnimation>().MyStart();
		}
        ais.SetActive(true);
    }
	
	public void CheckMissionBak()
	{
		c--;
		if (c == 0 && !doneMission)
		{
			DoneMission();
		}
	}

    public override void PreDoneMission()
    {
		doneMission = true;
		// aaaaa is optional, and the Unity null check skips it when it is unassigned.
		if (aaaaa)
		{
			aaaaa.SetActive(false);
		}
		Destroy(transform.Find("MapObjects").gameObject);
    }
	
	public List<GameObject> spawnList;
	int spawnc;
	
	public float spawnInterval = 2f;

	public void SpawnAI()
	{
		if (spawnc < spawnList.Count)
		{
			AISpawner.instance.SpawnAI(spawnList[spawnc]).GetComponent<ZType>().ActivateZ();
			spawnc++;
			// Reschedules itself until spawnList is used up; with three entries and a 2 second
			// interval, enemies appear 0, 2 and 4 seconds after the first call.
			Invoke("SpawnAI", spawnInterval);
		}
	}
}
