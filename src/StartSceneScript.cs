using UnityEngine;

public class StartSceneScript : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        // Bootstrap scene that goes straight to the main menu.
        MyLevelLoader.LoadLevel("MainMenuScene");
    }
}
