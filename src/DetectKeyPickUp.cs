/*
 * Calls BasicAudioTrigger.OnKeyPickUp once each time the controller's PickUpObjects reports this
 * object as held. It rearms whenever nothing is picked up.
 */
using UnityEngine;

public class DetectKeyPickUp : MonoBehaviour
{
    [SerializeField]
    private GameObject controller;

    private PickUpObjects pickUpObj;
    private BasicAudioTrigger basicAudioTrig;

    bool onPickUp = true;
    private void Start()
    {
        pickUpObj = controller.GetComponent<PickUpObjects>();
        basicAudioTrig = GetComponent<BasicAudioTrigger>();
    }

    // Update is called once per frame
    void Update()
    {
        // onPickUp works as a latch: once it fires it becomes false, so this comparison with a
        // true isPickedUp fails until the reset below sets it back.
        if (pickUpObj.isPickedUp == onPickUp)
        {
            if (pickUpObj.HeldObj == gameObject)
            {
                basicAudioTrig.OnKeyPickUp();
                onPickUp = false;
            }
        }

        if (pickUpObj.isPickedUp == false)
        {
            onPickUp = true;
        }
    }
}
