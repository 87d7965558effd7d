/*
 * Plays the given AudioSource only when activated is true, and stops it unconditionally.
 */
using UnityEngine;

public class AudioDetector : MonoBehaviour
{
    public void PlayAudio(AudioSource clip, bool activated)
    {
        if (activated == true)
        {
            clip.Play();
        }
    }

    public void StopAudio(AudioSource clip)
    {
        clip.Stop();
    }
}
