/*
 * Runs the level-select screen. The index c, shared by BtnLR and BtnStart, selects one title and
 * one dot. Start reads the mission counter once and unlocks the second entry when it exceeds 10.
 * Start loads either the level or, on the first mission of an entry, its intro comic.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectLevelSceneScript : MonoBehaviour
{
    public UIButton btnBack;
    public UIButton btnL;
    public UIButton btnLock;
    public UIButton btnR;
    public UIButton btnStart;

    private int c;
    public AudioClip clickSound;
    public List<GameObject> levelDots;

    public List<GameObject> levelTitles;

    public AudioClip swipeSound;

    private void Start()
    {
        // These delegates bind by method name, so renaming BtnBack or BtnStart breaks the buttons.
        btnBack.onClick.Add(new EventDelegate(this, "BtnBack"));
        btnStart.onClick.Add(new EventDelegate(this, "BtnStart"));

        btnL.onClick.Add(new EventDelegate(delegate { BtnLR(-1); }));

        btnR.onClick.Add(new EventDelegate(delegate { BtnLR(+1); }));

        EventDelegate clickDelegate = new EventDelegate(ClickSound);
        EventDelegate swipeDelegate = new EventDelegate(SwipeSound);

        btnBack.onClick.Add(clickDelegate);
        btnStart.onClick.Add(clickDelegate);
        btnL.onClick.Add(swipeDelegate);
        btnR.onClick.Add(swipeDelegate);

        cMission = MyGameSaver.CMission;

        // Shows the progress of the first entry. For example, CMission 4 shows "3 / 10", clamped
        // between 0 and 10.
        levelTitles[0].transform.Find("LabelP").gameObject.GetComponent<UILabel>().text =
            Mathf.Clamp(cMission - 1, 0, 10) + " / 10";

        // Past mission 10 the selection opens on the second entry. For example, CMission 15 labels
        // it "4 / 10".
        if (cMission > 10)
        {
            c = 1;

            btnLock.gameObject.SetActive(false);

            levelTitles[1].GetComponent<UI2DSprite>().color = new Color32(255, 255, 255, 255);

            levelTitles[1].transform.Find("LabelP").gameObject.GetComponent<UILabel>().text = (cMission - 11) + " / 10";
        }

        // Calling with 0 draws the current selection without moving it.
        BtnLR(0);
    }

    private int cMission;

    public void BtnLR(int a)
    {
        foreach (GameObject ts in levelTitles)
            ts.SetActive(false);

        foreach (GameObject ds in levelDots)
            ds.SetActive(false);

        c += a;

        // Wraps both ways. With two titles, c = 0 and a = -1 give -1, which becomes 1.
        if (c < 0)
            c = levelTitles.Count - 1;

        if (c >= levelTitles.Count)
            c = 0;

        ActivateEffect(levelTitles[c]); 
        ActivateEffect(levelDots[c]);

        // Once unlocked, the lock and start buttons are left as they are here. The lock was
        // already hidden in Start.
        if (cMission > 10)
            return;

        // While locked, any entry after the first shows the lock instead of the start button.
        if (c > 0)
        {
            ActivateEffect(btnLock.gameObject);
            btnStart.gameObject.SetActive(false);
        }
        else
        {
            btnLock.gameObject.SetActive(false);
            ActivateEffect(btnStart.gameObject);
        }
    }

    public void BtnBack()
    {
        MyLevelLoader.LoadLevel("GarageScene");
    }

    public void BtnStart()
    {
        MyGameSaver.CLevel = c;

        // The first entry opens comic 0 on mission 1 and Level_1 otherwise. The second entry opens
        // comic 2 on mission 11 and Level_3 otherwise.
        if (c == 0)
        {
            if (cMission == 1)
            {
                MyLevelLoader.comixLevelGarage = false;
                MyLevelLoader.LoadComixLevel(0);
            }
            else
                MyLevelLoader.LoadLevel("Level_1");
        }
        else
        {
            if (cMission == 11)
            {
                MyLevelLoader.comixLevelGarage = false;
                MyLevelLoader.LoadComixLevel(2);
            }
            else
                MyLevelLoader.LoadLevel("Level_3");
        }
    }

    public void ActivateEffect(GameObject go)
    {
        // The object starts at 0.75 alpha and tweens to full over 0.25 seconds. Buttons also get a
        // white default color.
        go.GetComponent<UI2DSprite>().alpha = 0.75f;
        go.SetActive(true);

        TweenAlpha.Begin(go, 0.25f, 1f);

        if (go.GetComponent<UIButton>())
            go.GetComponent<UIButton>().defaultColor = new Color32(255, 255, 255, 255);
    }

    public void ClickSound()
    {
        GetComponent<AudioSource>().PlayOneShot(clickSound, 1);
    }

    public void SwipeSound()
    {
        GetComponent<AudioSource>().PlayOneShot(swipeSound, 1);
    }
}
