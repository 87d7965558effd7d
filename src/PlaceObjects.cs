/*
 * When the configured key object enters this trigger, the key is snapped to placeArea's position
 * and rotation, and the player's PickUpObjects is told to drop it if something was held. It then
 * sets isUnlocked, which DoorAudio and OpenDoors poll. Nothing here clears isUnlocked again.
 */
using UnityEngine;

public class PlaceObjects : MonoBehaviour
{
    [SerializeField]
    private Transform placeArea;
    [SerializeField]
    private GameObject key;
    [SerializeField]
    private GameObject charControl;
    [HideInInspector]
    public bool isUnlocked = false;

    private void OnTriggerEnter(Collider collision)
    {
        if(collision.gameObject == key)
        {
            PickUpObjects pickScript = charControl.GetComponent<PickUpObjects>(); 
            // The held state is read before the key is moved, so the drop decision reflects the
            // moment of entry.
            bool objWasHeld = pickScript.isPickedUp;
            key.transform.position = placeArea.position;
            key.transform.rotation = placeArea.rotation;

            if (objWasHeld == true)
            {
                pickScript.DropObject();
            }           

            isUnlocked = true;
        }      
    }
}
