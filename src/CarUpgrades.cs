/*
 * Applies the selected car's saved upgrades. MyStart reads levels from slots 0–4 (below zero means
 * none) and shows the matching part objects. It scales health, collision damage and engine power
 * by MyGameBalance multipliers, then calls PlayerHealth.MyStart. UpgradeAmunition runs at most
 * once and adds weapon bonuses in tiers.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarUpgrades : MonoBehaviour {

	public List<GameObject> weaponList;	
	public List<GameObject> engineList;	
	public List<GameObject> armorList;	
	public List<GameObject> bumperList;	
	public List<GameObject> spikesList;	
	bool upgradeAmunition=false;
	
	public void MyStart()
	{
		MyGameBalance mgb = FindObjectOfType<MyGameBalance>();
		PlayerHealth ph = FindObjectOfType<PlayerHealth>();
		CollisionDamadeScript cds = FindObjectOfType<CollisionDamadeScript>();
		CarController cc = FindObjectOfType<CarController>();
		
		int carId = MyGameSaver.PlayerCCar;
		CarInfo ci = MyGameSaver.GetSelectedCar(carId);
		int weapon = ci.cu[0];
		int engine = ci.cu[1];
		int armor = ci.cu[2];
		int bumper = ci.cu[3];
		int spikes = ci.cu[4];
		
		MyGameBalance.CarBalance cb = mgb.GetCarBalance(carId);
		ph.health = cb.startHealth;
		cds.collisionDamage = cb.startCollisionDamage;
		
		if(weapon>=0)
		{
			weaponList[weapon].SetActive(true);
		}
		else
		{
			// With no weapon level, the entry at index 3 is shown as the default.
			weaponList[3].SetActive(true);
		}
		
		if(engine>=0)
		{
			engineList[engine].SetActive(true);
		}
		
		if(armor>=0)
		{
			armorList[armor].SetActive(true);
		}
		
		if(bumper>=0)
		{
			bumperList[bumper].SetActive(true);
		}
		
		if(spikes>=0)
		{
			spikesList[spikes].SetActive(true);
		}
		
		// Multiplier arrays are indexed level+1, so index 0 holds the value for no upgrade.
		ph.health = (int)(ph.health*mgb.armorUpgrade.armor[armor+1]);
		ph.health = (int)(ph.health*mgb.bumperUpgrade.armor[bumper+1]);
		cds.collisionDamage = cds.collisionDamage*mgb.spikesUpgrade.collisionDamage[spikes+1];
		
		float[] pa;
		pa = cc.engine.powerArray;
		
		float p =cb.startCarSpeed*mgb.engineUpgrade.speed[engine+1];
		// Index 0 is left untouched; index 1 gets p and indexes 2–6 get 2p. For example,
		// startCarSpeed 10 with multiplier 1.2 gives 12, then 24.
		for(int i=1;i<7;i++)
		{
			if(i==1)
			{
				pa[i]=p;	
			}
			else
			{
				pa[i]=p*2f;
			}
		}
		
		
		ph.MyStart();
	}
	
	public void UpgradeAmunition()
	{
		MyGameBalance mgb = FindObjectOfType<MyGameBalance>();
		if(upgradeAmunition)
		{
			return;
		}
		int carId = MyGameSaver.PlayerCCar;
		int weapon = MyGameSaver.GetSelectedCar(carId).cu[0];
		int wPUp = MyGameSaver.LoadWeaponUpgrade(carId,weapon);
		
		WeaponController wc = FindObjectOfType<WeaponController>();
		
		
		if(wPUp >= 0)
		{
			// Tiers add up. Level 0 raises bullets by wL1PlusAmmo percent, so 100 at 50 becomes
			// 150.
			wc.bullets+=(int)(wc.bullets*(mgb.wL1PlusAmmo/100f));
		}
		if(wPUp >= 1)
		{
			wc.damage+=(int)(wc.damage*(mgb.wL2PlusDamage/100f));
		}
		if(wPUp >= 2)
		{
			// Level 2 and above: the weapon is parked on the grandparent while its mount is reset,
			// then put back, so the mount is zeroed without moving the weapon. The mount is then
			// copied, rotated 180 degrees and flipped.
			GameObject b = wc.gameObject.transform.parent.gameObject;
			wc.gameObject.transform.parent = b.transform.parent;
			b.transform.localPosition = Vector3.zero;
			b.transform.localRotation = Quaternion.identity;
			b.transform.localScale = Vector3.one;
			wc.gameObject.transform.parent = b.transform;
			
			GameObject g = GameObject.Instantiate(b, b.transform.position, b.transform.rotation);
			g.transform.parent = b.transform.parent;
			g.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,180f));
			g.transform.localScale = new Vector3(1,-1,1);
		}
		
		upgradeAmunition = true;
	}
}
