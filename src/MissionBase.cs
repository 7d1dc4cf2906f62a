/*
 * Holds what all missions share. When the player enters the trigger, the game pauses on the start
 * panel and PreStartMission is subscribed to the menu's start event; that method switches music,
 * saves the player's state and calls the subclass StartMission. DoneMission shows an ad, lets the
 * subclass clean up in PreDoneMission, records the next mission number, pays the reward and shows
 * the completion panel.
 */
using UnityEngine;

public abstract class MissionBase : MonoBehaviour
{
    [HideInInspector]
    public int cMissionMoney;

    [HideInInspector]
    public bool activeM;

    protected GameObject screanM;

    public int GetMissionId()
    {
        // The id comes from the object name: "Mission_4" gives 4, while a name that is not a
        // number once the prefix is removed makes int.Parse throw.
        string t = gameObject.name.Replace("Mission_", string.Empty);
        return int.Parse(t);
    }

    public void ShowMarker()
    {
        // Returns early so that at most one screen marker exists for this mission.
        if (screanM)
            return;

        screanM = Instantiate(FindObjectOfType<MyGameManager>().screanM);
        screanM.GetComponent<ScreanMarker>().SetMarker(gameObject.transform);
    }

    /// <summary>
    /// activeM stops the start panel from reopening while the mission runs. The listener is added
    /// on every entry; StartMission clears it, and so does a cancel.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && !activeM)
        {
            gameObject.GetComponent<MissionGUI>().SetStartGUI();
            MyGameMenu.SetMissionMoney(cMissionMoney);
            MyGameMenuBase.ShowPanel("PanelMission");
            MyGameMenuBase.PauseGame(true);
            FindObjectOfType<MyGameMenu>().onMStart.AddListener(PreStartMission);
        }
    }

    public void PreStartMission()
    {
        FindObjectOfType<MusicScript>().StartMissionMusic();
        Destroy(screanM);
        // Objects whose names contain "Additive" leave the main mission flags untouched and do not
        // call GetMissionId here.
        if (!gameObject.name.Contains("Additive"))
        {
            MyGameManager.instance.mStart = true;
            MyGameManager.instance.HideMissionsExcept(GetMissionId());
        }
        MyGameSaver.SaveCurrentState(MyGameSaver.PlayerMoney, FindObjectOfType<WeaponController>().bullets, PlayerHealth.instance.currentHealth);
        StartMission();
    }

    public virtual void StartMission()
    {

    }

    public virtual void PreDoneMission()
    {

    }

    public void DoneMission()
    {
        MyGameManager.instance.mStart = false;
        MyGameManager.instance.currentMission = null;
        MyAdmobScript.ShowAd();
        PreDoneMission();

        FindObjectOfType<MusicScript>().StartLevelMusic();

        NGUITools.AddChild(FindObjectOfType<UIRoot>().gameObject, (GameObject)Resources.Load("PanelSaving"));
        MyGameSaver.CMission = GetMissionId() + 1;
        MyGameManager.instance.ShowAllMissions();

        LevelScores.AddT(cMissionMoney);
        MyGameMenuBase.PauseGame(true);
        MyGameMenuBase.ShowPanel("PanelMissionC");
    }

    public void RestartMission()
    {
        FindObjectOfType<MusicScript>().StartLevelMusic();
        // Only a running mission is torn down; it destroys every AICControllerBase in the scene
        // and then the mission object itself.
        if (activeM)
        {
            PreDoneMission();

            foreach (AICControllerBase a in FindObjectsOfType<AICControllerBase>())
            {
                Destroy(a.gameObject);
            }
            Destroy(this.gameObject);
        }

    }

    public void OnDisable()
    {
        if (screanM)
        {
            Destroy(screanM);
        }
    }
}
