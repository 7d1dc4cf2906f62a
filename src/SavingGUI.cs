/*
 * Fades the object in when it is enabled, then adds one dot to the label three times over about
 * 1.75 seconds, then fades out.
 */
using System.Collections;
using UnityEngine;

public class SavingGUI : MonoBehaviour
{
    public UILabel tUiLabel;

    private void OnEnable()
    {
        tUiLabel = GetComponentInChildren<UILabel>();
        TweenAlpha.Begin(gameObject, 0.5f, 1f).PlayForward();
        StartCoroutine("AaEnumerator");
    }

    public IEnumerator AaEnumerator()
    {
        // Real-time waits keep the dots advancing even while the game is paused by a zero time
        // scale.
        yield return new WaitForSecondsRealtime(0.75f);
        tUiLabel.text = tUiLabel.text + ".";
        yield return new WaitForSecondsRealtime(0.50f);
        tUiLabel.text = tUiLabel.text + ".";
        yield return new WaitForSecondsRealtime(0.50f);
        tUiLabel.text = tUiLabel.text + ".";
        yield return new WaitForSecondsRealtime(0.50f);
        TweenAlpha.Begin(gameObject, 0.25f, 0f).PlayForward();
    }
}
