/*
 * Wires the end scene's buttons: one loads GarageScene, the other loads Level_3.
 */
using UnityEngine;

public class EndSceneScript : MonoBehaviour {
	public UIButton garageButton, continueButton;
	void Start () {
        garageButton.onClick.Add(new EventDelegate(delegate() {
            MyLevelLoader.LoadLevel("GarageScene");
        }));
        continueButton.onClick.Add(new EventDelegate(delegate() {
            MyLevelLoader.LoadLevel("Level_3");
        }));
    }
}
