using System.Collections.Generic;
using UnityEngine;

public class OpenDoors : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> doorsToDestroy;

    private PlaceObjects placeObjs;
    bool onPickUp = true;
    public bool OnPickUp
    {
        get { return onPickUp; }
    }

    private void Start()
    {
        placeObjs = GetComponent<PlaceObjects>();
    }

    private void Update()
    {
        // Disables every listed door once per unlock. They are deactivated, not destroyed, and
        // this rearms if the lock reports locked again.
        if (placeObjs.isUnlocked == true)
        {
            if (onPickUp == true)
            {
                foreach (GameObject obj in doorsToDestroy)
                {
                    obj.SetActive(false);
                }
                onPickUp = false;
            }
        }

        if(placeObjs.isUnlocked == false)
        {
            onPickUp = true;
        }
    }
}
