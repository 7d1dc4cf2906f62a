/*
 * Sets a UILabel to this component's English or Russian text when enabled, chosen by the saved
 * language index.
 */
using UnityEngine;

public class MySimpleLocalization : MonoBehaviour
{
    public static int cgl
    {
        get
        {
            return MyGameSaver.CLanguage;
        }
    }

    public string textEng;
    public string textRus;

    public void OnEnable()
    {

        if (cgl == 0)
        {
            // Empty English text keeps the label's own text, while Russian text is applied even
            // when empty.
            if (!string.IsNullOrEmpty(textEng))
            {
                GetComponent<UILabel>().text = textEng;
            }
        }
        else if (cgl == 1)
        {
            GetComponent<UILabel>().text = textRus;
        }
    }

    public static void SetCglV(ref string eng, ref string ru)
    {
        // Replaces eng with ru only for language 1; other values leave both unchanged.
        if (cgl == 1)
        {
            eng = ru;
        }
    }
}
