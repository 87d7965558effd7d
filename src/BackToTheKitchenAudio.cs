/*
 * Plays this object's clip once, when a Player-tagged collider enters its trigger after the final
 * door's ActivatedFinalDoor property has turned false. That property reads false only after the
 * player has collided with the door.
 */
using UnityEngine;

public class BackToTheKitchenAudio : MonoBehaviour
{
    [SerializeField]
    private GameObject controller;
    private bool plateQuestStarted;
    [SerializeField]
    private GameObject finalDoor;
    private FinalDemoDoor finalDoorScript;
    public bool PlateQuestStarted
    {
        get { return plateQuestStarted; }
    }

    private AudioSource triggerClip;
    private AudioDetector audioDetect;
    private void Start()
    {
        finalDoorScript = finalDoor.GetComponent<FinalDemoDoor>();
        triggerClip = GetComponent<AudioSource>();
        audioDetect = controller.GetComponent<AudioDetector>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && finalDoorScript.ActivatedFinalDoor == false && plateQuestStarted == false)
        {
            audioDetect.PlayAudio(triggerClip, true);
            // This latch blocks replays. FinalAudioQue reads it through PlateQuestStarted before
            // allowing its own cue.
            plateQuestStarted = true;
        }
    }
}
