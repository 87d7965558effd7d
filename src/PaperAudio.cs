/*
 * Plays this object's clip through the controller's AudioDetector each time PickUpObjects changes
 * its reading state, once when reading begins and again when it ends. onPickUp remembers the last
 * state seen, so each change plays the clip once rather than every frame.
 */
using UnityEngine;

public class PaperAudio : MonoBehaviour
{
    [SerializeField]
    private GameObject controller;
    private PickUpObjects pickUpObjs;

    private AudioSource triggerClip;
    private AudioDetector audioDetect;

    bool onPickUp = true;

    private void Start()
    {
        pickUpObjs = controller.GetComponent<PickUpObjects>();
        triggerClip = GetComponent<AudioSource>();
        audioDetect = controller.GetComponent<AudioDetector>();
    }
    void Update()
    {
        if (pickUpObjs.IsReading == true)
        {
            if(onPickUp == true)
            {
                onPickUp = false;
                audioDetect.PlayAudio(triggerClip, true);
            }
        }

        if (pickUpObjs.IsReading == false)
        {
            if(onPickUp == false)
            {
                onPickUp = true;
                audioDetect.PlayAudio(triggerClip, true);
            }
        }
    }
}
