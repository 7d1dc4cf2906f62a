/*
 * Runs a mission made of several spawner objects. Awake counts them and hides them, and
 * StartMission calls SetAIS on each one's Mission14Spawn. Each CheckDoneMission call counts one
 * down, and the last call sets ComixShow to 4 and completes the mission.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission14 : MissionBase
{
    public List<GameObject> ais;
    public int missionMoney = 1000;
    int c;

    void Awake()
    {
        // Remaining count, e.g. 3 spawners need three CheckDoneMission calls.
        c = ais.Count;
        ais.ForEach(t => { t.SetActive(false); });
    }

    public void Start()
    {
        cMissionMoney = missionMoney;
        gameObject.GetComponent<BoxCollider>().size = new Vector3(3, 3, 3);
    }

    public override void StartMission()
    {
        ais.ForEach(t => { t.GetComponent<Mission14Spawn>().SetAIS(); });

        transform.Find("MapObjects").gameObject.SetActive(false);
        FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();

        activeM = true;
    }

    public void CheckDoneMission()
    {
        c--;

        // Completion fires only when the count hits exactly zero, so extra calls past it do
        // nothing more.
        if(c == 0)
        {
            MyGameSaver.ComixShow = 4;
            DoneMission();
        }
    }
}
