/*
 * On the first collision with a Player-tagged object, the door plays its clip and spawns one copy
 * of platePrefab at each placement transform. ActivatedFinalDoor returns firstAudioPlay, so it
 * reads true until that collision and false afterwards, and BackToTheKitchenAudio acts only once
 * it is false.
 */
using UnityEngine;

public class FinalDemoDoor : MonoBehaviour
{
    [SerializeField]
    private GameObject controller;

    private AudioSource triggerClip;
    private AudioDetector audioDetect;

    [SerializeField]
    private Transform[] platePlacements;

    [SerializeField]
    private GameObject platePrefab;
    public bool ActivatedFinalDoor
    {
        get { return firstAudioPlay; }
    }

    bool firstAudioPlay = true;

    private void Start()
    {
        triggerClip = GetComponent<AudioSource>();
        audioDetect = controller.GetComponent<AudioDetector>();
    }

    private void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            if (firstAudioPlay == true)
            {
                // The flag is cleared before playing and spawning, so any later collision does
                // nothing.
                firstAudioPlay = false;
                audioDetect.PlayAudio(triggerClip, true);
                SpawnPlates();
                Debug.Log("Player Collided");
            }
        }
    }

    void SpawnPlates()
    {
        foreach (Transform placement in platePlacements)
        {
            // Each copy takes the placement's position but the prefab's own rotation; an empty
            // placement array spawns nothing.
            Instantiate(platePrefab, placement.position, platePrefab.transform.rotation);
        }
    }
}
