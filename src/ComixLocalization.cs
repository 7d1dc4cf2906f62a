using UnityEngine;
using System.Collections.Generic;
public class ComixLocalization : MonoBehaviour {
	public List<CLStruct> clList;
	static ComixLocalization cl;
	public void Awake () {
		cl = this;
		cgl = MyGameSaver.CLanguage;
	}
	static int cgl;
	/// <summary>
	/// Returns entry id in the language read in Awake: 0 is English and 1 is Russian. Any other
	/// language code gives an empty string. With no instance present, the prefab is spawned from
	/// Resources.
	/// </summary>
	public static string GetCL(int id) {
		if (!cl) {
			GameObject go = Instantiate (Resources.Load<GameObject> ("ComixLocalization"));
			cl = go.GetComponent<ComixLocalization> ();
		}
		CLStruct entry = cl.clList [id];
		string c = string.Empty;
		if (cgl == 0) {
			c = entry.eng;
		}
		if (cgl == 1) {
			c = entry.ru;
		}
		return c;
	}

	[System.Serializable]
	public struct CLStruct {
		public string eng;
		public string ru;
	}
}
