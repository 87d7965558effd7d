// A plain stand-in for Unity's scene manager, UI, video player and TextMesh Pro dropdown, not those modules:
// only the members that the scripts in src/, the example and the tests call.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // As in Unity, a scene loads in the next frame: Engine.Frame ends the frame it was asked in, then swaps it.
    public static class SceneManager
    {
        internal static int active;
        internal static int? pending;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Console.WriteLine($"  ▶ {name} plays"); }
        public void Stop() => isPlaying = false;
    }
}

namespace TMPro
{
    // The options are plain texts; shown is the caption that RefreshShownValue writes.
    public class TMP_Dropdown : UnityEngine.MonoBehaviour
    {
        public List<string> options = new List<string>();
        public int value;
        public string shown;
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> options) => this.options.AddRange(options);
        public void RefreshShownValue() => shown = options[value];
    }
}
