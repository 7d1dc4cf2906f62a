/*
 * Drives the in-level menus: pause, mission briefings, the complete, failed and wasted screens,
 * controller layouts and the HUD labels. Each button listed in uiButton calls the method whose
 * name equals the button's GameObject name, so these public Btn methods are bound by name. Panels
 * are shown and hidden through the base class helpers, which fade them and pair with PauseGame to
 * slow time and mute audio. The static setters update HUD text through the shared myGameMenu
 * reference.
 */
using UnityEngine;

public class MyGameMenu : MyGameMenuBase
{
    public UILabel textBullets;
    public UILabel textHealth;
    public UILabel textScores;
    public UILabel textMissionMoney;
    public UILabel textAMissionMoney;
    public UILabel textRMoney;
    public UILabel textRPMoney;
    public UIButton btnRpointBuy;
    public UILabel textPauseBalance;

    public GameObject btnRestartGameObject;
    public GameObject btnToBaseGameObject;

    /// <summary>
    /// Listeners are added from outside; BtnMStart fires them and BtnMCancel removes them all, so a
    /// cancelled briefing never fires its handlers later.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Events.UnityEvent onMStart;

    private void Start()
    {
        // The event starts empty in each level.
        onMStart = new UnityEngine.Events.UnityEvent();
        foreach (UIButton button in uiButton)
        {
            // The delegate is built from a target and a method name, so renaming a button's
            // GameObject breaks its handler.
            button.onClick.Add(new EventDelegate(this, button.gameObject.name));
        }
        // The to-base button also gets BtnWStartP and then an ad call, in addition to whatever the
        // name binding gave it.
        btnToBaseGameObject.GetComponent<UIButton>().onClick.Add(new EventDelegate(BtnWStartP));
        btnToBaseGameObject.GetComponent<UIButton>().onClick.Add(new EventDelegate(MyAdmobScript.ShowAd));
    }

    public void BtnPause()
    {
        textPauseBalance.text = "$" + MyGameSaver.PlayerMoney;
        bool mStart = MyGameManager.instance.mStart;
        // Once a mission has started only the restart button shows; before that only the to-base
        // button shows.
        btnRestartGameObject.SetActive(mStart);
        btnToBaseGameObject.SetActive(!mStart);
        ShowPanel("PanelPause");
        ShowPanel("PanelBgPause");
        PauseGame(true);
    }

    public void BtnResume()
    {
        PauseGame(false);
        HidePanel("PanelPause");
        HidePanel("PanelBgPause");
    }

    public void BtnRestart()
    {
        PlayerHealth.instance.LoadC();
        // BtnResume unpauses and hides the pause panels, then the failed panel opens and the game
        // is paused again, which collects the sounds to mute afresh.
        BtnResume();
        ShowPanel("PanelMissionF");
        PauseGame(true);
    }

    public void BtnMStart()
    {
        PauseGame(false);
        onMStart.Invoke();
        HidePanel("PanelMission");
    }

    public void BtnMCancel()
    {
        PauseGame(false);
        onMStart.RemoveAllListeners();
        HidePanel("PanelMission");
    }

    public void BtnMCContinue()
    {
        PauseGame(false);
        if (MyGameSaver.CMission == 11) // 11 Это Концовка
        {
            MyLevelLoader.LoadLevel("SelectLevelScene");
        }
        else
        {
            HidePanel("PanelMissionC");

            ShowComix(false);
        }
    }

    public void BtnMCGarage()
    {
        ShowComix(true);

        MyLevelLoader.LoadLevel("GarageScene");
    }

    private static void ShowComix(bool g)
    {
        // Stored before any load so the comic scene can tell whether the garage follows. A pending
        // comic index is reset to -1 before it is loaded, so each comic plays once.
        MyLevelLoader.comixLevelGarage = g;
        int t = MyGameSaver.ComixShow;
        if (t != -1)
        {
            MyGameSaver.ComixShow = -1;
            MyLevelLoader.LoadComixLevel(t);
        }
    }

    public void BtnFCGarage()
    {
        BtnMCGarage();
    }

    public void BtnPGarage()
    {
        BtnMCGarage();
    }

    public void BtnMFGarage()
    {
        BtnMCGarage();
    }

