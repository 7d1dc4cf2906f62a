// The start: the host loads the start scene, runs frames until the main menu is up, and prints what
// the player then sees.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Console = System.Console;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Open("StartScene");
        // up is true only if the active scene turned into MainMenuScene within the 100 frames
        // given to Until.
        bool up = Engine.Until(() => SceneManager.GetActiveScene().name == "MainMenuScene", 100);
        Engine.Frames(10);
        var scene = SceneManager.GetActiveScene();
        Console.WriteLine(up ? "Main menu is up: " + scene.name + " (build index " + scene.buildIndex + ") after frame " + Time.frameCount : "The main menu did not come up");
        var menu = Object.FindObjectOfType<MainMenuSceneScript>();
        // One entry per UIButton under the main panel, in child order: the text of the first
        // UILabel inside it.
        var buttons = menu.panelMain.GetComponentsInChildren<UIButton>().Select(b => b.GetComponentInChildren<UILabel>().text);
        Console.WriteLine("Buttons: " + string.Join(", ", buttons));
        var music = GameObject.Find("mainMusic1").GetComponent<AudioSource>();
        Console.WriteLine("Music: " + music.clip.name + (music.isPlaying ? ", playing" : ", silent") + " at volume " + music.volume);
        // UM_AdManager keeps each created banner id until DestroyBanner removes it, so an empty
        // list means no banner is up.
        Console.WriteLine("Banner: " + (UM_AdManager.banners.Count == 0 ? "none" : "shown"));
    }
}
