/*
 * Loads scenes asynchronously behind a loading panel and progress bar. The static calls go through
 * whichever loader ran OnEnable last, set the slow paused time scale and start a coroutine by
 * name; the loader in a newly loaded scene restores normal time in its own OnEnable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyLevelLoader : MonoBehaviour
{
    public GameObject loadingPanel;
    public UIProgressBar loadingBar;

    static MyLevelLoader levelLoader;
    private string s;

    /// <summary>
    /// Static, so the index survives the switch to ComixScene.
    /// </summary>
    public static int comixLevel;

    public static bool comixLevelGarage;

    public static bool showBaner;

    public void OnEnable()
    {
        levelLoader = this;
        Time.timeScale = 1;
    }

    public static void LoadLevel(string levelName)
    {
        Time.timeScale = 0.001f;
        levelLoader.s = levelName;
        levelLoader.StartCoroutine("LevelCoroutine");
    }

    public static void LoadLevelAdditive(string levelName)
    {
        Time.timeScale = 0.001f;
        levelLoader.s = levelName;
        levelLoader.StartCoroutine("LevelAdditiveCoroutine");
    }

    public static void LoadComixLevel(int c)
    {
        Time.timeScale = 0.001f;
        levelLoader.s = "ComixScene";
        comixLevel = c;
        levelLoader.StartCoroutine("LevelCoroutine");
    }

    System.Collections.IEnumerator LevelCoroutine()
    {
        MyAdmobScript.ShowBanner();
        loadingPanel.SetActive(true);
        AsyncOperation async = SceneManager.LoadSceneAsync(s);

        while (!async.isDone)
        {
            // Unity reports progress only up to 0.9 while loading, so dividing by 0.9 fills the
            // bar, e.g. 0.45 shows as 0.5.
            loadingBar.value = async.progress / 0.9f;
            yield return null;
        }
        MyAdmobScript.HideBanner();
    }

    System.Collections.IEnumerator LevelAdditiveCoroutine()
    {
        loadingPanel.SetActive(true);
        AsyncOperation async = SceneManager.LoadSceneAsync(s, LoadSceneMode.Additive);
        while (!async.isDone)
        {
            loadingBar.value = async.progress / 0.9f;
            yield return null;
        }
        // An additive load keeps this loader alive, so it hides its own panel; the time scale
        // stays as LoadLevelAdditive set it.
        loadingPanel.SetActive(false);
    }

    private void OnDisable()
    {
        // OnDisable also runs when the loader is destroyed with its scene, so the banner is hidden
        // even if LevelCoroutine never reaches its last line.
        MyAdmobScript.HideBanner();
    }
}
