/*
 * Builds the menu and level scenes in code, the way their scene files hold them. Obj creates each
 * GameObject with its tag, parent and local position. References are wired through public fields
 * or, for private ones, by reflection through Set. Host runs a builder while it loads a scene and
 * wakes no script until the builder returns, so every reference is in place before any Awake or
 * OnEnable. Level 1 and Level 2 share one builder and differ only in the held katana's height.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// The scenes' objects, built as the scenes hold them and wired as the Inspector wires them.
/// </summary>
public static partial class Program
{
    static void MainMenuScene()
    {
        // Its [DefaultExecutionOrder(-100)] makes Load wake it before the other scripts, wherever
        // it is created.
        Obj("InputManager").AddComponent<InputManager>();
        var menu = Obj("Menu");
        var mainMenu = menu.AddComponent<MainMenu>();
        var navigator = menu.AddComponent<MenuNavigator>();
        var audioMenu = menu.AddComponent<OpenAudioMenu>();
        var mainPanel = Obj("MainMenuPanel");
        var play = NewButton("Play", mainPanel, mainMenu.PlayGame);
        NewButton("Audio", mainPanel, audioMenu.Pause);
        NewButton("Quit", mainPanel, mainMenu.QuitGame);

        var audioPanel = Obj("AudioPanel");
        var slider = Obj("VolumeSlider", audioPanel).AddComponent<Slider>();
        // The slider's new value is dropped here; the listener only calls ChangeVolume.
        slider.onValueChanged.AddListener(_ => audioMenu.ChangeVolume());
        var mute = Obj("Mute", audioPanel);
        var muteAudio = mute.AddComponent<MuteUnmuteAudio>();
        mute.AddComponent<Button>().onClick.AddListener(muteAudio.OnButtonPress);
        // Set needs the exact name of a private instance field: a wrong name makes GetField return
        // null and SetValue throw.
        Set(muteAudio, "soundOnIcon", Obj("SoundOn", mute).AddComponent<Image>());
        Set(muteAudio, "soundOffIcon", Obj("SoundOff", mute).AddComponent<Image>());
        NewButton("Back", audioPanel, audioMenu.Resume);
        // The panel is deactivated after its children are built, so the slider and the Mute and
        // Back buttons are inactive in hierarchy. Program's click command refuses them until the
        // panel is activated.
        audioPanel.SetActive(false);

        Set(navigator, "mainMenuPanel", mainPanel);
        Set(navigator, "audioMenuPanel", audioPanel);
        Set(navigator, "firstMainSelectable", play);
        Set(navigator, "firstAudioSelectable", slider);
        audioMenu.audioMenuUI = audioPanel;
        audioMenu.mainMenuUI = mainPanel;
        Set(audioMenu, "VolumeSlider", slider);
        Set(audioMenu, "firstAudioButton", slider);
        Music();
    }

    static void LevelScene(bool katanaToPickUp)
    {
        Obj("InputManager").AddComponent<InputManager>();
        var player = Obj("Player", tag: "Player");
        player.AddComponent<Collider2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        var health = player.AddComponent<PlayerHealth>();
        var fader = player.AddComponent<SceneFader>();
        // Until it is picked up, Level 1 holds the katana 200 lower, out of sight.
        var holder = Obj("KatanaAnimatorObj", player, "KatanaAnimatorObj", 0f, katanaToPickUp ? -200f : 0f);
        // Local x 1 under the holder, with the player at the origin: the katana is at world (1, 0)
        // in Level 2 and at (1, -200) in Level 1 until it is lifted.
        var katana = Obj("Katana", holder, x: 1f);
        // A trigger, so contacts with it send OnTriggerEnter2D and OnTriggerExit2D instead of
        // collision messages.
        katana.AddComponent<Collider2D>().isTrigger = true;
        var swing = katana.AddComponent<KatanaSwing>();
        swing.katanaSound = katana.AddComponent<AudioSource>();
        swing.katanaAnimator = katana.AddComponent<Animator>();
        katana.AddComponent<KatanaDamage>();

        var pickup = Obj("KatanaPickup", x: 3f);
        pickup.AddComponent<Collider2D>().isTrigger = true;
        var pickupKatana = pickup.AddComponent<PickupKatana>();
        var objective = Obj("Objective");
        objective.AddComponent<Text>().text = "Find the katana";
        pickupKatana.changeObjective = objective.AddComponent<ChangeObjective>();

        // A plain collider, so touching the player sends OnCollisionEnter2D with a Collision2D for
        // the other object.
        var enemy = Obj("Enemy", tag: "Enemy", x: 6f);
        enemy.AddComponent<Collider2D>();
        enemy.AddComponent<EnemyHealth>();
        // The Rigidbody2D lets Host move the platform by its linearVelocity each fixed step.
        // PointA sits at its start, PointB 4 units to the right.
        var moving = Obj("MovingPlatform", x: 10f, y: -1f);
        moving.AddComponent<Rigidbody2D>();
        moving.AddComponent<Collider2D>();
        var movingPlatform = moving.AddComponent<MovingPlatform>();
        movingPlatform.pointA = Obj("PointA", x: 10f, y: -1f).transform;
        movingPlatform.pointB = Obj("PointB", x: 14f, y: -1f).transform;
        var platform = Obj("Platform", y: -1f);
        platform.AddComponent<Collider2D>();
        platform.AddComponent<PlatformCollisionWithPlayer>();

        var hud = Obj("HUD");
        var icons = new RawImage[5];
        for (int i = 0; i < icons.Length; i++) icons[i] = Obj("Health" + (i + 1), hud).AddComponent<RawImage>();
        hud.AddComponent<HealthUI>().healthImages = icons;
        health.healthAnimator = hud.AddComponent<Animator>();
        fader.fadeImage = Obj("Fade", hud).AddComponent<Image>();
        // Starts fully transparent; SceneFader raises alpha to 1 before loading the next scene.
        fader.fadeImage.color = new Color(0f, 0f, 0f, 0f);
        health.postProcessVolume = Obj("PostProcess").AddComponent<Volume>();
        health.postProcessVolume.profile = new VolumeProfile();
        health.postProcessVolume.profile.Add<Vignette>();

        var pause = Obj("Pause");
        var pauseMenu = pause.AddComponent<PauseMenu>();
        var navigator = pause.AddComponent<MenuNavigator>();
        var pausePanel = Obj("PausePanel", pause);
        var resume = NewButton("Resume", pausePanel, pauseMenu.Resume);
        NewButton("Restart", pausePanel, pauseMenu.Restart);
        NewButton("Home", pausePanel, pauseMenu.Home);
        pausePanel.SetActive(false);
        pauseMenu.pauseMenuUI = pausePanel;
        pauseMenu.firstPauseSelectable = resume;
        Set(navigator, "pauseMenuPanel", pausePanel);
        Set(navigator, "firstPauseSelectable", resume);
        Music();
    }

    static void Music()
    {
        var music = Obj("Music");
        music.AddComponent<AudioLoopController>().audioSource = music.AddComponent<AudioSource>();
    }

    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", float x = 0f, float y = 0f)
    {
        // Each new GameObject joins Host.objects, so creation order here is the wake order among
        // scripts of equal execution order.
        var o = new GameObject(name) { tag = tag };
        // worldPositionStays is false, so the x and y below are relative to the parent.
        if (parent != null) o.transform.SetParent(parent.transform, false);
        o.transform.localPosition = new Vector3(x, y, 0f);
        return o;
    }

    static Button NewButton(string name, GameObject parent, Action onClick)
    {
        var button = Obj(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    // A private [SerializeField] field, set as the Inspector sets it.
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, value);
}
