// One short test a job of ../shared/JOBS.md, through the scenes that example/ builds, then the rules and
// branches that the jobs rest on. The stand-in's state is static: each test starts from an empty scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Enter sets this and the helpers below read it; tests that never call Enter leave it null.
    /// </summary>
    House house;

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test and clears the
    /// static engine state the previous test left.
    /// </summary>
    public JobTests() => Engine.Reset();

    // Loads scene 2, the house, and runs its first frame.
    House Enter()
    {
        // Scene 2 loads first because the load empties Engine.Objects at the end of its frame, so
        // the house has to be built after it.
        Load(2);
        house = new House();
        // The first frame runs Start on every house script; the tests rely on what it sets, such
        // as the locked cursor.
        Engine.Frame();
        return house;
    }

    PickUpObjects PickUp => house.camera.GetComponent<PickUpObjects>();
    void Touch(GameObject zone) => zone.SendMessage("OnTriggerEnter", house.player.GetComponent<Collider>());
    void Bump(GameObject by) => house.finalDoor.SendMessage("OnCollisionEnter", new Collision { gameObject = by });

    void GoTo(float x)
    {
        // The frame after the move lets the camera follow the player to 0.5 above it before any
        // click aims.
        house.player.transform.position = new Vector3(x, 1, 0);
        Engine.Frame();
    }

    static void Load(int scene)
    {
        // LoadScene only marks the scene as pending; the end of this frame makes it active and
        // empties the objects.
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    static void Click()
    {
        Input.Click();
        Engine.Frame();
    }

    static bool Plays(GameObject source) => source.GetComponent<AudioSource>().isPlaying;
    static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);
    /// <summary>
    /// The small tolerance allows for float rotations and sums of per-frame steps.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{actual} is not {expected}");

    [Fact]
    public void Walking_moves_the_body_along_its_own_axes()
    {
        // Turned 90 degrees right, the body's forward is +x and its right is -z, so forward and
        // right input together move it toward (+x, -z).
        Enter().player.transform.rotation = Quaternion.Euler(0, 90, 0);
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", 1);
        Frames(60);
        // 60 frames of 1/60 s at 4 per second on each axis give 4 on x and -4 on z, with y
        // unchanged.
        Near(new Vector3(4, 1, -4), house.player.transform.position);
    }

    [Fact]
    public void Sprint_needs_forward_input_the_frame_before_doubles_forward_only_and_lasts_until_release()
    {
        var movement = Enter().player.GetComponent<PlayerMovement>();
        Input.Hold(KeyCode.LeftShift);
        Engine.Frame();
        Input.SetAxis("Vertical", 1);
        // Forward input arrives in this frame while Shift is already held, yet the sprint waits a
        // frame because it needs forward input from the frame before.
        Engine.Frame();
        Assert.False(movement.sprinting);
        Input.SetAxis("Horizontal", 1);
        var from = house.player.transform.position;
        Engine.Frame();
        Assert.True(movement.sprinting);
        // The sprint doubles only the forward speed: 8 per second along +z and 4 sideways, over
        // one frame of 1/60 s.
        Near(from + new Vector3(4, 0, 8) * (1f / 60), house.player.transform.position);
        Input.SetAxis("Vertical", 0);
        Input.Hold(KeyCode.LeftControl);
        // With forward input gone and Control held, the sprint goes on and the crouch is refused.
        Frames(2);
        Assert.True(movement.sprinting);
        Assert.False(movement.crouching);
        Input.Release(KeyCode.LeftShift);
        // The release becomes a key-up in this frame, and that key-up ends the sprint.
        Engine.Frame();
        Assert.False(movement.sprinting);
    }

    [Fact]
    public void Crouch_slows_both_axes_blocks_sprint_and_lasts_until_release()
    {
        var movement = Enter().player.GetComponent<PlayerMovement>();
        Input.Hold(KeyCode.LeftControl);
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", 1);
        Engine.Frame();
        Input.Hold(KeyCode.LeftShift);
        var from = house.player.transform.position;
        Engine.Frame();
        Assert.False(movement.sprinting);
        // A crouch moves 1 per second on each axis, a quarter of the walking 4, and holding Shift
        // meanwhile starts no sprint.
        Near(from + new Vector3(1, 0, 1) * (1f / 60), house.player.transform.position);
        Input.Release(KeyCode.LeftControl);
        Engine.Frame();
        Assert.False(movement.crouching);
    }

    [Fact]
    public void The_mouse_turns_the_camera_and_the_body_with_the_cursor_locked()
    {
        Enter();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Input.SetAxis("Mouse X", 54); // 90 degrees in a frame of 1/60 s at sensitivity 100
        Engine.Frame();
        Near(Vector3.right, house.camera.transform.forward);
        Near(Vector3.right, house.player.transform.forward);
        // The camera is expected 0.5 above the body.
        Near(house.player.transform.position + Vector3.up * 0.5f, house.camera.transform.position);
    }

    [Fact]
    public void Pitch_stops_at_90_either_way_and_crouching_lowers_the_camera()
    {
        Enter();
        // -120 × 100 / 60 = -200 degrees would pitch past straight down; the clamp stops at 90, so
        // the camera looks along -y.
        Input.SetAxis("Mouse Y", -120);
        Engine.Frame();
        Near(new Vector3(0, -1, 0), house.camera.transform.forward);
        // +240 gives +400 degrees from straight down, and the clamp at the other end leaves the
        // camera looking straight up.
        Input.SetAxis("Mouse Y", 240);
        Engine.Frame();
        Near(Vector3.up, house.camera.transform.forward);
        Input.SetAxis("Mouse Y", 0);
        Input.Hold(KeyCode.LeftControl);
        Engine.Frame();
        // When crouched, the camera is expected 4 below the body's position instead of 0.5 above
        // it.
        Near(house.player.transform.position - Vector3.up * 4, house.camera.transform.position);
    }

    [Fact]
    public void A_click_holds_and_pulls_the_key_and_the_next_drops_it()
    {
        Enter();
        // The ray starts inside the player's sphere of radius 1, and a collider that holds the
        // origin is not hit, so the ray reaches the key.
        Click();
        var body = house.key.GetComponent<Rigidbody>();
        Assert.Same(house.key, PickUp.HeldObj);
        Assert.Equal((false, 10f, RigidbodyConstraints.FreezeRotation), (body.useGravity, body.drag, body.constraints));
        Assert.Equal("Hold Area", house.key.transform.parent.name);
        // The pull is (hold area - key) × 150: the hold area at z = 1 and the key at z = 3 give
        // (0, 0, -2) × 150.
        Near(new Vector3(0, 0, -300), body.force);
        Click();
        Assert.Null(PickUp.HeldObj);
        Assert.Equal((true, 1f, RigidbodyConstraints.None), (body.useGravity, body.drag, body.constraints));
        Assert.Null(house.key.transform.parent);
    }

    [Fact]
    public void Only_tagged_bodies_in_range_are_held_and_the_pull_stops_near_the_hold_area()
    {
        Enter();
        // The ray still hits the untagged key, but the key is not taken.
        house.key.tag = "Untagged";
        Click();
        Assert.Null(PickUp.HeldObj);
        house.key.tag = "Pick Up";
        // At z = 6 the sphere's near side is 5.75 ahead, out of reach, while 2.75 was within it.
        house.key.transform.position = new Vector3(0, 1.5f, 6);
        Click();
        Assert.Null(PickUp.HeldObj);
        // At z = 1.05 the key is 0.05 from the hold area, close enough that no pull is added.
        house.key.transform.position = new Vector3(0, 1.5f, 1.05f);
        Click();
        Assert.Same(house.key, PickUp.HeldObj);
        Near(new Vector3(), house.key.GetComponent<Rigidbody>().force);
    }

    [Fact]
    public void Reading_a_note_freezes_time_and_a_second_click_puts_it_back()
    {
        Enter();
        var paperSound = Find("Paper Audio").GetComponent<AudioSource>();
        var image = house.readingPaper.GetComponent<Image>();
        GoTo(20);
        Click();
        Assert.Equal((false, true, true), (house.note.activeSelf, house.readingPaper.activeSelf, Find("Reading Background").activeSelf));
        Assert.Same(house.note.GetComponent<SpriteRenderer>().sprite, image.sprite);
        // Time freezes inside the click's own frame.
        Assert.Equal(0, Time.timeScale);
        Engine.Frame();
        // The paper sound shows one frame after the click.
        Assert.True(paperSound.isPlaying);
        paperSound.Stop();
        Click();
        Assert.Equal((true, false, false), (house.note.activeSelf, house.readingPaper.activeSelf, Find("Reading Background").activeSelf));
        Assert.Null(image.sprite);
        Assert.Equal(1, Time.timeScale);
        Engine.Frame();
        // Closing the note plays the paper sound again.
        Assert.True(paperSound.isPlaying);
    }

    [Fact]
    public void Zones_play_on_every_entry_and_the_key_cue_once_a_pickup()
    {
        Enter();
        for (int i = 0; i < 2; i++)
        {
            house.zone.GetComponent<AudioSource>().Stop();
            // The zone reacts to any collider, here the key's, and plays again on each entry once
            // stopped.
            house.zone.SendMessage("OnTriggerEnter", house.key.GetComponent<Collider>());
            Assert.True(Plays(house.zone));
        }
        var cue = house.key.GetComponent<AudioSource>();
        Click();
        Engine.Frame();
        Assert.True(cue.isPlaying);
        cue.Stop();
        // The key cue has not restarted three frames after it was stopped, so it plays once for
        // each pickup.
        Frames(3);
        Assert.False(cue.isPlaying);
        // The first click drops the key and the second picks it up again, which plays the cue
        // anew.
        Click();
        Engine.Frame();
        Click();
        Engine.Frame();
        Assert.True(cue.isPlaying);
        var detector = house.camera.GetComponent<AudioDetector>();
        detector.StopAudio(cue);
        // PlayAudio with false is expected not to start the cue after StopAudio.
        detector.PlayAudio(cue, false);
        Assert.False(cue.isPlaying);
    }

    [Fact]
    public void The_held_key_in_the_lock_opens_the_door_with_one_cue()
    {
        Enter();
        Click();
        house.keyLock.SendMessage("OnTriggerEnter", house.key.GetComponent<Collider>());
        Near(Find("Place Area").transform.position, house.key.transform.position);
        Assert.Null(PickUp.HeldObj);
        // The door goes and its cue plays on the frame after the key is placed.
        Engine.Frame();
        Assert.False(house.door.activeSelf);
        var cue = Find("Door Audio").GetComponent<AudioSource>();
        Assert.True(cue.isPlaying);
        cue.Stop();
        Frames(2);
        Assert.False(cue.isPlaying);
    }

    [Fact]
    public void Only_the_key_unlocks_and_a_key_not_held_needs_no_drop()
    {
        Enter();
        Touch(house.keyLock);
        Engine.Frame();
        Assert.True(house.door.activeSelf);
        Assert.False(Plays(Find("Door Audio")));
        // The key enters while it is not held, so there is nothing to drop, and the door still
        // opens.
        house.keyLock.SendMessage("OnTriggerEnter", house.key.GetComponent<Collider>());
        Engine.Frame();
        Assert.False(house.door.activeSelf);
    }

    [Fact]
    public void Only_the_players_first_bump_plays_and_spawns_a_plate_per_placement()
    {
        Enter();
        Bump(house.key);
        Assert.False(Plays(house.finalDoor));
        Bump(house.player);
        Assert.True(Plays(house.finalDoor));
        house.finalDoor.GetComponent<AudioSource>().Stop();
        Bump(house.player);
        Assert.False(Plays(house.finalDoor));
        var plates = Engine.Objects.Where(o => o.CompareTag("Plate")).ToList();
        Assert.Equal(2, plates.Count);
        Near(new Vector3(40, 1.5f, 3), plates[0].transform.position);
        Near(new Vector3(41, 1.5f, 3), plates[1].transform.position);
        // The copies keep the prefab's Euler(90, 0, 0), and a positive x angle pitches down, so
        // forward points along -y.
        Near(new Vector3(0, -1, 0), plates[1].transform.forward);
    }

    [Fact]
    public void The_kitchen_cue_waits_for_the_final_door_and_the_player_and_plays_once()
    {
        Enter();
        var kitchen = house.kitchen.GetComponent<BackToTheKitchenAudio>();
        Touch(house.kitchen);
        Assert.False(Plays(house.kitchen));
        Bump(house.player);
        // After the bump, a collider other than the player's still plays nothing and starts no
        // quest.
        house.kitchen.SendMessage("OnTriggerEnter", house.key.GetComponent<Collider>());
        Assert.False(Plays(house.kitchen) || kitchen.PlateQuestStarted);
        Touch(house.kitchen);
        Assert.True(Plays(house.kitchen) && kitchen.PlateQuestStarted);
        house.kitchen.GetComponent<AudioSource>().Stop();
        Touch(house.kitchen);
        Assert.False(Plays(house.kitchen));
    }

    [Fact]
    public void The_final_cue_with_a_plate_frees_the_cursor_and_loads_the_next_scene_once_it_ends()
    {
        Enter();
        Bump(house.player);
        Touch(house.kitchen);
        GoTo(40);
        Click();
        Touch(house.finalQue);
        Assert.True(Plays(house.finalQue));
        var cue = house.finalQue.GetComponent<FinalAudioQue>();
        Frames(3);
        Assert.False(cue.AudioFinished);
        house.finalQue.GetComponent<AudioSource>().Stop();
        Engine.Frame();
        Assert.True(cue.AudioFinished);
        // By the second frame after the stop, the cursor is free and scene 3 is active.
        Engine.Frame();
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void The_final_cue_wants_the_plate_quest_and_a_held_plate()
    {
        Enter();
        // There are three tries, each missing one thing: the plate without the quest, then the
        // quest with the plate dropped by the second click, then the quest with the key held
        // instead of a plate.
        Bump(house.player);
        GoTo(40);
        Click();
        Touch(house.finalQue);
        Touch(house.kitchen);
        Click();
        Touch(house.finalQue);
        GoTo(0);
        Click();
        Touch(house.finalQue);
        Assert.False(Plays(house.finalQue));
    }

    [Fact]
    public void Cutscenes_move_on_only_once_their_video_has_played_and_stopped()
    {
        Assert.Equal(2, PlayThrough(1, Scenes.Cutscene<IntroCutscene>));
        Assert.Equal(0, PlayThrough(3, Scenes.Cutscene<SecondCutscene>));
    }

    static int PlayThrough(int scene, Func<VideoPlayer> build)
    {
        Load(scene);
        var video = build();
        // The scene must not move on while the video has not yet played.
        Frames(3);
        Assert.Equal(scene, SceneManager.GetActiveScene().buildIndex);
        video.Play();
        Engine.Frame();
        video.Stop();
        Frames(2);
        return SceneManager.GetActiveScene().buildIndex;
    }

    [Fact]
    public void The_menu_lists_resolutions_and_sets_the_screen_quality_and_volume()
    {
        var menu = Scenes.Menu();
        Engine.Frame();
        Assert.Equal(new[] { "1280 x 720", "1920 x 1080", "2560 x 1440" }, menu.resolutionDropdown.options);
        // Index 1 is the listed resolution that matches currentResolution, 1920 x 1080.
        Assert.Equal((1, "1920 x 1080"), (menu.resolutionDropdown.value, menu.resolutionDropdown.shown));
        // Fullscreen is set first, and the resolution set after it keeps the false choice.
        menu.SetFullscreen(false);
        menu.SetResolution(2);
        Assert.Equal((2560, 1440, false), (Screen.width, Screen.height, Screen.fullScreen));
        menu.SetQuality(3);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        menu.GetComponent<Slider>().value = 0.5f;
        menu.ChangeVolume();
        Assert.Equal(0.5f, AudioListener.volume);
    }

    [Fact]
    public void The_dropdown_shows_the_first_entry_when_no_resolution_matches()
    {
        var menu = Scenes.Menu();
        // The resolution changes before the first frame, so the menu's Start sees a size that is
        // not in the list.
        Screen.currentResolution = new Resolution { width = 1920, height = 1200 };
        Engine.Frame();
        Assert.Equal((0, "1280 x 720"), (menu.resolutionDropdown.value, menu.resolutionDropdown.shown));
    }

    [Fact]
    public void The_texture_offset_is_time_times_the_scroll_speeds()
    {
        Enter().surface.GetComponent<ScrollTex>().ScrollY = 0.25f;
        Frames(60);
        var offset = house.surface.GetComponent<Renderer>().material.mainTextureOffset;
        // Enter's frame plus 60 more gives 61/60 s, which is above 1.
        Assert.True(Time.time > 1);
        Assert.Equal((Time.time * 0.5f, Time.time * 0.25f), (offset.x, offset.y));
    }
}
