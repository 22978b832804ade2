/*
 * Builds and holds the game's shared services when GameInit creates it in Awake, and runs the
 * per-frame work when GameInit calls Update. The constructor first publishes the instance through
 * the static Self, then sets the language and screen sleep and runs the test controller. After
 * that it creates the random source, server handler, palette, sound system, save handler, UI
 * controller and input handler, and finally starts a looping ambient sound. The properties only
 * expose these objects; nothing is created lazily.
 */
using System;
using LorriDex.Engine;
using Braravex.DP;
using Braravex.DP.Networking;
using Braravex.Engine.Map;
using Braravex.Engine.Networking;
using Braravex.Testing;
using Braravex.Unity.Engine;
using Braravex.Unity.Engine.Audio;
using Braravex.Unity.Engine.Localization;
using Braravex.Unity.Engine.UI.ViewSystem;
using Braravex.Utility.EventSystems;
using UnityEngine;
using VersionNumberHandler = Braravex.Unity.Engine.VersionNumberHandler;

public class GameController
{
    /// <summary>
    /// Holds the most recently constructed instance; building a second GameController replaces it.
    /// </summary>
    private static GameController self;

    private readonly UIController uiController;
    private readonly System.Random random;
    private readonly HashHandler hashHandler;
    private readonly ColorPalette palette;
    private readonly InputActionHandler inputActionHandler;
    private readonly SoundSystem soundSystem;
    private readonly ProfileSaveDataHandler saveDataHandler;
    private readonly ServerCommunicationHandler serverCommunicationHandler;

    public GameController()
    {
        // Because this is assigned first, objects built later in this constructor can already
        // reach GameController.Self.
        self = this;

        // The language comes from the name of the SystemLanguage enum value, such as "English",
        // not from a locale code.
        var language = Application.systemLanguage.ToString();
        LocalizationKey.SetLanguage(language);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        var testController = new TestController(TestController.LoggingLevel.ALL);
        testController.Run();

        VersionNumberHandler.Init(false, 10, TextAnchor.LowerLeft);

        random = new System.Random();
        serverCommunicationHandler = new ServerCommunicationHandler("https://game-server.example/serverstate");

        hashHandler = new HashHandler();
        palette = ColorSetter.ColorPalette;
        soundSystem = new SoundSystem(16, false, false);

        saveDataHandler = new ProfileSaveDataHandler();

        uiController = new DPUIController();

        inputActionHandler = new InputActionHandler();
        inputActionHandler.AddAction(KeyCode.F1, () => Debug.Log("InputActionHandler Test"));

        CheckGameIntegrity();

		// Runs last, once soundSystem exists; the clip that gets played is the value SetLoop
		// returns.
		SoundClip ambienSoundClip = new SoundClip(SoundResourceLibrary.AMBIENT).SetLoop (true);
        soundSystem.Play(ambienSoundClip);
    }

    public static GameController Self { get { return self; } }

    public System.Random Random { get { return random; } }

    public HashHandler HashHandler { get { return hashHandler; } }

    public ColorPalette Palette { get { return palette; } }
    
    public UIController UIController
    {
        get { return uiController; }
    }

    public SoundSystem SoundSystem
    {
        get { return soundSystem; }
    }

    public ProfileSaveDataHandler SaveDataHandler
    {
        get { return saveDataHandler; }
    }

    public ServerCommunicationHandler ServerCommunicationHandler
    {
        get { return serverCommunicationHandler; }
    }

    //A method to quit the app from anywhere, great for exit buttons
    public void EndApplication()
    {
        // In the Unity Editor, Application.Quit does nothing; it only closes a built player.
        Application.Quit();
    }

    /// <summary>
    /// Updates GBL system each frame.
    /// </summary>
    public void Update()
    {
        // Runs once per frame from GameInit.Update; CustomTime is advanced before the UI and input
        // handlers run in the same frame.
        CustomTime.Update();
        uiController.Update();
        inputActionHandler.Update();
    }

    /// <summary>
    /// Check if game or device was paused.
    /// </summary>
    /// <param name="paused">If set to <c>true</c> game was paused.</param>
    void OnApplicationPause(bool paused)
    {
        if (paused == true)
        {
        }
        else
        {
            // Game got resumed.
            CheckGameIntegrity();
        }
    }

    private void CheckGameIntegrity()
    {
    }

    /// <summary>
    /// Called when database is created.
    /// </summary>
    /// <param name="service">Service.</param>
    private void OnDBGenerated(DataService service)
    {
    }

    void OnApplicationQuit()
    {
    }
}
