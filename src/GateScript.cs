using UnityEngine;

public class GateScript : MonoBehaviour
{
	private bool moving, opening;
	public float x = 10f, speed = 10f;
	private float slid;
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
		// slid tracks how far the gate has moved, between 0 and |x|. Once a movement has started,
		// the gate keeps moving toward open or closed each frame.
		if (moving) {
			float open = Mathf.Abs (x);
			if (opening) {
				if (slid < open) {
					slid += Time.deltaTime * speed;
					gTransform.Translate (speed * Time.deltaTime, 0, 0);
				}
			} else {
				if (slid > 0f) {
					slid += Time.deltaTime * -speed;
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
		moving = true;
		opening = true;
		if (asource.isPlaying) {
			asource.Pause ();
		}
		asource.pitch = 1;
		asource.Play ();
	}
	
	public void CloseGate ()
	{
		opening = false;
		if (asource.isPlaying) {
			asource.Pause ();
		}
		// A negative pitch plays the clip backwards for closing.
		asource.pitch = -1;
		asource.Play ();
	}
}
