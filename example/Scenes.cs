// The host's part of the start: the start scene and the main menu scene put together as their
// scenes hold them, registered under their names and build indexes.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Makes a named object, parents it keeping its local position (SetParent with false), then
    /// sets its active state; with no parent it stays at the root.
    /// </summary>
    public static GameObject Node(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The same object with one component of type T added, returning that component rather than the
    /// object.
    /// </summary>
    public static T Node<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    public static UILabel Label(string name, Transform parent, string text = "")
    {
        var label = Node<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The button gets a child label named Label that shows text, or the button's own name when
    /// text is null, so Button("BtnLL", panel) reads BtnLL.
    /// </summary>
    public static UIButton Button(string name, Transform parent, string text = null)
    {
        var button = Node<UIButton>(name, parent);
        Label("Label", button.transform, text ?? name);
        return button;
    }

    /// <summary>
    /// One active child per name, in the order the names are given, so the list's indexes follow
    /// the argument order.
    /// </summary>
    public static List<GameObject> Options(Transform parent, params string[] names)
    {
        var list = new List<GameObject>();
        foreach (var n in names) list.Add(Node(n, parent));
        return list;
    }

    // The loading panel with its progress bar, as every scene holds it.
    public static MyLevelLoader Loader()
    {
        var loader = Node<MyLevelLoader>("LevelLoader");
        // The panel is created inactive, so the loader starts with its loading screen hidden.
        loader.loadingPanel = Node("LoadingPanel", loader.transform, false);
        loader.loadingPanel.AddComponent<UIPanel>();
        loader.loadingBar = Node<UIProgressBar>("LoadingBar", loader.loadingPanel.transform);
        return loader;
    }

    /// <summary>
    /// Registers the two scenes under build indexes 0 and 1; Engine runs each build delegate when
    /// that scene is loaded by name.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("StartScene", 0, () =>
        {
            Node<StartSceneScript>("StartScene");
            Loader();
        });
        Engine.AddScene("MainMenuScene", 1, MainMenu);
    }

    public static void MainMenu()
    {
        Loader();
        var root = Node<UIRoot>("UI Root").transform;
        var menu = Node<MainMenuSceneScript>("MainMenu", root);
        menu.panelMain = Node<UIPanel>("PanelMain", root).gameObject;
        var main = menu.panelMain.transform;
        menu.btnContinue = Button("BtnContinue", main, "Continue");
        menu.btnSettings = Button("BtnSettings", main, "Settings");
        menu.btnStore = Button("BtnStore", main, "Store");
        menu.btnMoreGames = Button("BtnMoreGames", main, "More Games");
        menu.btnShare = Button("BtnShare", main, "Share");
        menu.btnX = Button("BtnX", main, "Quit");

        // Created inactive, so only the main panel shows when the scene opens.
        menu.panelSettings = Node<UIPanel>("PanelSettings", root, false).gameObject;
        var panel = menu.panelSettings.transform;
        var settings = Node<SettingsScript>("Settings", panel);
        settings.cLanguageList = Options(panel, "English", "Русский");
        settings.cControlsList = Options(panel, "Buttons", "Joystick", "Tilt");
        settings.cDifficultyList = Options(panel, "Easy", "Normal", "Hard");
        settings.musicText = Label("MusicText", panel);
        // These eight buttons get no text, so each label shows its button's name; they go into
        // btnLRlist in this order.
        foreach (var n in new[] { "BtnLL", "BtnLR", "BtnCL", "BtnCR", "BtnML", "BtnMR", "BtnDL", "BtnDR" })
            settings.btnLRlist.Add(Button(n, panel));
        settings.btnNewGame = Button("BtnNewGame", panel, "New Game");
        // The Back button sits on the settings panel but is handed to the menu script.
        menu.btnBack = Button("BtnBack", panel, "Back");

        var music = Node<AudioSource>("MainMusic");
        var clips = music.gameObject.AddComponent<MainMusicScript>();
        clips.mainMenuAudioClip = new AudioClip("MenuTheme", 120);
        clips.garageAudioClip = new AudioClip("GarageTheme", 120);
        music.clip = clips.mainMenuAudioClip;
        // The source holds the menu clip but stays silent until something plays it.
        music.playOnAwake = false;

        // Engine.Asset keeps the store out of the scene, so its scripts stay asleep until a copy
        // is instantiated.
        menu.store = Engine.Asset(Store);
    }

    // The store prefab: StoreScript sits one level below the root that Back destroys.
    public static GameObject Store()
    {
        var root = Node("Store");
        var store = Node<StoreScript>("StoreWindow", root.transform);
        store.textPlaterMoney = Label("Money", store.transform);
        // Panel1 starts shown and Panel2 hidden, and the buy buttons below are split between them.
        store.panelSList = new List<GameObject> { Node<UIPanel>("Panel1", store.transform).gameObject, Node<UIPanel>("Panel2", store.transform, false).gameObject };
        store.btnL = Button("BtnL", store.transform);
        store.btnR = Button("BtnR", store.transform);
        store.btnBack = Button("BtnBack", store.transform);
        int i = 0;
        foreach (BtnStoreScript.BuyItems item in System.Enum.GetValues(typeof(BtnStoreScript.BuyItems)))
        {
            // The first five BuyItems values go to Panel1 and the rest to Panel2: for the sixth
            // value i is 5, so 5 < 5 fails and index 1 is taken before i becomes 6.
            var panel = store.panelSList[i++ < 5 ? 0 : 1].transform;
            var buy = Button("Buy_" + item, panel).gameObject.AddComponent<BtnStoreScript>();
            buy.mId = item;
            // isCons is true for every BuyItems value up to and including m4 in enum order.
            buy.isCons = item <= BtnStoreScript.BuyItems.m4;
        }
        return root;
    }
}
