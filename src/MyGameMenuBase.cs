/*
 * Base for the level menu: it holds the inspector references and the static helpers that show,
 * hide and pause. Panels are looked up by name in panelsList through the static myGameMenu, which
 * Awake fills, so these helpers fail if they are called before then. ShowPanel fades or slides a
 * panel in over 0.25 s; HidePanel runs the reverse tween and deactivates the panel 0.25 s of real
 * time later. PauseGame slows time and mutes every playing source, remembering them in aus so
 * unpausing unmutes only those.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class MyGameMenuBase : MonoBehaviour
{

    public static MyGameMenu myGameMenu;

    public List<GameObject> panelsList;
    public GameObject go;
    public List<UIButton> uiButton;

    public List<GameObject> btnControllerList;
    public List<GameObject> joyControllerList;
    public List<GameObject> accControllerList;

    public UILabel labelK;
    public UILabel labelV;
    public UILabel labelT;
    public static Vector3 pauseBgV3;

    public List<Sprite> missionStartBGList;
    public List<Sprite> missionStartCharacterList;
    public UILabel missionStartTitle;
    public UILabel missionStartText;

    public UI2DSprite missionStartBG;
    public UI2DSprite missionStartCharacter;

    public UILabel missionAStartTitle;
    public UILabel missionAStartText;

    public void Awake()
    {
        myGameMenu = FindObjectOfType<MyGameMenu>();
    }

    /// <summary>
    /// Filled by PauseGame(true) and read by PauseGame(false); as a static it is shared across
    /// scenes.
    /// </summary>
    public static List<AudioSource> aus = new List<AudioSource>();

    public static void ShowPanel(string s)
    {
        // Only the first panel with a matching name is used; an unknown name does nothing.
        foreach (GameObject panel in myGameMenu.panelsList)
        {
            if (panel.name == s)
            {
                // The completion labels are filled before the panel fades in.
                if (s == "PanelMissionC")
                {
                    FindObjectOfType<MyGameMenu>().SetMissionCPanel();
                }

                if (s == "PanelPause")
                {
                    panel.GetComponent<UIPanel>().alpha = 1;
                    panel.SetActive(true);

                    panel.transform.GetChild(0).GetComponent<UI2DSprite>().Update();
                    panel.transform.GetChild(0).GetComponent<UI2DSprite>().updateAnchors = UIRect.AnchorUpdate.OnEnable;
                    panel.transform.GetChild(0).GetComponent<UI2DSprite>().Update();

                    // The pause panel starts 700 local units to the left and slides to the origin;
                    // pauseBgV3 keeps that start in world space so HidePanel can slide it back
                    // there.
                    panel.transform.localPosition = new Vector3(-700, 0, 0);
                    pauseBgV3 = panel.transform.position;

                    TweenPosition.Begin(panel, 0.25f, Vector3.zero, true);
                }
                else
                {
                    panel.GetComponent<UIPanel>().alpha = 0;
                    panel.SetActive(true);
                    TweenAlpha.Begin(panel, 0.25f, 1);
                }
                break;
            }
        }
    }

    public static void HidePanel(string s)
    {
        foreach (GameObject panel in myGameMenu.panelsList)
        {
            if (panel.name == s)
            {
                if (s == "PanelPause")
                {
                    TweenPosition.Begin(panel, 0.25f, pauseBgV3, true);
                    // Deactivation waits for the 0.25 s tween to end, in real time as the tweens
                    // run, so it does not wait longer while paused.
                    myGameMenu.StartCoroutine(myGameMenu.HideDelay(panel));
                }
                else
                {
                    // Other panels fade out and are then switched off by HideDelay.
                    TweenAlpha.Begin(panel, 0.25f, 0);
                    myGameMenu.StartCoroutine(myGameMenu.HideDelay(panel));
                }
                break;
            }
        }
    }

    public static void PauseGame(bool a)
    {
        if (a)
        {
            // Time runs at 0.001 rather than stopping; waits in real time, as in HideDelay and
            // StopPlayer, still go on at normal speed.
            Time.timeScale = 0.001f;
            // With controls setting 1 the joystick, the first child of the touch canvas, is hidden
            // here and shown again on unpause.
            if (MyGameSaver.CControls == 1)
            {
                GameObject joystick = GameObject.Find("EasyTouchControlsCanvas").transform.GetChild(0).gameObject;
                joystick.SetActive(false);
            }

            // A muted source still reports isPlaying, so a second pause call collects the same
            // sources again instead of losing them.
            aus.Clear();
            Debug.Log(aus.Count);
            foreach (AudioSource source in FindObjectsOfType<AudioSource>())
            {
                if (source.isPlaying)
                {
                    aus.Add(source);
                    source.mute = true;
                }
            }
        }
        else
        {
            if (MyGameSaver.CControls == 1)
            {
                GameObject joystick = GameObject.Find("EasyTouchControlsCanvas").transform.GetChild(0).gameObject;
                joystick.SetActive(true);
            }

            foreach (AudioSource source in aus)
            {
                // Sources destroyed while paused compare as false and are skipped.
                if (source)
                {
                    source.mute = false;
                }

            }

            Time.timeScale = 1;
        }
    }

    public void SetMissionCPanel()
    {
        labelK.text = LevelScores.getK.ToString();
        labelV.text = LevelScores.getV.ToString();
        labelT.text = LevelScores.getT.ToString();
    }

    public IEnumerator HideDelay(GameObject go)
    {
        // A realtime wait, so it lasts 0.25 s even at the paused time scale.
        yield return new WaitForSecondsRealtime(0.25f);
        go.SetActive(false);
    }
}
