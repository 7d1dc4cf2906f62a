/*
 * Destructible barrel. Damage lowers its health, and the first time health reaches zero the barrel
 * disables its colliders and swaps its model for the particle object. It then damages everything
 * inside damageRadius and is destroyed three seconds later.
 */
using UnityEngine;

public class BochkaScript : MonoBehaviour {
	
	public GameObject booParticle;
	public GameObject booModel;
	bool isBoo=false;
	public int health=10;
	[Range(1f,25f)]
	public float damageRadius=10;
	[Range(10,150)]
	public int minAiDamage=25;
	[Range(10,150)]
	public int maxAiDamage=125;
	[Range(1,100)]
	public int minPlayerDamage = 10;
	[Range(1,100)]
	public int maxPlayerDamage = 50;
	
	public void GetDamage(int d)
	{
		health-=d;
		if(health<=0)
		{
			if(!isBoo){
				MakeBoo();
			}
		}
	}	
	
	void MakeBoo()
	{
		isBoo = true;
		if(gameObject.GetComponent<BoxCollider>())
			gameObject.GetComponent<BoxCollider>().enabled=false;
		if(gameObject.GetComponent<CapsuleCollider>())
			gameObject.GetComponent<CapsuleCollider>().enabled=false;
		booModel.SetActive(false);
		booParticle.SetActive(true);
		
      	Collider[] hitColliders = Physics.OverlapSphere(transform.position, damageRadius);
      	foreach(var hitCollider in hitColliders) 
      	{
			if(hitCollider.tag=="Player")
			{
				float currentDistance = Vector3.Distance(transform.position, hitCollider.transform.position);
				// Damage falls linearly from the maximum at the centre to the minimum at the
				// radius. With 10–50 and a radius of 10, k is 4, so a player 5 units away takes
				// 30.
				float k = (maxPlayerDamage-minPlayerDamage)/damageRadius;
				float d = maxPlayerDamage - k*currentDistance;
				FindObjectOfType<PlayerHealth>().ApplyDamage((int)d);
			}
			
			if(hitCollider.tag=="Enemy" || hitCollider.tag=="Bochka")
			{
				float currentDistance = Vector3.Distance(transform.position, hitCollider.transform.position);
				float k = (maxAiDamage-minAiDamage)/damageRadius;
				int d = (int)(maxAiDamage - k*currentDistance);
				// Other barrels receive GetDamage too, so blasts can chain.
				hitCollider.SendMessage("GetDamage",d);
			}
      	}
		
		Destroy(gameObject,3);
	}
}