    public void BtnMFTry()
    {
        MyGameManager.instance.RestartMission();
        PlayerHealth.instance.RestartHealth();
        // The car is moved onto currentMission, which RestartMission leaves pointing at the
        // mission that was running.
        FindObjectOfType<PlayerHealth>().gameObject.transform.position = MyGameManager.instance.currentMission.transform.position;
        HidePanel("PanelMissionF");
        PauseGame(false);
    }

    public void BtnWStart()
    {
        // Clearing mStart first means the next pause shows the to-base button; the mission is
        // rebuilt and the car is sent to the start point.
        MyGameManager.instance.mStart = false;
        MyGameManager.instance.RestartMission();
        MyGameManager.RestartPlayer();
        HidePanel("PanelMissionF");
        HidePanel("PanelWasted");
        PauseGame(false);
    }

    public void BtnWStartP()
    {
        MyGameManager.instance.mStart = false;
        MyGameManager.instance.RestartMission();
        MyGameManager.RestartPlayer();
        BtnResume();
    }

    public void BtnWGarage()
    {
        BtnMCGarage();
    }

    public static void SetBullets(int a)
    {
        // Finds the menu on first use if Awake has not set it yet; SetMissionMoney and AddScores
        // have no such fallback.
        if (!myGameMenu)
        {
            myGameMenu = FindObjectOfType<MyGameMenu>();
        }
        myGameMenu.textBullets.text = a.ToString();
    }

    public static void SetHealth(int a)
    {
        if (!myGameMenu)
        {
            FindObjectOfType<MyGameMenu>().textHealth.text = a.ToString();
        }
        else
        {
            myGameMenu.textHealth.text = a.ToString();
        }
    }

    public static void SetMissionMoney(int a)
    {
        myGameMenu.textMissionMoney.text = "$" + a;
        myGameMenu.textAMissionMoney.text = "$" + a;
    }

    public static void AddScores(int a)
    {
        // Example: a = 50 shows + 50$ at full alpha, adds 50 to the saved money, and fades the
        // label to 0 over one second after a half-second delay.
        myGameMenu.textScores.text = "+ " + a + "$";
        myGameMenu.textScores.alpha = 1;
        MyGameSaver.PlayerMoney += a;
        TweenAlpha.Begin(myGameMenu.textScores.gameObject, 1, 0).delay = .5f;
    }

    public void M()
    {
        FindObjectOfType<MapScript>().ShowMap();
        ShowPanel("PanelMap");
        PauseGame(true);
    }

    public void BtnControllerGUI()
    {
        // These three methods only switch their own group on; none of them turns the other groups
        // off.
        foreach (GameObject joyGUI in btnControllerList)
        {
            joyGUI.SetActive(true);
        }
    }

    public void JoyControllerGUI()
    {
        // The joystick is the first child of the touch controls canvas found by name, which must
        // be in the scene.
        GameObject joystick = GameObject.Find("EasyTouchControlsCanvas").transform.GetChild(0).gameObject;
        joystick.SetActive(true);

        foreach (GameObject joyGUI in joyControllerList)
        {
            joyGUI.SetActive(true);
        }
    }

    public void AccControllerGUI()
    {
        foreach (GameObject joyGUI in accControllerList)
        {
            joyGUI.SetActive(true);
        }
    }

    public void SetMissionGUI(int bg, int ch, string mTitle, string mText)
    {
        HidePanel("PanelMA");

        // bg and ch index the sprite lists, so each must be below that list's count; the additive
        // briefing panel is swapped out for the main one.
        missionStartBG.sprite2D = missionStartBGList[bg];
        missionStartCharacter.sprite2D = missionStartCharacterList[ch];
        missionStartTitle.text = mTitle;
        missionStartText.text = mText;

        ShowPanel("PanelMM");
    }

    public void SetAMissionGUI(string mTitle, string mText)
    {
        missionAStartTitle.text = mTitle;
        missionAStartText.text = mText;

        HidePanel("PanelMM");
        ShowPanel("PanelMA");
    }

    public void BtnRpointCancel()
    {
        // Closes all three panels of this dialog and unpauses, whichever one was open.
        PauseGame(false);
        HidePanel("PanelRA");
        HidePanel("PanelRH");
        HidePanel("PanelRPoint");
    }
}
