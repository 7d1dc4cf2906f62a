/*
 * Runs the comic scene: Start picks the comic for MyLevelLoader.comixLevel, starts its music,
 * shows its page panel and page 0, and the buttons then step through pages and finally load the
 * next scene. Page index c indexes both the texture list and the panel's children, so the panel
 * needs at least as many children as there are pages.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComixSceneScript : MonoBehaviour {
	
	public UIButton btnL, btnR, btnStart, btnSkip;
	public UITexture comixSprite;

	public List<Comix> comixList;
	List<Texture> comixPages;
	GameObject cComixPanel;
	List<GameObject> pTextList;

    [System.Serializable]
    public struct Comix {
        public GameObject comixPagesPanel;
		public AudioClip comixMusicClip;
        public List<Texture> comixPagesList;
        public string levelLoad;
    }

    public void OnEnable() {
        btnL.onClick.Add(new EventDelegate(BtnL));
        btnR.onClick.Add(new EventDelegate(BtnR));
        btnStart.onClick.Add(new EventDelegate(BtnLoadLevel));
        btnSkip.onClick.Add(new EventDelegate(BtnLoadLevel));
    }

    int comixLevel;
	void Start () {
        comixLevel = MyLevelLoader.comixLevel;
		SetMusic ();
		comixPages = comixList [comixLevel].comixPagesList;
		cComixPanel = comixList [comixLevel].comixPagesPanel;
		cComixPanel.SetActive (true);
		pTextList = new List<GameObject> ();
		for (int i = 0; i < cComixPanel.transform.childCount; i++) {
			pTextList.Add (cComixPanel.transform.GetChild(i).gameObject);
		}
		BtnLR (0);
	}
	int c;

	public void BtnLR(int a) {
		// The last-page test runs first, so in a one-page comic page 0 shows the start button and
		// leaves the left button as it was.
		c += a;
		if (c == comixPages.Count - 1) {
			btnR.gameObject.SetActive (false);
			btnStart.gameObject.SetActive (true);
			btnSkip.gameObject.SetActive (false);
		}
        else if (c == 0) {
			btnL.gameObject.SetActive (false);
		} else {
			btnL.gameObject.SetActive (true);
			btnR.gameObject.SetActive (true);
			btnStart.gameObject.SetActive (false);
			btnSkip.gameObject.SetActive (true);
		}
		ShowPage (c);
	}

	public void ShowPage(int a) {
		comixSprite.mainTexture = comixPages[a];
		TweenAlpha.Begin (comixSprite.gameObject, 0.25f, 1).from = 0.75f;
		foreach (GameObject go in pTextList) {
			go.SetActive (false);
		}
		pTextList[a].SetActive (true);
	}

	void SetMusic() {
		AudioSource au = GetComponent<AudioSource> ();
		au.clip = comixList [comixLevel].comixMusicClip;
		// Music volume is a tenth of the saved music setting.
		au.volume = 0.1f * MyGameSaver.CMusic;
		au.Play ();
	}
	public void BtnL() {
		BtnLR (-1);
	}
	public void BtnR() {
		BtnLR (1);
	}
	public void BtnLoadLevel() {
		cComixPanel.SetActive (false);
		// A set garage flag wins over the comic's own target scene and is cleared so it applies
		// only once.
		if (MyLevelLoader.comixLevelGarage) {
			MyLevelLoader.comixLevelGarage = false;
			MyLevelLoader.LoadLevel ("GarageScene");
		} else {
			MyLevelLoader.LoadLevel (comixList [comixLevel].levelLoad);
		}
	}
}
