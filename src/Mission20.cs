/*
 * Car-hunt mission. Awake counts the cars under the Cars child and hides both Cars and Enemy until
 * StartMission shows them and listens for each car's death. When the count reaches zero, the
 * mission sets ComixShow and completes.
 */
using UnityEngine;

public class Mission20 : MissionBase
{
	public int missionMoney = 1000;
	GameObject cais;
	GameObject ais;
	int c;
	public float carAIDetectDistance = 20f;

	void Awake ()
	{
		Transform tc = transform.Find ("Cars");
		c = tc.childCount;
		cais = tc.gameObject;
		cais.SetActive (false);
		ais = transform.Find ("Enemy").gameObject;
		ais.SetActive (false);
	}

	// Use this for initialization
	public void Start ()
	{
		gameObject.GetComponent<BoxCollider> ().size = new Vector3 (3, 3, 3);
		cMissionMoney = missionMoney;
	}
	
	public override void StartMission ()
	{
		ais.SetActive (true);
		cais.SetActive (true);
		AICController[] aicc = cais.GetComponentsInChildren<AICController> ();
		foreach (AICController a in aicc) {
			a.onDie.AddListener (CheckMission);
		}
		transform.Find ("MapObjects").gameObject.SetActive (false);
		FindObjectOfType<MyGameMenu> ().onMStart.RemoveAllListeners ();
		activeM = true;
	}

	public void CheckMission ()
	{
		c--;
		if (c == 0) {
			MyGameSaver.ComixShow = 3;
			DoneMission ();
		}
	}

	public override void PreDoneMission ()
	{
		// The Mission20FT follow points unparent themselves from their cars, so destroying the
		// Cars group would not remove them.
		foreach (Mission20FT m20ft in FindObjectsOfType<Mission20FT>()) {
			Destroy (m20ft.gameObject);
		}
		Destroy (cais);
	}
}
