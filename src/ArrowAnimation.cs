/*
 * Runs an endless ping-pong tween that bobs this object up and back over one second with sine
 * easing. MyStartR also pulses its colour toward red, and that loop starts after a one-second
 * delay.
 */
using UnityEngine;

public class ArrowAnimation : MonoBehaviour
{
	GameObject go;

	public void MyStart ()
	{
		const float y = 1f;
		go = gameObject;
		float toY = y + go.transform.position.y;
		LeanTween.moveY (go, toY, 1f).setEase (LeanTweenType.easeInOutSine).setLoopPingPong ();
	}

	public void MyStart (float y)
	{
		go = gameObject;
		// This overload uses local height. At local y 2 with y 0.55, the object bobs between 2 and
		// 2.55.
		float toY = y + go.transform.localPosition.y;
		LeanTween.moveLocalY (go, toY, 1f).setEase (LeanTweenType.easeInOutSine).setLoopPingPong ();
	}

	public void MyStartR (float y)
	{
		go = gameObject;
		float toY = y + go.transform.localPosition.y;
		LeanTween.moveLocalY (go, toY, 1f).setEase (LeanTweenType.easeInOutSine).setLoopPingPong ();
		LeanTween.color (go, Color.red, 1f).setEase (LeanTweenType.easeInOutSine).setLoopPingPong ().delay = 1f;
	}
}
