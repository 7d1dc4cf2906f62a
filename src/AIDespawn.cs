/*
 * Stands in for a despawned enemy. It is created as the enemy's child, takes the enemy's position
 * and parent, deactivates the enemy and parents it underneath. It then checks once a second until
 * the player is within spawnDistance. At that point it returns the enemy to the old parent,
 * reactivates it and deactivates itself.
 */
using UnityEngine;
using QuickPool;

public class AIDespawn : MonoBehaviour {

	private float spawnDistance = 50;
	private GameObject aiControllerGameObject;
	private Transform myTransform;
	private Transform playerTransform;

	private void Start()
	{
		Debug.Log("Despawn ", gameObject);
		spawnDistance = MyGameManager.instance.spawnDistance;
		aiControllerGameObject = GetComponentInParent<AIController>().gameObject;
		myTransform = transform;
		playerTransform = PlayerHealth.instance.transform;
		DespawnAI();
	}

	public void DespawnAI()
	{
		myTransform.localPosition = Vector3.zero;
		myTransform.parent = aiControllerGameObject.transform.parent;
		aiControllerGameObject.SetActive(false);
		aiControllerGameObject.transform.parent = myTransform;
		CheckDistance();
	}

	public void CheckDistance()
	{
		float d = Vector3.Distance(myTransform.position, playerTransform.position);
		if(d < spawnDistance)
		{
			aiControllerGameObject.transform.parent = myTransform.parent;
			aiControllerGameObject.SetActive(true);
			gameObject.SetActive(false);
		}
		else Invoke("CheckDistance", 1);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawCube(transform.position, Vector3.one + Vector3.up);
	}
}
