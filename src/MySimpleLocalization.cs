using UnityEngine;

public class MySimpleLocalization : MonoBehaviour
{
    private static int _cgl = -1;

    public static int cgl
    {
        get
        {
            // The language is read once and cached, so a later change to CLanguage does not reach
            // it.
            if (_cgl == -1)
            {
                _cgl = MyGameSaver.CLanguage;
            }
            return _cgl;
        }
    }

    public string textEng;
    public string textRus;

    public void OnEnable()
    {

        if (cgl == 0)
        {
            // An empty English text keeps the label's own text; the Russian text is always
            // written.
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

    /// <summary>
    /// For Russian, ru is copied into eng so callers only read eng.
    /// </summary>
    public static void SetCglV(ref string eng, ref string ru)
    {
        if (cgl == 1)
        {
            eng = ru;
        }
    }
}
