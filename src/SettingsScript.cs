/*
 * Edits local copies of the settings, bound to buttons whose GameObject names match the handler
 * methods. The changes reach MyGameSaver only through SaveSettings, which also refreshes music
 * volume and reloads the main menu when the language changed. LoadSettings must run before
 * SetSettings so the indices it uses are valid.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings screen. Language wraps around two options, controls and difficulty around three each,
/// and music is held between 0 and 10.
/// </summary>
public class SettingsScript : MonoBehaviour
{
    public List<GameObject> cLanguageList;
    public List<GameObject> cControlsList;
    public List<GameObject> cDifficultyList;
    public UILabel musicText;

    private int cLanguage;
    private int cControls;
    private int cMusic;

    private int cDifficulty;
    public List<UIButton> btnLRlist;
    public UIButton btnNewGame;

    private void Start()
    {
        foreach (UIButton b in btnLRlist)
            b.onClick.Add(new EventDelegate(this, b.gameObject.name));

        btnNewGame.onClick.Add(new EventDelegate(this, "BtnNewGame"));

        LoadSettings();
        SetSettings();
    }

    public void BtnLL()
    {
        cLanguage = SetC(cLanguage, 1, false);
        SetSettings();
    }

    public void BtnLR()
    {
        cLanguage = SetC(cLanguage, 1, true);
        SetSettings();
    }
    

    public void BtnCL()
    {
        cControls = SetC(cControls, 2, false);
        SetSettings();
    }

    public void BtnCR()
    {
        cControls = SetC(cControls, 2, true);
        SetSettings();
    }

    public void BtnML()
    {
        cMusic--;
        cMusic = Mathf.Clamp(cMusic, 0, 10);
        SetSettings();
    }

    public void BtnMR()
    {
        cMusic++;
        cMusic = Mathf.Clamp(cMusic, 0, 10);
        SetSettings();
    }

    public void BtnDL()
    {
        cDifficulty = SetC(cDifficulty, 2, false);
        SetSettings();
    }

    public void BtnDR()
    {
        cDifficulty = SetC(cDifficulty, 2, true);
        SetSettings();
    }

    public void BtnNewGame()
    {
        // Unsaved edits are discarded before NewGame, and the display then shows the values read
        // before NewGame ran.
        LoadSettings();
        MyGameSaver.NewGame();
        SetSettings();
        FindObjectOfType<MainMenuSceneScript>().BtnContinue();
    }

    public void LoadSettings()
    {
        cLanguage = MyGameSaver.CLanguage;
        cControls = MyGameSaver.CControls;
        cDifficulty = MyGameSaver.CDifficulty;
        cMusic = MyGameSaver.CMusic;
    }

    public void SetSettings()
    {
        foreach (GameObject go in cLanguageList)
            go.SetActive(false);

        // Each index must fall within its list, so the lists need at least 2, 3 and 3 entries.
        cLanguageList[cLanguage].SetActive(true);

        foreach (GameObject go in cControlsList)
            go.SetActive(false);

        cControlsList[cControls].SetActive(true);

        foreach (GameObject go in cDifficultyList)
            go.SetActive(false);

        cDifficultyList[cDifficulty].SetActive(true);

        musicText.text = cMusic.ToString();
    }


    public void ButtonControls(int a)
    {
        // Wraps between 0 and 2, the same range SetC gives with mV 2.
        cControls += a;

        if (cControls > 2)
            cControls = 0;
        if (cControls < 0)
            cControls = 2;

        SetSettings();
    }

    public void ButtonMusic(int a)
    {
        cMusic += a;

        if (cMusic > 10)
            cMusic = 10;
        if (cMusic < 0)
            cMusic = 0;

        SetSettings();
    }

    public void SaveSettings()
    {
        MyGameSaver.CControls = cControls;
        MyGameSaver.CDifficulty = cDifficulty;
        MyGameSaver.CMusic = cMusic;

        FindObjectOfType<MainMusicScript>().RefreshVolume();

        // Language is stored only when it changed. The localized-text init flag is then cleared
        // and the main menu reloaded.
        if (MyGameSaver.CLanguage != cLanguage)
        {
            MyGameSaver.CLanguage = cLanguage;
            Lean.Localization.LeanLocalizedText.init = false;
            MyLevelLoader.LoadLevel("MainMenuScene");
        }
    }


    public int SetC(int cV, int mV, bool p)
    {
        // Steps up or down through 0..mV and wraps. With mV 2, 2 becomes 0 going up and 0 becomes
        // 2 going down.
        if (p)
        {
            cV++;

            if (cV > mV)
                cV = 0;
        }
        else
        {
            cV--;

            if (cV < 0)
                cV = mV;
        }
        return cV;
    }
}
