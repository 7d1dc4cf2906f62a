/*
 * Checks once a second until the player is within spawnDistance, then replaces itself with a
 * random prefab from zList at its own position and rotation. A listener given earlier to
 * SetStartOnDie is attached to the new enemy's onDie.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class ZType : MonoBehaviour
{

    public List<GameObject> zList;

    private bool activated;
    private UnityAction startOnDie;
    private Transform myTransform;
    private Transform playerTransform;
    private bool hasStartOnDie;
    private float spawnDistance = 50;

    private void Start()
    {
        if (activated) return;
		spawnDistance = MyGameManager.instance.spawnDistance;
        myTransform = transform;
        playerTransform = PlayerHealth.instance.transform;
        CheckSpawn();
    }


    public GameObject ActivateZ()
    {
        // Setting activated stops Start from polling if ActivateZ already ran. zList must be
        // non-empty.
        activated = true;
        GameObject g = Instantiate(zList[Random.Range(0, zList.Count)], transform.position, transform.rotation);
		gameObject.transform.parent = null;
        Destroy(gameObject);
        if (hasStartOnDie) g.GetComponent<AICControllerBase>().onDie.AddListener(startOnDie);
        return g;
    }


	public void CheckSpawn()
	{
		if(Vector3.Distance(myTransform.position, playerTransform.position) < spawnDistance)
		{
			ActivateZ();
		}
		else Invoke("CheckSpawn", 1);
	}

    public void SetStartOnDie(UnityAction onDie)
    {
        hasStartOnDie = true;
        startOnDie = onDie;
    }
}
