using UnityEngine;
using UnityEngine.Events;

public class DebugScript : MonoBehaviour {
    public UnityEvent myDebugEvent;
    public static UnityEvent debugEvent;
    public static DebugScript debugScript;
    void Awake () {
        debugScript = this;
        // Other code can invoke the static event without a reference to this component; it holds
        // the event of the last instance to wake.
        debugEvent = debugScript.myDebugEvent;
    }
	void Start() {
		Mission7 x = FindObjectOfType<Mission7> ();
		// Warns, pointing at the object, when a Mission7's ais object is active in the loaded
		// scene.
		if (x && x.ais.activeInHierarchy) {
			Debug.LogWarning ("Disable This", x.ais);
		}
	}
    bool showAllMissions;
	bool unlimH;
    void Update () {
		if (Input.GetKeyUp (KeyCode.B)) {
			debugEvent.Invoke ();
		}
		if (Input.GetKeyUp (KeyCode.I)) {
			Time.timeScale *= 2;
		}
		if (Input.GetKeyUp (KeyCode.U)) {
			Time.timeScale /= 2;
		}
    }
    bool add5;
	void OnDrawGizmos () {
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("SpawnObject")) {
            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(go.transform.position, Vector3.one);
            for (int i = 0; i < go.transform.childCount; i++) {
                Gizmos.DrawSphere(go.transform.GetChild(i).transform.position, 1);
            }
        }
        // Enemy type markers are two units tall so they stand out from the spawn cubes.
        foreach (ZType x in FindObjectsOfType<ZType>()) {
            Gizmos.color = Color.red;
            Gizmos.DrawCube(x.transform.position, Vector3.one + Vector3.up);
        }
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Mission")) {
            Gizmos.color = Color.white;
            Gizmos.DrawSphere(go.transform.position, 1);
        }
        GameObject st = GameObject.Find("startPoint");
        if (st) {
            Gizmos.color = Color.gray;
            Gizmos.DrawSphere(st.transform.position, 2);
        }
        GameObject fi = GameObject.Find("FinishObject");
        if (fi) {
            Gizmos.color = Color.gray;
            Gizmos.DrawCube(fi.transform.position, new Vector3(25, 1, 1));
        }
        foreach (AmmoHealthStation x in FindObjectsOfType<AmmoHealthStation>()) {
            Gizmos.color = Color.white;
            Gizmos.DrawCube(x.transform.position, new Vector3(3, 1, 3));
        }
        // Draws only the first WayPoint object found, falling back to WayPointRace, and joins the
        // last child back to the first to show a closed loop.
        GameObject wp = GameObject.Find("WayPoint");
        if (!wp) {
            wp = GameObject.Find("WayPointRace");
        }
        if (wp) {
            Gizmos.color = Color.white;
            for (int i = 0, j = wp.transform.childCount; i < j; i++) {
                Gizmos.DrawCube(wp.transform.GetChild(i).position, Vector3.one);
                if (i + 1 < j) {
                    Gizmos.DrawLine(wp.transform.GetChild(i).position, wp.transform.GetChild(i + 1).position);
                } else {
                    Gizmos.DrawLine(wp.transform.GetChild(i).position, wp.transform.GetChild(0).position);
                }
            }
        }
        // Every Waypoint-tagged group is drawn as its own closed loop in the same way.
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Waypoint")) {
            if (go) {
                Gizmos.color = Color.white;
                for (int i = 0, j = go.transform.childCount; i < j; i++) {
                    Gizmos.DrawCube(go.transform.GetChild(i).position, Vector3.one);
                    Gizmos.DrawLine(go.transform.GetChild(i).position, (i + 1 < j) ? go.transform.GetChild(i + 1).position : go.transform.GetChild(0).position);
                }
            }
        }
    }
	void OnGUI () {
        if (!showAllMissions) {
            if (GUI.Button(new Rect(Screen.width / 2, 50, 150, 50), "ShowAllMissions")) {
                showAllMissions = true;
                Transform p = GameObject.Find("Missions").transform;
                int l = p.childCount;
                // Sets the saved mission progress to 11 before activating every child of Missions.
                MyGameSaver.CMission = 11;
                for (int i = 0; i < l; i++) {
                    GameObject go = p.GetChild(i).gameObject;
                    go.SetActive(true);
                }
            }
        }
		if (!unlimH) {
			if (GUI.Button (new Rect (Screen.width / 2, 100, 150, 50), "UnlimHealth&&Ammo")) {
				// Health and bullets are set to 1 and refreshed through AddHealth(0) and
				// AddAmmo(0) alongside the unlimited flags.
				FindObjectOfType<PlayerHealth> ().health = 1;
				FindObjectOfType<PlayerHealth> ().currentHealth = 1;
				FindObjectOfType<PlayerHealth> ().unlimHealth = true;
				FindObjectOfType<PlayerHealth> ().AddHealth (0);
				FindObjectOfType<WeaponController> ().bullets = 1;
				FindObjectOfType<WeaponController> ().AddAmmo (0);
				FindObjectOfType<WeaponController> ().unlimW = true;
			}
		}
        if (!add5) {
            // add5 hides this button after one use.
            if (GUI.Button(new Rect(Screen.width / 2, 150, 150, 50), "Add50000")) {
                MyGameSaver.PlayerMoney += 50000;
                add5 = true;
            }
        }
	}
}
