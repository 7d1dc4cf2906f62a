/*
 * Health pickup. The first Player contact adds addHealth, frees its first child to show for three
 * seconds, and destroys the box.
 */
using UnityEngine;

public class BoxHealthScript : MonoBehaviour {
	[Range(0,100)]
	public int addHealth=20;
	bool available=true;
	
	public void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag=="Player" && available)
		{
			TakeHealth();
		}
	}
	
	void TakeHealth()
	{
		available=false;
		FindObjectOfType<PlayerHealth>().AddHealth(addHealth);
		GameObject g = transform.GetChild(0).gameObject;
		g.transform.parent=null;
		g.SetActive(true);
		Destroy(g,3);
		Destroy(gameObject);
	}
	
}
