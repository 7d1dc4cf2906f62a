/*
 * Runs a two-group mission: the enemies under ais1 and ais2 are released and activated on start,
 * each group with its own death counter and destination marker. When one group is wiped out, its
 * markers are hidden and the bp panel is shown; when both groups are gone, the mission completes.
 * Enemies may carry either AIController or AIHController, and the death listener goes on whichever
 * is present.
 */
using UnityEngine;

public class Mission9 : MissionBase
{
    public int missionMoney = 1000;
    public GameObject ais1;
    public GameObject ais2;
	int c1;
	int c2;
	
	public GameObject bp;
	
	private GameObject dPoint1;
	private GameObject dPoint2;
	
	private GameObject screanM1;
	private GameObject screanM2;
	
	void Awake()
	{
		ais1.SetActive(false);
		ais2.SetActive(false);
	}
	
	public void Start()
	{
		cMissionMoney = missionMoney;
		gameObject.GetComponent<BoxCollider>().size = new Vector3(3,3,3);
	}

	public override void StartMission()
	{
		dPoint1 = ais1.transform.Find("DestinationPoint1Map").gameObject;
		dPoint2 = ais2.transform.Find("DestinationPoint2Map").gameObject;
		// The destination points are detached before SetBP runs, so they are not counted in c1 or
		// c2 and are not treated as enemies by its loops.
		dPoint1.transform.parent = null;
		dPoint2.transform.parent = null;
		
		screanM1 = Instantiate(MyGameManager.instance.screanMDP);
		screanM1.GetComponent<ScreanMarker>().SetMarker(dPoint1.transform);
		
		screanM2 = Instantiate(MyGameManager.instance.screanMDP);
		screanM2.GetComponent<ScreanMarker>().SetMarker(dPoint2.transform);
		
		SetBP();
		transform.Find("MapObjects").gameObject.SetActive(false);
		FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();
		activeM = true;
	}
	
	public void SetBP()
	{
		Transform t = ais1.transform;
		c1 = t.childCount;
		
		// GetChild(0) is used because detaching a child removes it from the group, which moves the
		// next enemy to index 0.
		for (int i = 0; i < c1; i++)
		{
			GameObject child = t.GetChild(0).gameObject;
			child.transform.parent = null;
			
			GameObject ai = child.GetComponent<ZType>().ActivateZ();
			if (ai.GetComponent<AIController>())
			{
				ai.GetComponent<AIController>().onDie.AddListener(OnDieAI1);
			}
			else
			{
				ai.GetComponent<AIHController>().onDie.AddListener(OnDieAI1);
			}
		}
		
		t = ais2.transform;
		c2 = t.childCount;
		
		for (int i = 0; i < c2; i++)
		{
			GameObject child = t.GetChild(0).gameObject;
			child.transform.parent = null;
			
			GameObject ai = child.GetComponent<ZType>().ActivateZ();
			if (ai.GetComponent<AIController>())
			{
				ai.GetComponent<AIController>().onDie.AddListener(OnDieAI2);
			}
			else
			{
				ai.GetComponent<AIHController>().onDie.AddListener(OnDieAI2);
			}
		}
	}
	
	public void OnDieAI1()
	{
		c1--;
		if (c1 == 0)
		{
			dPoint1.SetActive(false);
			screanM1.SetActive(false);
			
			// If group 2 was cleared first, c2 is already zero here, so this call completes the
			// mission instead of showing the panel.
			if (c2 == 0)
			{
				DoneMission();
			}
			else
			{
				ShowGUIBP();
			}
		}
	}
	
	public void OnDieAI2()
	{
		c2--;
		if (c2 == 0)
		{
			dPoint2.SetActive(false);
			screanM2.SetActive(false);
			
			if (c1 == 0)
			{
				DoneMission();
			}
			else
			{
				ShowGUIBP();
			}
		}
	}
	
	public void ShowGUIBP()
	{
		NGUITools.AddChild(FindObjectOfType<UIRoot>().gameObject, bp);
	}
}
