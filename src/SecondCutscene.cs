/*
 * Loads scene 0 once this object's VideoPlayer has been seen playing and has then stopped.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class SecondCutscene : MonoBehaviour
{
    private VideoPlayer secondCutscene;
    /// <summary>
    /// This flag blocks the scene change during the frames before playback begins, when isPlaying
    /// is still false.
    /// </summary>
    bool videoHasPlayed;
    void Start()
    {
        secondCutscene = GetComponent<VideoPlayer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (secondCutscene.isPlaying)
        {
            videoHasPlayed = true;
        }

        if (!secondCutscene.isPlaying && videoHasPlayed)
        {
            SceneManager.LoadScene(0);
        }
    }
}
