/*
 * Plays the closing cue once, when something enters this trigger while the kitchen quest has
 * started and the player holds a Plate-tagged object, and then leaves the scene. LateUpdate waits
 * for the clip to stop. The first stopped frame sets AudioFinished, which CameraMovement uses to
 * unlock the cursor. The next stopped frame loads the following scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalAudioQue : MonoBehaviour
{
    [SerializeField]
    private GameObject controller;
    private PickUpObjects pickUpObjs;
    [SerializeField]
    private LayerMask plateLayer;

    [SerializeField]
    private GameObject backToKitchenQue;
    private BackToTheKitchenAudio backToKitchenScript;

    private AudioSource triggerClip;
    private AudioDetector audioDetect;
    /// <summary>
    /// Set when the cue starts, so LateUpdate does not treat the silent clip before that moment as
    /// finished.
    /// </summary>
    private bool audioPlayed;

    /// <summary>
    /// Never reset, so the cue plays at most once for this component's lifetime.
    /// </summary>
    bool firstAudioPlay = true;

    private bool audioFinished;
    public bool AudioFinished
    {
        get { return audioFinished; }
    }
    private void Start()
    {
        pickUpObjs = controller.GetComponent<PickUpObjects>();
        triggerClip = GetComponent<AudioSource>();
        audioDetect = controller.GetComponent<AudioDetector>();
        backToKitchenScript = backToKitchenQue.GetComponent<BackToTheKitchenAudio>();
    }

    private void LateUpdate()
    {
        // Once the cue has played and stopped, marks it finished (which frees the cursor in the
        // camera's next Update) and loads the next scene in build order a frame later.
        if(triggerClip.isPlaying == false)
        {
            if(audioPlayed == true)
            {
                if(audioFinished == true)
                {
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                }
                audioFinished = true;
            }           
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (backToKitchenScript.PlateQuestStarted == true)
        {
            // The null check must come first, because HeldObj is null whenever nothing is held.
            if (pickUpObjs.HeldObj != null && pickUpObjs.HeldObj.CompareTag("Plate"))
            {
                if (firstAudioPlay == true)
                {
                    audioDetect.PlayAudio(triggerClip, true);
                    audioPlayed = true;
                    firstAudioPlay = false;
                }
            }
        }
        
    }
}
