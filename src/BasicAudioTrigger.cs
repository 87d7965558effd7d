/*
 * Plays this object's AudioSource through the controller's AudioDetector, either when OnKeyPickUp
 * is called or when a collider enters its trigger.
 */
using UnityEngine;

public class BasicAudioTrigger : MonoBehaviour
{
    [SerializeField]
    private GameObject controller;

    private AudioSource triggerClip;
    private AudioDetector audioDetect;
    
    private void Start()
    {
        triggerClip = GetComponent<AudioSource>();
        audioDetect = controller.GetComponent<AudioDetector>();
    }
    public void OnKeyPickUp()
    {
        audioDetect.PlayAudio(triggerClip, true);
    }
    private void OnTriggerEnter(Collider other)
    {
        // There is no tag or once-only check, so every entering collider restarts the clip.
        audioDetect.PlayAudio(triggerClip, true);
    }
}
