/*
 * Runs a mission in which a main AI vehicle drives toward a finish while the enemies under Enemy
 * chase it or the player. Awake gathers the Enemy children into ais and hides them along with
 * mainAI and the finish object. StartMission activates the main AI and connects its health bar and
 * death event. It then activates each enemy through ZType.ActivateZ and gives it a Mission12AI.
 * The first hit on any enemy clears every enemy's fallowTarget, and the main AI's death fails the
 * mission through FMission.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission12 : MissionBase
{
    public GameObject mainAI;
    [HideInInspector]
    public List<GameObject> ais;
    Mission12AIC mainAIController;
    HealthBar mainAIHB;
    public int missionMoney = 1000;
    bool setAITarget;
    GameObject finishObject;

    void Awake()
    {
        // The mission object must have an Enemy child, or Find returns null here.
        Transform enemy = transform.Find("Enemy");
        // j caches the child count for the loop.
        for (int i = 0, j = enemy.childCount; i < j; i++)
        {
            GameObject g = enemy.GetChild(i).gameObject;
            ais.Add(g);
            g.SetActive(false);
        }
        mainAI.SetActive(false);

        finishObject = transform.Find("FinishObject").gameObject;
        finishObject.SetActive(false);
    }

    public void Start()
    {
        gameObject.GetComponent<BoxCollider>().size = new Vector3(3, 3, 3);
        cMissionMoney = missionMoney;
    }

    public override void StartMission()
    {
        SetMainAI();

        foreach (GameObject g in ais)
        {
            // ActivateZ returns the object to configure, which need not be g itself.
            GameObject g1 =  g.GetComponent<ZType>().ActivateZ();
            g1.transform.parent = null;
            g1.AddComponent<Mission12AI>();
            // Hitting any enemy leads to SetAITarget.
            g1.GetComponent<AICControllerBase>().onHit.AddListener(SetAITarget);
        }

        transform.Find("MapObjects").gameObject.SetActive(false);
        FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();
        activeM = true;

        finishObject.SetActive(true);
    }

    void SetMainAI()
    {
        mainAI.SetActive(true);
        mainAI.transform.parent = null;
        mainAIController = mainAI.GetComponent<Mission12AIC>();
        // If the main AI dies, the mission fails.
        mainAIController.onDie.AddListener(FMission);
        mainAIHB = mainAI.GetComponentInChildren<HealthBar>();
        // The bar starts from the main AI's current hit points and is refreshed on every hit
        // through MainAIHB.
        mainAIHB.SetStartAIHealth(mainAIController.aiHealth);
        mainAIHB.SetHBColorG();
        mainAIController.onHit.AddListener(MainAIHB);
        mainAI.transform.Find("arrow_2").GetComponent<ArrowAnimation>().MyStart(0.55f);
    }

    //set ai target
    public void SetAITarget()
    {
        // One-shot: only the first enemy hit clears the follow targets.
        if (!setAITarget)
        {
            setAITarget = true;
            foreach (Mission12AI g in FindObjectsOfType<Mission12AI>())
            {
                // Clears fallowTarget on every object that carries a Mission12AI.
                g.GetComponent<AICController>().fallowTarget = null;
            }
        }
    }

    //mainAI healthbar
    public void MainAIHB()
    {
        mainAIHB.SetHealth(mainAIController.aiHealth);
    }

    public override void PreDoneMission()
    {
        if (finishObject)
            finishObject.SetActive(false);

        Mission12AI[] ms = FindObjectsOfType<Mission12AI>();
        foreach(Mission12AI m in ms)
        {
            // Each enemy is pointed at the player before its Mission12AI is removed.
            m.SetTarget(1);
            Destroy(m);
        }

        if (mainAI)
            Destroy(mainAI);

        // Destroyed objects compare equal to null in Unity, so enemies that are already gone are
        // skipped.
        foreach (GameObject go in ais)
            if (go)
                Destroy(go);
    }

    public void FMission()
    {
        PreDoneMission();
        MyGameMenuBase.ShowPanel("PanelMissionF");
        MyGameMenuBase.PauseGame(true);
    }
}
