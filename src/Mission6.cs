/*
 * Runs a mission that reveals the satellite group on start and completes once the countdown c
 * reaches zero through calls to CheckMissionSatelite.
 */
using UnityEngine;

public class Mission6 : MissionBase
{
    public int missionMoney = 1000;
    public GameObject ais;
	
	[HideInInspector]
	public GameObject pricep;
	
	private bool doneMission;
	
	public GameObject satelite;
	
	public GameObject explosionPrefab;
	
	int c;
	
    void Start()
    {
        cMissionMoney = missionMoney;
        gameObject.GetComponent<BoxCollider>().size = new Vector3(3,3,3);
		
		satelite.SetActive(false);
    }

    public override void StartMission()
    {
		AISpawner.instance.AddSpawnPoint(ais);
		activeM = true;
		
        transform.GetChild(0).gameObject.SetActive(false);
		
        FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();
		
		satelite.SetActive(true);
		// c is the number of direct children of satelite, and each CheckMissionSatelite call
		// removes one; with three children, the third call completes the mission.
		c = satelite.transform.childCount;
		foreach (SateliteScript s in satelite.GetComponentsInChildren<SateliteScript>())
		{
			s.SetHB();
			s.gameObject.transform.Find("arrow_2").gameObject.AddComponent<ArrowAnimation>().MyStart();
		}
        ais.SetActive(true);
    }
	
	public void CheckMissionSatelite()
	{
		c--;
		// DoneMission calls PreDoneMission, which sets doneMission, so later calls cannot complete
		// the mission a second time.
		if (c == 0 && !doneMission)
		{
			MyGameSaver.ComixShow = 1;
			DoneMission();
		}
	}

    public override void PreDoneMission()
    {
        doneMission = true;
        Destroy(transform.GetChild(0).gameObject);
    }
}
