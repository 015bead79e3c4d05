/*
 * Drives the game through text commands and checks menus, input routing, audio, combat, health,
 * fading and platforms. Each test calls Start, which resets the shared static engine state, loads
 * a scene and feeds commands to Program.Run. Objects are then looked up by name in Host.Objects
 * and read through their components or through engine statics such as Time.timeScale, Cursor,
 * AudioListener and PlayerPrefs. Some tests call Program.Start alone to reload a scene without
 * that reset, and so check what the saved state carries over.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Starts a scene as a new run of the game would, then runs the example's commands.
    static void Start(string scene, params string[] commands)
    {
        PlayerPrefs.DeleteAll();
        AudioListener.pause = false;
        AudioListener.volume = 1f;
        Time.timeScale = 1f;
        PlayerMovement.katanaWasMoved = 1;
        Program.Start(scene);
        Run(commands);
    }

    static void Run(params string[] commands) => Array.ForEach(commands, Program.Run);
    /// <summary>
    /// Gives null when no object has the name, which the tests use to see destroyed objects; Get on
    /// such a name throws, since GetComponent is then called on null.
    /// </summary>
    static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o.name == name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static string Scene => SceneManager.GetActiveScene().name;
    static string Selected => EventSystem.current.currentSelectedGameObject?.name;

    /// <summary>
    /// The finally puts the real console back even when act throws, so later output isn't lost in a
    /// discarded writer.
    /// </summary>
    static string Log(Action act)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void PlayLoadsLevel1AndQuitEndsTheGame()
    {
        Start("MainMenu");
        // Time and cursor are set as a pause would leave them, so the checks after Play show that
        // the menu restores them.
        Time.timeScale = 0f;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        Run("click Play");
        Assert.Equal("Level 1", Scene);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // A fresh start is needed because the Play click has left Level 1 active.
        Start("MainMenu", "click Quit");
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void MenuKeysSelectTheFirstControlThenSubmitClicksIt()
    {
        // After the Audio panel is opened and closed nothing is selected, so the first Navigate
        // only selects the first control, Play, and Submit then clicks it.
        Start("MainMenu", "click Audio", "click Back");
        Assert.Null(Selected);
        Run("Navigate 0 1", "release Navigate");
        Assert.Equal("Play", Selected);
        Run("Submit");
        Assert.Equal("Level 1", Scene);
    }

    [Fact]
    public void SelectedSliderTakesNavigateClampedAndIgnoresSubmit()
    {
        // Navigate is held, not released, so the slider keeps moving: partway after 0.1 s, clamped
        // at 0 after a further second, then at 1 after a second of Navigate 1 0; the Submit
        // earlier leaves the panel open.
        Start("MainMenu", "click Audio", "Submit", "Navigate -1 0", "wait 0.1");
        var slider = Get<Slider>("VolumeSlider");
        Assert.InRange(slider.value, 0.1f, 0.9f);
        Run("wait 1");
        Assert.Equal(0f, slider.value);
        Run("Navigate 1 0", "wait 1");
        Assert.Equal(1f, slider.value);
        Assert.True(Find("AudioPanel").activeSelf);
    }

    [Fact]
    public void AudioPanelOpensClosesAndKeepsTheVolume()
    {
        Start("MainMenu");
        Assert.Equal(1f, PlayerPrefs.GetFloat("musicVolume"));
        Run("click Audio");
        Assert.True(Find("AudioPanel").activeSelf);
        Assert.False(Find("MainMenuPanel").activeSelf);
        Assert.Equal("VolumeSlider", Selected);
        Run("Navigate -1 0", "wait 0.1", "release Navigate", "Cancel");
        Assert.False(Find("AudioPanel").activeSelf);
        Assert.True(Find("MainMenuPanel").activeSelf);
        float volume = Get<Slider>("VolumeSlider").value;
        Assert.InRange(volume, 0.1f, 0.9f);
        Assert.Equal(volume, PlayerPrefs.GetFloat("musicVolume"));
        Assert.Equal(volume, AudioListener.volume);
        // The listener volume is put back to 1 and the menu reloaded without Start's reset, so the
        // saved volume has to be reapplied to both listener and slider.
        AudioListener.volume = 1f;
        Program.Start("MainMenu");
        Assert.Equal(volume, AudioListener.volume);
        Assert.Equal(volume, Get<Slider>("VolumeSlider").value);
    }

    [Fact]
    public void MuteTogglesAndIsKeptAcrossScenes()
    {
        Start("MainMenu", "click Audio", "click Mute");
        Assert.True(AudioListener.pause);
        Assert.True(Get<Image>("SoundOff").enabled);
        Assert.False(Get<Image>("SoundOn").enabled);
        // Pause is cleared by hand before the reload, so a paused listener afterwards can only
        // come from the saved mute.
        AudioListener.pause = false;
        Program.Start("MainMenu");
        Run("click Audio");
        Assert.True(AudioListener.pause);
        Assert.True(Get<Image>("SoundOff").enabled);
        Run("click Mute");
        Assert.False(AudioListener.pause);
        Assert.True(Get<Image>("SoundOn").enabled);
    }

    [Fact]
    public void LoopedSoundPlaysAndStops()
    {
        Start("Level 2", "send Music PlaySoundWithLoop");
        var source = Get<AudioSource>("Music");
        Assert.True(source.loop && source.isPlaying);
        Run("send Music StopSound");
        Assert.False(source.loop || source.isPlaying);
    }

    [Fact]
    public void LoopedSoundWithoutSourceLogsAnError()
    {
        Start("Level 2");
        var loop = Get<AudioLoopController>("Music");
        // With no source both calls log an error rather than throw, and Log captures that console
        // text.
        loop.audioSource = null;
        Assert.Contains("Error: AudioSource is not assigned", Log(loop.PlaySoundWithLoop));
        Assert.Contains("Error: AudioSource is not assigned", Log(loop.StopSound));
    }

    [Fact]
    public void PauseStopsTimeAndRoutesInputToTheMenu()
    {
        // The Attack sent while paused must not swing; Submit presses the selected Resume, which
        // restores time and locks the cursor again.
        Start("Level 2", "Pause", "Attack");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Find("PausePanel").activeSelf);
        Assert.Equal("Resume", Selected);
        Assert.True(Cursor.visible);
        Assert.False(Get<KatanaSwing>("Katana").isSwinging);
        Run("Submit");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find("PausePanel").activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Run("Attack");
        Assert.True(Get<KatanaSwing>("Katana").isSwinging);
        // The old player is kept so NotSame shows that Restart built a new scene.
        var player = Find("Player");
        Run("Pause", "click Restart");
        Assert.Equal("Level 2", Scene);
        Assert.NotSame(player, Find("Player"));
        Run("Pause", "click Home");
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void InteractInRangePicksUpTheKatana()
    {
        // The pickup sets a static flag, reparents the katana to the player at (1, 0, 0) and
        // changes the objective text; the flag still holds after Level 2 starts, whose pickup then
        // starts hidden.
        Start("Level 1", "touch Player KatanaPickup", "Interact");
        Assert.True(PickupKatana.hasKatana);
        Assert.False(Find("KatanaPickup").activeSelf);
        Assert.Null(Find("KatanaAnimatorObj"));
        var katana = Find("Katana").transform;
        Assert.Equal("Player", katana.parent.name);
        Assert.Equal(new Vector3(1f, 0f, 0f), katana.position);
        Assert.Equal("Explore...", Get<Text>("Objective").text);
        Start("Level 2");
        Assert.True(PickupKatana.hasKatana);
        Assert.False(Find("KatanaPickup").activeSelf);
    }

    [Fact]
    public void NoSwingBeforeThePickupAndNoPickupOutOfRange()
    {
        // The attack before the pickup does nothing, and leaving range before Interact blocks the
        // pickup, so the katana stays at its y of -200.
        Start("Level 1", "Attack", "touch Player KatanaPickup", "untouch Player KatanaPickup", "Interact", "Attack");
        Assert.False(PickupKatana.hasKatana);
        Assert.False(Get<KatanaSwing>("Katana").isSwinging);
        Assert.True(Find("KatanaPickup").activeSelf);
        Assert.Equal(-200f, Find("Katana").transform.position.y);
    }

    [Fact]
    public void AttackSwingsToTheFacingSideAndBack()
    {
        // Moving left then releasing leaves the player facing left, so the swing sets both
        // animator bools.
        Start("Level 2", "Move -1 0", "release Move", "Attack");
        var katana = Find("Katana").transform;
        var animator = Get<Animator>("Katana");
        Assert.True(animator.GetBool("isSwinging") && animator.GetBool("isSwingingLeft"));
        Assert.True(Get<AudioSource>("Katana").isPlaying);
        float widest = 0f;
        // The frame runs after each sample, so 30 samples cover half a second at 60 frames; the
        // widest angle must reach 45 degrees and the katana must be back at rest with isSwinging
        // cleared.
        for (int i = 0; i < 30; i++, Host.Frame(1f / 60f))
            widest = Math.Max(widest, Quaternion.Angle(Quaternion.identity, katana.localRotation));
        Assert.Equal(45f, widest, 1);
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, katana.localRotation), 1);
        Assert.False(animator.GetBool("isSwinging"));
        // Facing right, the swing turns the other way, with a negative z.
        Run("Move 1 0", "Attack");
        Assert.True(katana.localRotation.z < 0f);
        Assert.False(animator.GetBool("isSwingingLeft"));
        // A dash also starts a swing.
        Start("Level 2", "Dash");
        Assert.True(Get<KatanaSwing>("Katana").isSwinging);
    }

    [Fact]
    public void KatanaDamagesATouchingEnemyOnlyWhileSwinging()
    {
        // Touching for 0.2 s without a swing does no damage; each swing then takes 10, 100 to 90
        // to 80, and the half-second waits let one swing finish before the next, until a swing at
        // 10 health destroys the enemy.
        Start("Level 2", "touch Katana Enemy", "wait 0.2");
        var enemy = Get<EnemyHealth>("Enemy");
        Assert.Equal(100, enemy.health);
        Run("Attack", "wait 0.5");
        Assert.Equal(90, enemy.health);
        Run("wait 0.5", "Attack", "wait 0.5");
        Assert.Equal(80, enemy.health);
        enemy.health = 10;
        Run("Attack", "wait 0.5");
        Assert.Null(Find("Enemy"));
    }

    [Fact]
    public void HitLowersHealthFlashesAndGivesOneSecondOfInvincibility()
    {
        // A hit takes health from 5 to 4, halves the sprite alpha and raises the vignette; a
        // second hit during the following second changes nothing, and after 1.1 s the vignette and
        // alpha are back.
        Start("Level 1", "send Player TakeDamage 1");
        var health = Get<Animator>("HUD");
        Get<Volume>("PostProcess").profile.TryGet(out Vignette vignette);
        Assert.Equal(4f, health.GetFloat("Health"));
        Assert.Equal(0.5f, Get<SpriteRenderer>("Player").color.a);
        Assert.InRange(vignette.intensity.value, 0.3f, 0.4f);
        Run("send Player TakeDamage 1");
        Assert.Equal(4f, health.GetFloat("Health"));
        Run("wait 1.1");
        Assert.Equal(0f, vignette.intensity.value);
        Assert.Equal(1f, Get<SpriteRenderer>("Player").color.a);
        Run("send Player TakeDamage 1");
        Assert.Equal(3f, health.GetFloat("Health"));
        // A profile without a vignette still takes the hit.
        SceneManager.LoadScene("Level 1");
        // LoadScene only marks the scene as pending, so a zero-length frame is needed to load it
        // before the profile is swapped for one with no vignette.
        Host.Frame(0f);
        Get<Volume>("PostProcess").profile = new VolumeProfile();
        Run("wait 0.1", "send Player TakeDamage 1");
        Assert.Equal(4f, Get<Animator>("HUD").GetFloat("Health"));
    }

    [Fact]
    public void KillingBlowFadesAndReloadsTheLevel()
    {
        // Five damage kills from full health; half a second in, the fade image is partly opaque,
        // and by 1.1 s the level has reloaded with a new player at health 5.
        Start("Level 1", "send Player TakeDamage 5", "wait 0.5");
        var player = Find("Player");
        Assert.InRange(Get<Image>("Fade").color.a, 0.3f, 0.9f);
        Run("wait 0.6");
        Assert.Equal("Level 1", Scene);
        Assert.NotSame(player, Find("Player"));
        Assert.Equal(5f, Get<Animator>("HUD").GetFloat("Health"));
    }

    [Fact]
    public void HealthIconsShowTheHealth()
    {
        // Health 2 leaves the first two icons opaque and dims the other three to 0.3.
        Start("Level 2", "send HUD UpdateHealthUI 2");
        Assert.Equal(new[] { 1f, 1f, 0.3f, 0.3f, 0.3f }, Enumerable.Range(1, 5).Select(i => Get<RawImage>("Health" + i).color.a));
    }

    [Fact]
    public void MovingPlatformGoesToPointBTurnsAndCarriesThePlayer()
    {
        Start("Level 2");
        var platform = Find("MovingPlatform").transform;
        var player = Find("Player").transform;
        // The player starts at x 0, so while carried its x equals the platform's travel: 2 units
        // in the first second.
        float start = platform.position.x;
        Run("touch Player MovingPlatform", "wait 1");
        Assert.Equal(start + 2.0, platform.position.x, 0.05);
        Assert.Equal(platform.position.x - start, player.position.x, 0.001);
        // After 2.2 s the platform has reached point B and turned back, somewhere between 13.3 and
        // 13.9.
        Run("wait 1.2");
        float turned = platform.position.x;
        Assert.InRange(turned, 13.3f, 13.9f);
        // Going back it covers 1 unit in half a second, while the released player keeps the x it
        // had when it stepped off.
        Run("untouch Player MovingPlatform", "wait 0.5");
        Assert.Equal(turned - 1.0, platform.position.x, 0.05);
        Assert.Null(player.parent);
        Assert.Equal(turned - start, player.position.x, 0.001);
    }

    [Fact]
    public void PlatformCarriesThePlayerWhileTouching()
    {
        // Touching makes the player a child of the platform, and stepping off clears the parent.
        Start("Level 2", "touch Player Platform");
        Assert.Equal("Platform", Find("Player").transform.parent.name);
        Run("untouch Player Platform");
        Assert.Null(Find("Player").transform.parent);
    }
}
