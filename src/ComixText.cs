/*
 * Fills a comic label with localized text chosen by cId and lays it out: the Left, Right and None
 * styles wrap the label in a bubble sprite loaded from Resources, while EffectY and EffectB
 * restyle it as large uppercase effect text. The screen aspect ratio is cached in a static field
 * shared by all instances, and the effect font is loaded once and shared too.
 */
using UnityEngine;

public class ComixText : MonoBehaviour {

	string text;
	public int cId;
	public enum RSide{Left, Right, None, EffectY, EffectB}
	public RSide rSide;
	/// <summary>
	/// Cached width/height ratio; zero means not yet computed.
	/// </summary>
	static float r = 0;
	UIFont comixFont;
	public static UIFont comixEffectFont;
	public void Start () {
		if (!comixEffectFont) {
			comixEffectFont = Resources.Load<GameObject> ("ComixEffectFont").GetComponent<UIFont> ();
		}
		if (rSide != RSide.EffectY && rSide != RSide.EffectB) {
			TextComix ();
		} else {
			TextEffect ();
		}
	}

	public int lineCount = 1;

	public bool f, r180;

	public int overflowWidthNone = 500;

	void TextComix() {
		if (Mathf.Abs(r) < 0.01f) {
			r = (float)Screen.width / Screen.height;
		}
		text = ComixLocalization.GetCL (cId);
		UILabel t = GetComponentInChildren<UILabel>();
		t.depth = 18;
		t.text = text;
		GameObject go;
		if (rSide == RSide.None) {
			go = Instantiate (Resources.Load<GameObject> ("CSprite2"));
			t.maxLineCount = lineCount;
			if (lineCount > 1) {
				// Multi-line unbubbled labels widen with text length: 20 characters give 150 + 50
				// = 200.
				overflowWidthNone = (int)((text.Length) * 7.5f);
				overflowWidthNone += 50;
			}
			t.overflowWidth = overflowWidthNone;
		} else {
			go = Instantiate (Resources.Load<GameObject> ("CSprite1"));
			// Bubbled labels grow 1.5 per character on a base of 150, so 20 characters give 180.
			t.overflowWidth = 150 + (int)((text.Length) * 1.5f);
			if (r180) {
				t.overflowWidth += 25;
			}
			if (f) {
				go.GetComponent<UISprite> ().depth = 18;
				t.depth = 18;
			}
		}
		go.transform.parent = t.gameObject.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		if (rSide != RSide.None) {
			go.GetComponent<UISprite> ().SetAnchor (t.gameObject, 0, 0, 0, 0);
			int a = 1;
			if (rSide == RSide.Right) {
				go.GetComponent<UISprite> ().flip = r180 ? UIBasicSprite.Flip.Both : UIBasicSprite.Flip.Horizontally;
				// Right-side bubbles are mirrored, so the label offset runs to the left.
				a = -1;
			} else {
				if (r180) {
					go.GetComponent<UISprite> ().flip = UIBasicSprite.Flip.Vertically;
				}
			}
			// The label sits above and to one side of the bubble by fixed fractions of the
			// bubble's size.
			t.gameObject.transform.localPosition = new Vector3 (go.GetComponent<UISprite> ().localSize.x * 0.65f * a, go.GetComponent<UISprite> ().localSize.y * 1.25f, 98);
		} else {
			go.GetComponent<UI2DSprite> ().SetAnchor (t.gameObject, -10, -12, 10, 8);
			t.gameObject.transform.localPosition = Vector3.zero;
		}
	}
	void TextEffect() {
		if (r == 0) {
			r = (float)Screen.width / Screen.height;
		}
		// Effect text position scales with the aspect ratio relative to 4:3, so at 16:9 it moves
		// outward by about 1.34.
		gameObject.transform.localPosition *= (r/1.33f);
		text = ComixLocalization.GetCL (cId);
		UILabel t = GetComponentInChildren<UILabel>();
		t.overflowWidth = 500;
		t.modifier = UILabel.Modifier.ToUppercase;
		t.text = text;
		t.transform.localPosition = Vector3.zero;
		t.fontSize = 44;
		t.bitmapFont = comixEffectFont;
		if (rSide == RSide.EffectY) {
			t.color = new Color32 (254, 229, 121, 255);
			t.effectColor = Color.black;
			t.effectStyle = UILabel.Effect.Outline;
			t.effectDistance = new Vector2 (3, 3);
		} else {
			t.color = Color.black;
		}
	}
}
