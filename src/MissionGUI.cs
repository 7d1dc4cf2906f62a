/*
 * Fills the mission start panel from inspector text, using the full panel with background and
 * character for regular missions and the shorter panel for objects whose names contain "Additive".
 */
using UnityEngine;

public class MissionGUI : MonoBehaviour
{
    [Range(0f, 4f)]
    public int startBG = 0;
    [Range(0f, 4f)]
    public int startCharacter = 0;

    public string startTitle = "start title";
    [TextArea]
    public string startText = "start text";

    public string startTitleRus = string.Empty;
    [TextArea]
    public string startTextRus = string.Empty;

    public void SetStartGUI()
    {
        int l = MyGameSaver.CLanguage;
        // Language 1 overwrites the English fields themselves, so the swap persists for later
        // calls.
        if (l == 1 && !string.IsNullOrEmpty(startTextRus))
        {
            startTitle = startTitleRus;
            startText = startTextRus;
        }
        if (!gameObject.name.Contains("Additive"))
            MyGameMenuBase.myGameMenu.SetMissionGUI(startBG, startCharacter, startTitle, startText);
        else
            MyGameMenuBase.myGameMenu.SetAMissionGUI(startTitle, startText);
    }
}
