/*
 * Polls the door lock's PlaceObjects each frame and plays this object's clip once when isUnlocked
 * becomes true. cuePlayed is cleared whenever the lock reads locked, so a later unlock would play
 * the clip again.
 */
using UnityEngine;

public class DoorAudio : MonoBehaviour
{
    [SerializeField]
    private GameObject controller;
    [SerializeField]
    private GameObject doorLock;
    bool cuePlayed;    
   
    private AudioSource triggerClip;
    private AudioDetector audioDetect;
    private PlaceObjects placeObjs;
    private OpenDoors openDoors;
    private void Start()
    {
        triggerClip = GetComponent<AudioSource>();
        audioDetect = controller.GetComponent<AudioDetector>();
        placeObjs = doorLock.GetComponent<PlaceObjects>();
        openDoors = doorLock.GetComponent<OpenDoors>();
    }

    private void Update()
    {
        if(placeObjs.isUnlocked == true)
        {
            // Without this check the clip would restart every frame while the lock stays unlocked.
            if(cuePlayed == false)
            {
                audioDetect.PlayAudio(triggerClip, true);
                cuePlayed = true;
            }
        }

        if (placeObjs.isUnlocked == false)
        {
            cuePlayed = false;
        }
    }
}
