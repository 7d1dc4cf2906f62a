/*
 * Runs a two-stage mission. Start finds the Mission13DP and Mission13Pricep objects and hides
 * both. StartMission shows the first AI group and the Mission13Pricep pickup. When the player
 * reaches the pickup, SetPricep spawns pricepPrefab at an offset from the player, joins it to the
 * player's rigidbody, and shows the dp drop point and the second AI group. Reaching dp completes
 * the mission, and PreDoneMission restores the camera and removes the spawned object and dp.
 */
using UnityEngine;

public class Mission13 : MissionBase
{ 
    public GameObject ais1;
    public GameObject ais2;
    public GameObject pricepPrefab;
    public GameObject ct;

    public int missionMoney = 1000;
    [HideInInspector]
    public GameObject player;
    public Vector3 pPosition;

    GameObject dp;
    GameObject pricep;
    GameObject pp;

    void Awake ()
    {
        ais1.SetActive(false);
        ais2.SetActive(false);
	}
	
	void Start ()
    {
        cMissionMoney = missionMoney;

        gameObject.GetComponent<BoxCollider>().size = new Vector3(3, 3, 3);

        // The player is found by tag once, and SetPricep and PreDoneMission rely on it.
        player = GameObject.FindGameObjectWithTag("Player");

        // FindObjectOfType skips inactive objects, so dp and pp must be active when Start runs;
        // they are hidden right after.
        dp = FindObjectOfType<Mission13DP>().gameObject;
        dp.SetActive(false);

        pp = FindObjectOfType<Mission13Pricep>().gameObject;
        pp.SetActive(false);
    }

    public override void StartMission()
    {
        activeM = true;
        transform.Find("MapObjects").gameObject.SetActive(false);
        FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();
        ais1.SetActive(true);
        pp.SetActive(true);
    }

    public void SetPricep()
    {
        // Adds a ct instance under the NGUI root.
        NGUITools.AddChild(FindObjectOfType<UIRoot>().gameObject, ct);
        dp.SetActive(true);
        dp.transform.parent = null;
        // The player's body is frozen while the object is placed and jointed, then released.
        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        pricep = Instantiate(pricepPrefab);
        // pPosition is in the player's local space, e.g. (0, 0, −5) places the object 5 units
        // behind the player.
        pricep.transform.position = player.transform.TransformPoint(pPosition);
        pricep.transform.rotation = player.transform.rotation;
        pricep.GetComponent<ConfigurableJoint>().connectedBody = player.GetComponent<Rigidbody>();
        // With this on, the joint works out the anchor on the player from the current placement.
        pricep.GetComponent<ConfigurableJoint>().autoConfigureConnectedAnchor = true;
        pricep.SetActive(true);
        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        // Camera switched with PCamera; PreDoneMission switches it back with CCamera.
        RCCCarCamera.instance.PCamera();
        ais2.SetActive(true);
    }

    public override void PreDoneMission()
    {
        RCCCarCamera.instance.CCamera();
        // The player is frozen again while the joined object is destroyed.
        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        if (pricep)
            Destroy(pricep);

        Destroy(dp);
        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }
}
