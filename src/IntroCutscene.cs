/*
 * Loads the next scene in build order once this object's VideoPlayer has been seen playing and has
 * then stopped.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class IntroCutscene : MonoBehaviour
{
    private VideoPlayer firstCutscene;
    /// <summary>
    /// This flag prevents a scene change during the frames before playback starts, when isPlaying
    /// is still false.
    /// </summary>
    bool videoHasPlayed;
    private void Start()
    {
        firstCutscene = GetComponent<VideoPlayer>();
    }
    void Update()
    {
        if (firstCutscene.isPlaying)
        {
            videoHasPlayed = true;
        }

        if (!firstCutscene.isPlaying && videoHasPlayed)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
