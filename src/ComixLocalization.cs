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
	/// Returns entry aa in the language read in Awake: 0 is English and 1 is Russian. Any other
	/// language code gives an empty string. With no instance present, the prefab is spawned from
	/// Resources.
	/// </summary>
	public static string GetCL(int aa) {
		if (!cl) {
			GameObject go = Instantiate (Resources.Load<GameObject> ("ComixLocalization"));
			cl = go.GetComponent<ComixLocalization> ();
		}
		CLStruct t1 = cl.clList [aa];
		string c = string.Empty;
		if (cgl == 0) {
			c = t1.eng;
		}
		if (cgl == 1) {
			c = t1.ru;
		}
		return c;
	}

	[System.Serializable]
	public struct CLStruct {
		public string eng;
		public string ru;
	}
}
