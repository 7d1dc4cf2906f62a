/*
 * Sets up a driving level and tracks its missions. On enable it finds or spawns the player car,
 * adjusts the chase camera for one car model, then hides every child of the scene's Missions
 * object and shows the saved main mission plus up to three unfinished additive ones.
 * HideMissionsExcept and HideAdditiveMissionsExcept narrow the scene to the mission being played
 * and record it in currentMission, which RestartMission later rebuilds from a prefab. Other
 * scripts reach all of this through the static instance set in Awake, so nothing may call it
 * before Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read by RestartPlayer and by the menu scripts; a second manager in the
    /// scene would replace the first.
    /// </summary>
    public static MyGameManager instance;
    /// <summary>
    /// Read by the pause menu to choose between the restart and to-base buttons; the menu's restart
    /// handlers set it back to false.
    /// </summary>
    [HideInInspector]
    public bool mStart;
    /// <summary>
    /// Number of the main mission kept by HideMissionsExcept; RestartMission uses it both to find
    /// Mission_N and as a one-based index into missionsList.
    /// </summary>
    private int cMissionId;
    public GameObject currentMission;
    /// <summary>
    /// False until the first RefreshMissionList, which is the only call that deactivates every
    /// mission; later refreshes only rebuild the lists.
    /// </summary>
    private bool missionsHidden;
    [Header("Spawn")]
    public GameObject despawnerGameObject;

    [Range(.1f, 2)]
    public float aiDamageEasy = .75f;
    [Range(.1f, 2)]
    public float aiDamageHard = 1.5f;
    [Range(.1f, 2)]
    public float aiHealthEasy = .75f;
    [Range(.1f, 2)]
    public float aiHealthHard = 1.5f;

    public GameObject carShadow;

    [Header("Marker")]
    public GameObject screanM;
    public GameObject screanMDP;
    public GameObject screanMPoint;

    public List<GameObject> playerCarList;
    private GameObject playerCar;

    [Header("Sounds")]
    public AudioClip aiHitAudioClip;

    [Header("CollisionDamadeVolume")]
    [Range(5, 20)]
    public float collisionDamadeVolume = 10;

    public GameObject mapGameObject;
    public GameObject healthBarGameObject;
    public GameObject arrowGameObject;

    /// <summary>
    /// Applied to the chase camera only when the player car's name contains Car4.
    /// </summary>
    [Header("Car4 Camera Settings")]
    public float distance = 8.17f;
    public float height = 4.14f;
    public float heightOffset = 0.75f;

    public List<GameObject> sceneMissionsList;
    public List<GameObject> sceneAdditiveMissionsList;

    /// <summary>
    /// Mission prefabs in mission order: entry 0 rebuilds Mission_1, entry 1 rebuilds Mission_2,
    /// and so on.
    /// </summary>
    public List<GameObject> missionsList;

    public float minMV = 15;
    public float maxMV = 20;

    public float spawnDistance = 50;
    public float despawnDistance = 65;

    public void Awake()
    {
        instance = this;
    }

    public void OnEnable()
    {
        // An existing PlayerHealth object is taken as the player car; otherwise the car saved in
        // PlayerCCar is spawned from playerCarList at the start point, so that saved index must be
        // in range.
        if (FindObjectOfType<PlayerHealth>())
        {
            playerCar = FindObjectOfType<PlayerHealth>().gameObject;
        }
        else
        {
            Transform startPoint = StartPointScript.GetStartPoint();
            playerCar = Instantiate(playerCarList[MyGameSaver.PlayerCCar],
                startPoint.position, startPoint.rotation);
        }

        // Instantiated copies keep the prefab name plus a suffix, so the Contains check still
        // matches a spawned Car4.
        if (playerCar.name.Contains("Car4"))
        {
            RCCCarCamera chaseCamera = FindObjectOfType<RCCCarCamera>();
            chaseCamera.distance = distance;
            chaseCamera.height = height;
            chaseCamera.heightOffset = heightOffset;
        }

        playerCar.GetComponentInChildren<CarUpgrades>().MyStart();

        // Refresh first: it hides every mission and fills both lists that ShowAllMissions walks.
        RefreshMissionList();
        ShowAllMissions();

        Instantiate(carShadow);
    }

    private void RefreshMissionList()
    {
        // Requires a GameObject named Missions; each direct child counts as one mission, and a
        // name containing Additive sends it to the additive list.
        Transform missions = GameObject.Find("Missions").transform;
        int missionCount = missions.childCount;

        // Both lists are cleared and refilled on each call, so a mission instantiated under
        // Missions since the last call is picked up.
        sceneMissionsList.Clear();
        sceneAdditiveMissionsList.Clear();
        for (int i = 0; i < missionCount; i++)
        {
            GameObject missionGameObject = missions.GetChild(i).gameObject;

            if (!missionsHidden)
            {
                missionGameObject.SetActive(false);
            }

            if (missionGameObject.name.Contains("Additive"))
            {
                sceneAdditiveMissionsList.Add(missionGameObject);
            }
            else
                sceneMissionsList.Add(missionGameObject);
        }
        missionsHidden = true;
    }

    public void HideMissionsExcept(int m)
    {
        cMissionId = m;
        RefreshMissionList();

        foreach (GameObject mission in sceneMissionsList)
        {
            // Only the child named Mission_ plus m stays active, e.g. m = 4 keeps Mission_4; its
            // BoxCollider is turned off and it becomes currentMission, and every additive mission
            // is then hidden.
            if (mission.name != "Mission_" + m)
            {
                mission.SetActive(false);
            }
            else
            {
                mission.GetComponent<BoxCollider>().enabled = false;
                currentMission = mission;
            }
        }

        foreach (GameObject additiveMission in sceneAdditiveMissionsList)
        {
            additiveMission.SetActive(false);
        }
    }

    public void HideAdditiveMissionsExcept(int m)
    {
        RefreshMissionList();

        foreach (GameObject additiveMission in sceneAdditiveMissionsList)
        {
            // Additive missions are matched by the number parsed from their name, not by the exact
            // name.
            if (GetAIDFromName(additiveMission.name) != m)
            {
                additiveMission.SetActive(false);
            }
            else
            {
                additiveMission.GetComponent<BoxCollider>().enabled = false;
                currentMission = additiveMission;
            }
        }

        foreach (GameObject mission in sceneMissionsList)
        {
            mission.SetActive(false);
        }
    }

    public void ShowAllMissions()
    {
        // At most three additive missions are shown: each one whose saved state is still -1 is
        // activated and counted, and the loop stops once the count reaches 3.
        int AMCount = 0;
        foreach (GameObject additiveMission in sceneAdditiveMissionsList)
        {
            int m = GetAIDFromName(additiveMission.name);
            if (MyGameSaver.GetMissionAdditive(m) == -1)
            {
                additiveMission.SetActive(true);
                AMCount++;
            }
            if (AMCount >= 3) break;
        }

        // Only the main mission whose number equals the saved CMission is shown, with its marker;
        // if none matches, no main mission appears.
        int cc = MyGameSaver.CMission;
        foreach (GameObject mission in sceneMissionsList)
        {
            if (mission.name == "Mission_" + cc)
            {
                mission.SetActive(true);
                mission.GetComponent<MissionBase>().ShowMarker();
                break;
            }
        }
    }

    public void RestartMission()
    {
        // Nothing to restart until a Hide...Except call has set currentMission.
        if (!currentMission) return;

        Transform cm = null;
        foreach (GameObject mm in sceneMissionsList)
        {
            if (mm.name == "Mission_" + cMissionId)
            {
                cm = mm.transform;
                break;
            }
        }
        if (cm == null) return;

        // The new copy comes from missionsList[cMissionId - 1] at the old mission's place and
        // parent, e.g. mission 3 uses entry 2. It is renamed so Mission_3 can be found again, the
        // old mission's own RestartMission runs, and the refresh adds the copy to the lists before
        // it is activated.
        GameObject m = Instantiate(missionsList[cMissionId - 1], cm.position, cm.rotation, cm.parent);
        m.name = "Mission_" + cMissionId;

        currentMission.GetComponent<MissionBase>().RestartMission();
        RefreshMissionList();
        m.SetActive(true);
    }

    public System.Collections.IEnumerator StopPlayer()
    {
        FindObjectOfType<MyLevelLoader>().loadingPanel.SetActive(true);
        Rigidbody playerRigidbody = playerCar.GetComponent<Rigidbody>();
        playerCar.GetComponent<CarController>().Active(false);

        // Holds the car still for one second of unscaled time, zeroing its velocity every frame,
        // so the wait also ends while the game runs at the paused time scale; the controller stays
        // off for that span and the loading panel covers it.
        float t = 0;
        while (t < 1)
        {
            playerRigidbody.velocity = Vector3.zero;
            t += Time.unscaledDeltaTime;

            yield return null;
        }

        playerCar.GetComponent<CarController>().Active(true);
        FindObjectOfType<MyLevelLoader>().loadingPanel.SetActive(false);
    }

    public static int GetAIDFromName(string a)
    {
        // Expects names like MissionAdditive_7 (1): the prefix is removed, everything from the
        // first space on is cut, and 7 is parsed. A name with no space makes Remove throw, and a
        // non-number makes int.Parse throw.
        string b = a.Replace("MissionAdditive_", string.Empty);
        b = b.Remove(b.IndexOf(" ", System.StringComparison.Ordinal));
        Debug.Log(b);

        return int.Parse(b);
    }

    public static void RestartPlayer()
    {
        // Started by name, so the string must match the StopPlayer method; the coroutine runs to
        // its first yield before the car is moved to the start point and its health is reset.
        instance.StartCoroutine("StopPlayer");
        Transform startPoint = StartPointScript.GetStartPoint();
        instance.playerCar.transform.position = startPoint.position;
        instance.playerCar.transform.rotation = startPoint.rotation;
        PlayerHealth.instance.RestartHealth();
    }
}
