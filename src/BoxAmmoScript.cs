/*
 * Ammo pickup. The first Player contact adds addBullets, frees its first child to show for three
 * seconds, and destroys the box.
 */
using UnityEngine;

public class BoxAmmoScript : MonoBehaviour {
	[Range(0,100)]
	public int addBullets=20;
	bool available=true;
	
	public void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag=="Player" && available)
		{
			TakeAmmo();
		}
	}
	
	void TakeAmmo()
	{
		available=false;
		FindObjectOfType<WeaponController>().AddAmmo(addBullets);
		GameObject g = transform.GetChild(0).gameObject;
		g.transform.parent=null;
		g.SetActive(true);
		Destroy(g,3);
		Destroy(gameObject);
	}
}
