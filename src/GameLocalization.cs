/*
 * Serves localized strings by index from a list kept on a prefab instance that persists across
 * scenes, spawning it from Resources when none exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLocalization : MonoBehaviour {
	[SerializeField]
	public List<Cl> clList;
	static GameLocalization cl = null;
	public void Awake () {
		cl = this;
		DontDestroyOnLoad (this.gameObject);
	}
	public static string GetCL(int id) {
		if (!cl) {
			GameObject go = Instantiate (Resources.Load<GameObject> ("GameLocalization"));
			cl = go.GetComponent<GameLocalization> ();
		}
		// Language codes 0 to 3 pick English, Russian, German or Chinese; any other code returns
		// an empty string.
		int cgl = MyGameSaver.CLanguage;
		Cl a = cl.clList [id];
		string c = string.Empty;
		if (cgl == 0) {
			c = a.eng;
		}
		if (cgl == 1) {
			c = a.ru;
		}
		if (cgl == 2) {
			c = a.de;
		}
		if (cgl == 3) {
			c = a.ch;
		}
		return c;
	}
	public static string GetAll(int id) {
		if (!cl) {
			// Reads the prefab asset's component directly without instantiating it; the result
			// joins three languages on separate lines.
			cl = Resources.Load<GameObject> ("GameLocalization").GetComponent<GameLocalization> ();
		}
		Cl a = cl.clList [id];
		string c = string.Empty;
		c += a.eng;
		c += "\n";
		c += a.ru;
		c += "\n";
		c += a.de;
		return c;
	}
}
[System.Serializable]
public class Cl {
	[HideInInspector]
	public string cid;
	public string eng, ru, de, ch;
}
