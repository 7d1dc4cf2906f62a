/*
 * Shows one level of each car upgrade by toggling its level objects. It can also preview a level
 * with a glow shader until the next call. Lists are indexed by type: 0 weapons, 1 engine, 2 armor,
 * 3 bumper, 4 spikes.
 */
using System.Collections.Generic;
using UnityEngine;

public class GarageUpgradeScript : MonoBehaviour
{
	public List<UpgradesType> upgradesList;
	[System.Serializable]
	public struct UpgradesType
	{
		public List<GameObject> upgLevel;
	}
	GameObject go;
	bool setUpgradesList;
	Shader md;
	Shader g;

	public void OnEnable ()
	{
		// The preview swaps materials between these two shaders, which are looked up by name.
		md = Shader.Find ("Mobile/Diffuse");
		g = Shader.Find ("MK/MKGlow/Mobile/Diffuse");
	}

	public void SetUpgredeLevel (int t, int l)
	{
		DisablePreviewUpgrade ();
		// The lists are filled from the child CarUpgrades only on the first SetUpgredeLevel. A
		// preview called before that sees only the inspector lists.
		if (!setUpgradesList) {
			SetUpgradesList ();
		}
		foreach (var a in upgradesList[t].upgLevel) {
			if (a)
				a.SetActive (false);
		}
		// A negative level hides every level of that type.
		if (l >= 0) {
			if (upgradesList [t].upgLevel [l])
				upgradesList [t].upgLevel [l].SetActive (true);
		}
	}

	public void SetUpgredeLevelPreview (int t, int l)
	{
		DisablePreviewUpgrade ();
		foreach (var a in upgradesList[t].upgLevel) {
			if (a)
				a.SetActive (false);
		}
		// go remembers the previewed object, so that DisablePreviewUpgrade can restore its shader
		// and hide it.
		go = upgradesList [t].upgLevel [l];
		PreviewUpgrade (go, true);
	}

	void PreviewUpgrade (GameObject cgo, bool p)
	{
		var rs = cgo.GetComponentsInChildren<Renderer> ();
		foreach (var ar in rs) {
			foreach (var m in ar.materials) {
				if (p) {
					m.shader = g;
				} else {
					m.shader = md;
				}
			}
		}
		cgo.SetActive (p);
	}

	public void DisablePreviewUpgrade ()
	{
		if (go) {
			PreviewUpgrade (go, false);
			go = null;
		}
	}

	public void SetUpgradesList ()
	{
		setUpgradesList = true;
		var cu = gameObject.GetComponentInChildren<CarUpgrades> ();
		foreach (var a in cu.weaponList) {
			upgradesList [0].upgLevel.Add (a);
		}
		foreach (var a in cu.engineList) {
			upgradesList [1].upgLevel.Add (a);
		}
		foreach (var a in cu.armorList) {
			upgradesList [2].upgLevel.Add (a);
		}
		foreach (var a in cu.bumperList) {
			upgradesList [3].upgLevel.Add (a);
		}
		foreach (var a in cu.spikesList) {
			upgradesList [4].upgLevel.Add (a);
		}
	}
}
