/*
 * Sizes a health bar as current health over a start value. Child 0 is the visible sprite and stays
 * hidden until a SetStart method runs. The AI, green and target variants also copy the car
 * camera's rotation every frame.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
	private bool hbRotation;
	private Transform ca;
	private Transform mt;
	private float sh = 100f;

	public void OnEnable ()
	{
		ca = FindObjectOfType<RCCCarCamera> ().gameObject.transform;
		mt = transform;
		mt.GetChild (0).gameObject.SetActive (false);
	}

	void Update ()
	{
		if (hbRotation) {
			mt.rotation = ca.rotation;
		}
	}

	public void SetStartHealth (int a)
	{
		// This variant detaches the bar at a fixed -90 degree yaw and does not follow the camera.
		transform.localRotation = Quaternion.Euler (0f, -90f, 0f);
		transform.parent = null;
		transform.localScale = Vector3.one;
		sh = a;
		mt.GetChild (0).gameObject.SetActive (true);
	}

	public void SetStartAIHealth (int a)
	{
		transform.localScale = Vector3.one;
		sh = a;
		mt.GetChild (0).gameObject.SetActive (true);
		hbRotation = true;
	}

	public void SetStartGreenHealth (int a)
	{
		transform.localScale = Vector3.one;
		sh = a;
		mt.GetChild (0).gameObject.transform.localRotation = Quaternion.identity;
		mt.GetChild (0).gameObject.SetActive (true);
		hbRotation = true;
	}

	public void SetStartTargetHealth (int a)
	{
		transform.localScale = Vector3.one;
		sh = a;
		mt.GetChild (0).gameObject.transform.localRotation = Quaternion.identity;
		mt.GetChild (0).gameObject.SetActive (true);
		hbRotation = true;
	}

	public void SetHealth (int c)
	{
		// Scales x and z by the fraction, so a start of 200 and a current of 50 gives 0.25. Before
		// any SetStart call, the start value is 100.
		float s = c / sh;
		mt.localScale = new Vector3 (s, 1, s);
	}

	public void SetHBColorG ()
	{
		mt.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("greenHB");
	}

	public void DestroyHealth ()
	{
		// This only deactivates the bar; it does not destroy it.
		gameObject.SetActive (false);
	}
}
