// The host's part of building the game's scenes: the objects that the scripts expect, with their serialized
// fields set as the scenes would set them. The walkthrough (Program.cs) and the tests drive them.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    // Scene 0: the options menu, on a display that offers three resolutions.
    public static OptionsMenu Menu()
    {
        Screen.resolutions = new[] { Size(1280, 720), Size(1920, 1080), Size(2560, 1440) };
        Screen.currentResolution = Size(1920, 1080);
        var menu = new GameObject("Options Menu");
        var options = menu.AddComponent<OptionsMenu>().Set("volumeSlider", menu.AddComponent<Slider>());
        options.resolutionDropdown = menu.AddComponent<TMP_Dropdown>();
        return options;
    }

    static Resolution Size(int width, int height) => new Resolution { width = width, height = height };

    // Scenes 1 and 3: a video with IntroCutscene or SecondCutscene.
    public static VideoPlayer Cutscene<T>() where T : MonoBehaviour, new()
    {
        var video = new GameObject(typeof(T).Name);
        video.AddComponent<T>();
        return video.AddComponent<VideoPlayer>();
    }
}

// Scene 2: the house. The player faces +z; each place the walkthrough visits lies 3 ahead of the camera there.
public class House
{
    public readonly GameObject player, camera, key, keyLock, door, note, readingPaper, zone, finalDoor, kitchen, finalQue, surface;

    public House()
    {
        player = Place("Player", 0, 1, 0, "Player", 1);
        camera = Place("Main Camera", 0, 1.5f, 0);
        var holdArea = Place("Hold Area", 0, 1.5f, 1);
        var readingBackGround = Place("Reading Background", 0, 0, 0);
        readingPaper = Place("Reading Paper", 0, 0, 0);
        key = Place("Key", 0, 1.5f, 3, "Pick Up", 0.25f);
        keyLock = Place("Lock", 10, 1, 0, radius: 0.5f);
        var placeArea = Place("Place Area", 10, 1.2f, 0);
        door = Place("Door", 10, 1, 1, radius: 1);
        note = Place("Note", 20, 1.5f, 3, "Readable", 0.25f);
        zone = Place("Audio Zone", 0, 1, -10, radius: 2);
        finalDoor = Place("Final Door", 30, 1, 5, radius: 1);
        var plate = Place("Plate", 0, 0, 0, "Plate", 0.25f);
        kitchen = Place("Kitchen", 40, 1, -5, radius: 3);
        finalQue = Place("Final Cue", 50, 1, 0, radius: 2);
        surface = Place("Scrolling Surface", 0, 0, 10);

        player.AddComponent<AudioSource>();
        player.AddComponent<PlayerMovement>().mainCamera = camera;
        var look = camera.AddComponent<CameraMovement>().Set("finalQueObj", finalQue);
        look.player = player;
        camera.AddComponent<AudioDetector>();
        camera.AddComponent<PickUpObjects>().Set("holdArea", holdArea.transform)
            .Set("readingBackGround", readingBackGround).Set("readingPaper", readingPaper);
        readingPaper.AddComponent<Image>();
        readingBackGround.SetActive(false);
        readingPaper.SetActive(false);

        key.AddComponent<Rigidbody>();
        Cue<BasicAudioTrigger>(key);
        key.AddComponent<DetectKeyPickUp>().Set("controller", camera);
        keyLock.AddComponent<PlaceObjects>().Set("placeArea", placeArea.transform).Set("key", key).Set("charControl", camera);
        keyLock.AddComponent<OpenDoors>().Set("doorsToDestroy", new List<GameObject> { door });
        Cue<DoorAudio>(new GameObject("Door Audio")).Set("doorLock", keyLock);

        note.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "blank note" };
        Cue<PaperAudio>(new GameObject("Paper Audio"));
        Cue<BasicAudioTrigger>(zone);

        plate.AddComponent<Rigidbody>();
        plate.transform.rotation = Quaternion.Euler(90, 0, 0); // lies flat
        Engine.Objects.Remove(plate); // a prefab is an asset, not part of the scene
        var placements = new[] { Place("Plate Place", 40, 1.5f, 3).transform, Place("Plate Place", 41, 1.5f, 3).transform };
        Cue<FinalDemoDoor>(finalDoor).Set("platePlacements", placements).Set("platePrefab", plate);
        Cue<BackToTheKitchenAudio>(kitchen).Set("finalDoor", finalDoor);
        Cue<FinalAudioQue>(finalQue).Set("backToKitchenQue", kitchen);

        surface.AddComponent<Renderer>();
        surface.AddComponent<ScrollTex>();
    }

    // An object at a place, with a tag and, given a radius, a collider.
    static GameObject Place(string name, float x, float y, float z, string tag = "Untagged", float radius = 0)
    {
        var placed = new GameObject(name) { tag = tag };
        placed.transform.position = new Vector3(x, y, z);
        if (radius > 0)
            placed.AddComponent<Collider>().radius = radius;
        return placed;
    }

    // A cue script with its AudioSource; every controller field points at the camera.
    T Cue<T>(GameObject owner) where T : MonoBehaviour, new()
    {
        owner.AddComponent<AudioSource>();
        return owner.AddComponent<T>().Set("controller", camera);
    }
}
