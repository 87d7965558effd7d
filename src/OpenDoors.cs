/*
 * Deactivates every object in doorsToDestroy on the frame the sibling PlaceObjects reports
 * isUnlocked, once per unlock. readyToOpen returns to true while the lock reads false. The objects
 * are hidden with SetActive(false), not destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenDoors : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> doorsToDestroy;

    private PlaceObjects placeObjs;
    bool readyToOpen = true;
    public bool ReadyToOpen
    {
        get { return readyToOpen; }
    }

    private void Start()
    {
        placeObjs = GetComponent<PlaceObjects>();
    }

    private void Update()
    {
        if (placeObjs.isUnlocked == true)
        {
            // Keeps the loop to a single pass per unlock instead of one every frame.
            if (readyToOpen == true)
            {
                foreach (GameObject obj in doorsToDestroy)
                {
                    obj.SetActive(false);
                }
                readyToOpen = false;
            }
        }

        if(placeObjs.isUnlocked == false)
        {
            readyToOpen = true;
        }
    }
}
