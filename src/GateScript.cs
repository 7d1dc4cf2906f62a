using UnityEngine;

public class GateScript : MonoBehaviour
{
	private bool a, c;
	public float x = 10f, speed = 10f;
	private float aaa;
	private Transform gTransform;
	private AudioSource asource;
	
	public void OnEnable ()
	{
		asource = GetComponent<AudioSource> ();
		// The gate remembers its parent as the part that slides, then detaches itself so the
		// trigger stays put while the parent moves.
		gTransform = gameObject.transform.parent;
		transform.parent = null;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// aaa tracks how far the gate has slid, between 0 and |x|. Once a movement has started,
		// the gate keeps moving toward open or closed each frame.
		if (a) {
			float aa = Mathf.Abs (x);
			if (c) {
				if (aaa < aa) {
					aaa += Time.deltaTime * speed;
					gTransform.Translate (speed * Time.deltaTime, 0, 0);
				}
			} else {
				if (aaa > 0f) {
					aaa += Time.deltaTime * -speed;
					gTransform.Translate (-speed * Time.deltaTime, 0, 0);
				}
			}
		}
	}

	public void OnTriggerEnter (Collider other)
	{
		var g = other.gameObject;
		if (g.tag == "Player") {
			OpenGate ();
		}
	}

	public void OnTriggerExit (Collider other)
	{
		var g = other.gameObject;
		if (g.tag == "Player") {
			CloseGate ();
		}
	}
	
	public void OpenGate ()
	{
		a = true;
		c = true;
		if (asource.isPlaying) {
			asource.Pause ();
		}
		asource.pitch = 1;
		asource.Play ();
	}
	
	public void CloseGate ()
	{
		c = false;
		if (asource.isPlaying) {
			asource.Pause ();
		}
		// A negative pitch plays the clip backwards for closing.
		asource.pitch = -1;
		asource.Play ();
	}
}
