/*
 * Runs a mission that releases a group of AI cars and enables a finish trigger. Awake hides the
 * cars and the finish object. StartMission shows and detaches the cars, turns the player to match
 * the first car, hides the map objects and clears the menu's onMStart listeners. Mission11Finish
 * completes the mission through DoneMission or fails it through FMission, and FMission hides
 * everything again through PreDoneMission.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission11 : MissionBase
{
    public List<GameObject> ais;
    Mission10AIC mainAIController;
    HealthBar mainAIHB;
    public int missionMoney = 1000;
    bool setAITarget;
    GameObject finishObject;

    void Awake()
    {
        foreach (GameObject g in ais)
            g.SetActive(false);

        finishObject = transform.Find("FinishObject").gameObject;
        finishObject.SetActive(false);
    }

    public void Start()
    {
        cMissionMoney = missionMoney;
        // The start trigger is resized to a 3-unit cube.
        gameObject.GetComponent<BoxCollider>().size = new Vector3(3, 3, 3);
    }

    public override void StartMission()
    {
        finishObject.SetActive(true);

        foreach (GameObject g in ais)
        {
            g.SetActive(true);
            // Detached so each car moves free of the mission object.
            g.transform.parent = null;
        }

        // The player is rotated to face the same way as the first car, so ais must not be empty.
        FindObjectOfType<PlayerHealth>().gameObject.transform.rotation = ais[0].transform.rotation;

        transform.Find("MapObjects").gameObject.SetActive(false);
        FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();

        activeM = true;

        ArrowAnimation[] arrowA = finishObject.GetComponentsInChildren<ArrowAnimation>();
        foreach (ArrowAnimation a in arrowA)
            a.MyStart();
    }

    public override void PreDoneMission()
    {
        foreach (GameObject g in ais)
            g.SetActive(false);

        finishObject.SetActive(false);
    }

    /// <summary>
    /// Failure path: hides the cars and finish, calls LoadC on the player's health, lists the
    /// missions, shows PanelMissionF and pauses the game.
    /// </summary>
    public void FMission()
    {
        PreDoneMission();

        PlayerHealth.instance.LoadC();
        MyGameManager.instance.ShowAllMissions();
        MyGameMenuBase.ShowPanel("PanelMissionF");
        MyGameMenuBase.PauseGame(true);
    }
}
