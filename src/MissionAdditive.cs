/*
 * Runs an optional side mission whose enemies sit under the child "Enemy". Starting it hides the
 * other additive missions, releases and activates the enemies, and wires every death, including
 * those of later spawned enemies, to OnDieAI. Completion saves the additive mission, pays
 * cMissionMoney and pauses on the completion panel without going through DoneMission.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionAdditive : MissionBase
{
    public int missionMoney = 1000;
    private GameObject ais;
	
	int cmId;
	int c;
	int spawnc;
	
	void Awake()
	{
		ais = transform.Find("Enemy").gameObject;
		ais.SetActive(false);
	}
	
	public void Start()
	{
		cMissionMoney = missionMoney;
		gameObject.GetComponent<BoxCollider>().size = new Vector3(3,3,3);
	}
	
	public override void StartMission()
	{
		AISpawner.instance.AddSpawnPoint(ais);
		cmId = MyGameManager.GetAIDFromName(gameObject.name);
		MyGameManager.instance.HideAdditiveMissionsExcept(cmId);
		
		Transform t = ais.transform;
		c = t.childCount;
		
		for (int i = 0; i < c; i++)
		{
			GameObject child = t.GetChild(0).gameObject;
			child.transform.parent = null;
			child.GetComponent<ZType>().ActivateZ().GetComponent<AICControllerBase>().onDie.AddListener(OnDieAI);
		}
		
		transform.Find("MapObjects").gameObject.SetActive(false);
		FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();
		activeM = true;
	}
	
	
	
	public List<GameObject> spawnList;
	public float spawnInterval = 1f;
	bool startSpawn;
	
	public void SpawnAI()
	{
		if (spawnc < spawnList.Count)
		{
			GameObject s = AISpawner.instance.SpawnAI(spawnList[spawnc]).GetComponent<ZType>().ActivateZ();
			
			s.GetComponent<AICControllerBase>().onDie.AddListener(OnDieAI);
			
			spawnc++;
			Invoke("SpawnAI", spawnInterval);
		}
	}
	
	public void OnDieAI()
	{
		if (!startSpawn)
		{
			startSpawn = true;
			SpawnAI();
		}
		
		c--;
		// Every death lowers c, including deaths of spawned enemies, so the sum reaches zero only
		// when both groups are gone; with 3 initial enemies and 2 in spawnList, c is -2 after the
		// fifth death.
		if (c + spawnList.Count == 0)
		{
			DoneAdditiveMission();
		}
	}
	
	public void DoneAdditiveMission()
	{
		FindObjectOfType<MusicScript>().StartLevelMusic();
		MyGameManager.instance.currentMission = null;
		PreDoneMission();
		
		MyGameSaver.SaveMissionAdditive(cmId);
		MyGameManager.instance.ShowAllMissions();
		LevelScores.AddT(cMissionMoney);
		
		MyGameMenuBase.ShowPanel("PanelMissionC");
		MyGameMenuBase.PauseGame(true);
	}
}
