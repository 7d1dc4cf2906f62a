/*
 * Binds each menu button to a handler in OnEnable and switches between the main and settings
 * panels with a fade. Back saves settings before returning to the main panel.
 */
using UnityEngine;

public class MainMenuSceneScript : MonoBehaviour
{
	public GameObject panelMain, panelSettings;
	public GameObject store;
	public UIButton btnContinue, btnSettings, btnStore, btnMoreGames, btnShare, btnBack, btnX;

	public void OnEnable ()
	{
		// EventDelegate locates each handler by its name string, so the string must match the
		// method name.
		btnContinue.onClick.Add (new EventDelegate (this, "BtnContinue"));
		btnMoreGames.onClick.Add (new EventDelegate (this, "BtnMoreGames"));
		btnSettings.onClick.Add (new EventDelegate (this, "BtnSettings"));
		btnStore.onClick.Add (new EventDelegate (this, "BtnStore"));
		btnShare.onClick.Add (new EventDelegate (this, "BtnShare"));
		// The quit button is wired only on Android and in the Windows editor; on other platforms
		// it is hidden.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) {
			btnX.onClick.Add (new EventDelegate (this, "BtnX"));
		} else {
			btnX.gameObject.SetActive (false);
		}
		btnBack.onClick.Add (new EventDelegate (this, "BtnBack"));
	}
	
	#region ButtonsCallBacks
	public void BtnContinue ()
	{
		MyLevelLoader.LoadLevel ("GarageScene");
	}

	public void BtnMoreGames ()
	{
		string s;
		// Android opens the Google Play page, and every other platform opens the App Store page.
		if (Application.platform == RuntimePlatform.Android) {
			s = "https://play.google.com/store/apps/developer?id=Sample+Studio";
		} else {
			s = "https://itunes.apple.com/us/artist/sample-studio/id000000000";
		}
		Application.OpenURL (s);
	}

	public void BtnSettings ()
	{
		// Alpha is zeroed before the panel is shown, so the tween fades it in over a quarter
		// second.
		panelSettings.GetComponent<UIPanel> ().alpha = 0;
		panelMain.SetActive (false);
		panelSettings.SetActive (true);
		
		TweenAlpha.Begin (panelSettings, 0.25f, 1);
	}
	
	public void BtnStore ()
	{
		Instantiate (store);
	}

	public void BtnShare ()
	{
		UM_ShareUtility.ShareMedia ("Deadlands Road 2 – Mad Zombies Cleaner", "http://www.studio.example/mad-zombies-cleaner/");
	}

	public void BtnBack ()
	{
		var mb = FindObjectOfType<SettingsScript> ();
		mb.SaveSettings ();

		panelMain.GetComponent<UIPanel> ().alpha = 0;
		panelSettings.SetActive (false);
		panelMain.SetActive (true);
		TweenAlpha.Begin (panelMain, 0.25f, 1);
	}

	public void BtnX ()
	{
		Application.Quit ();
	}
	#endregion
}
