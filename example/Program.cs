// The start: does the host's part for the game's four scenes in build order, feeds the player's input, sends
// the trigger and collision messages (the stand-in detects no contacts) and prints what the scripts do.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

Console.WriteLine("Scene 0, the menu");
var menu = Scenes.Menu();
// Engine.Frame runs Start on each new active script before any Update, so the dropdown is printed
// only after this first frame has filled it.
Engine.Frame();
Console.WriteLine($"  resolutions: {string.Join(", ", menu.resolutionDropdown.options)}; shown: {menu.resolutionDropdown.shown}");
// Index 2 picks the third of the three resolutions that Scenes.Menu offers, 2560 x 1440.
menu.SetResolution(2);
menu.SetQuality(3);
menu.SetFullscreen(false);
// ChangeVolume takes its value from the slider, so the slider has to be set first; 0.5 then shows
// as the listener volume.
menu.GetComponent<Slider>().value = 0.5f;
menu.ChangeVolume();
Console.WriteLine($"  screen {Screen.width} x {Screen.height}, fullscreen {Screen.fullScreen}, " +
    $"quality {QualitySettings.GetQualityLevel()}, volume {AudioListener.volume}");
SceneManager.LoadScene(1); // the menu's start button
// The load only marks the scene as pending; it takes effect at the end of a frame, which
// UntilLoaded runs.
UntilLoaded();

Console.WriteLine("Scene 1, the intro");
Play(Scenes.Cutscene<IntroCutscene>());

Console.WriteLine("Scene 2, the house");
// The house is built only after the load has happened, because a load empties Engine.Objects at
// the end of its frame and would drop these objects.
var house = new House();
var player = house.player.transform;
var playerCollider = house.player.GetComponent<Collider>();
// This first frame runs Start on the house scripts; the cursor printed next shows the lock that
// results.
Engine.Frame();
Console.WriteLine($"  cursor {Cursor.lockState}");
Input.SetAxis("Vertical", 1);
Frames(60, "walks 1 s");
// Vertical stays at 1 while Shift is held, because a sprint starts only when forward input is
// already there.
Input.Hold(KeyCode.LeftShift);
Frames(60, "sprints 1 s");
Input.Release(KeyCode.LeftShift);
Input.Hold(KeyCode.LeftControl);
Frames(60, "crouches 1 s");
Input.Release(KeyCode.LeftControl);
Input.SetAxis("Vertical", 0);
Input.SetAxis("Mouse X", 0.6f);
Input.SetAxis("Mouse Y", 0.3f);
Frames(60, "looks right and up");
Input.SetAxis("Mouse X", -0.6f);
Input.SetAxis("Mouse Y", -0.3f);
Frames(60, "looks ahead again");
Input.SetAxis("Mouse X", 0);
Input.SetAxis("Mouse Y", 0);

Console.WriteLine("  enters the audio zone");
// SendMessage calls OnTriggerEnter on every component of the zone that has one.
house.zone.SendMessage("OnTriggerEnter", playerCollider);
Console.WriteLine("  aims at the key and clicks");
// At x = 0 the camera sits at (0, 1.5, 0) and the key at (0, 1.5, 3), so the ray along +z meets
// the key's 0.25 sphere 2.75 ahead.
GoTo(0);
Click();
// Forces are cleared at the start of every frame, so the pull printed next is the one added in
// this frame.
Engine.Frame();
Console.WriteLine($"  holds {PickUp().HeldObj.name}, pulled with {house.key.GetComponent<Rigidbody>().force}");
Console.WriteLine("  carries the key into the lock");
house.key.transform.position = house.keyLock.transform.position;
// Both sides get the message: the lock with the key's collider, and the key with the lock's.
house.keyLock.SendMessage("OnTriggerEnter", house.key.GetComponent<Collider>());
house.key.SendMessage("OnTriggerEnter", house.keyLock.GetComponent<Collider>());
Engine.Frame();
Console.WriteLine($"  key at {house.key.transform.position}, held: {PickUp().HeldObj != null}, door active: {house.door.activeSelf}");

Console.WriteLine("  clicks the note");
GoTo(20);
Click();
Console.WriteLine($"  reading {house.readingPaper.GetComponent<Image>().sprite.name}, timeScale {Time.timeScale}");
// With timeScale 0 this frame's deltaTime is 0, so nothing driven by time moves while the note is
// read.
Engine.Frame();
Click();
Console.WriteLine($"  closed: timeScale {Time.timeScale}, note active: {house.note.activeSelf}");
Engine.Frame();

Console.WriteLine("  bumps the final door");
house.finalDoor.SendMessage("OnCollisionEnter", new Collision { gameObject = house.player });
// Only copies carry the tag here, because the plate prefab was taken out of Engine.Objects when
// the house was built.
foreach (var plate in Engine.Objects.Where(o => o.CompareTag("Plate")))
    Console.WriteLine($"  {plate.name} at {plate.transform.position}");
Console.WriteLine("  enters the kitchen");
house.kitchen.SendMessage("OnTriggerEnter", playerCollider);
// The ray meets the plate placed at (40, 1.5, 3); the one at x = 41 lies 1 to the side of the ray,
// beyond its 0.25 radius.
GoTo(40);
Click();
Console.WriteLine($"  holds {PickUp().HeldObj.name}; enters the final trigger");
house.finalQue.SendMessage("OnTriggerEnter", playerCollider);
Engine.Frame();
Console.WriteLine($"  texture offset {house.surface.GetComponent<Renderer>().material.mainTextureOffset}");
house.finalQue.GetComponent<AudioSource>().Stop(); // the clip has played out
UntilLoaded();
Console.WriteLine($"  cursor {Cursor.lockState}");

Console.WriteLine("Scene 3, the second cutscene");
Play(Scenes.Cutscene<SecondCutscene>());

PickUpObjects PickUp() => house.camera.GetComponent<PickUpObjects>();

void Frames(int count, string what)
{
    // Each frame uses the default 1/60 s, so 60 frames make one second of input.
    for (int i = 0; i < count; i++)
        Engine.Frame();
    Console.WriteLine($"  {what}: player at {player.position}, rotation {player.rotation}; " +
        $"camera at {house.camera.transform.position}, rotation {house.camera.transform.rotation}");
}

// Puts the player at x, with what it goes for 3 ahead of the camera.
void GoTo(float x)
{
    player.position = new Vector3(x, 1, 0);
    Engine.Frame();
}

void Click()
{
    // The click shows as a press only in the next frame, which runs here.
    Input.Click();
    Engine.Frame();
}

// Plays a cutscene's video for a while, then lets it end.
static void Play(VideoPlayer video)
{
    // This frame comes first so that the cutscene's Start runs before the video plays.
    Engine.Frame();
    video.Play();
    for (int i = 0; i < 90; i++)
        Engine.Frame();
    // Once the video is stopped, the cutscene can load the next scene, and UntilLoaded waits for
    // that.
    video.Stop();
    UntilLoaded();
}

static void UntilLoaded()
{
    int scene = SceneManager.GetActiveScene().buildIndex;
    // Ten frames are allowed; because each Frame applies a pending scene at its end, the loop
    // stops right after the frame that switched.
    for (int i = 0; i < 10 && SceneManager.GetActiveScene().buildIndex == scene; i++)
        Engine.Frame();
    if (SceneManager.GetActiveScene().buildIndex == scene)
        throw new Exception($"scene {scene} did not move on");
}
