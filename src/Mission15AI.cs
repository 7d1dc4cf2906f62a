/*
 * Switches an AIController between attacking its gate and chasing the player, starting a chase
 * after a hit or a close approach and returning to the gate once the player is d or more units
 * away.
 */
using UnityEngine;

public class Mission15AI : MonoBehaviour {
Transform gateTransform;
Transform playerTransform;
Transform myTransform;
AIController ai;
float d = 20;
int setTarget = -1;
bool noSetTarget;

	public void MyStart(Transform target){
		ai = GetComponent<AIController>();
		gateTransform = target;
		playerTransform = PlayerHealth.instance.gameObject.transform;
		myTransform = transform;
		ai.onHit.AddListener(SetHit);
		myTransform.parent = null;
		SetTarget(0);
		gameObject.SetActive(true);
		Invoke("NearTarget", 3);
		
		NoSetTarget();
	}

	void NoSetTarget(){
		int ran = Random.Range(0,100);
		// The roll is 0 to 99, so values below 50 give a 50 in 100 chance that NearTarget never
		// switches target.
		if(ran < 50){
			noSetTarget = true;
			Debug.Log("noSetTarget");
		}
	}

	bool hit;
	public void SetHit(){
		if(!hit){
			hit = true;
			CheckTarget();
		}
	}

	/// <summary>
	/// Rechecks every second while the player stays within d; on leaving, hit resets so the next
	/// hit restarts the chase.
	/// </summary>
	public void CheckTarget(){
		if(Vector3.Distance(myTransform.position, playerTransform.position) < d){
			SetTarget(1);
			Invoke("CheckTarget", 1);
		}else{
			SetTarget(0);
			hit = false;
		}
	}

	public void SetTarget(int i){
		if(i != setTarget){
			if(i == 0){
			ai.SetTarget(gateTransform.gameObject);
			}else{
			ai.SetTarget(playerTransform.gameObject);
			}
			setTarget = i;
		}
	}

	public void NearTarget(){
		if(noSetTarget) return;
		if(Vector3.Distance(myTransform.position, playerTransform.position) < 5) CheckTarget();
		else Invoke("NearTarget", 1);
	}
}
