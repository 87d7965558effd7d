/*
 * Handles left-click interaction. With nothing held, a click either closes an open reading view or
 * raycasts forward up to pickUpRange and tries to pick up what it hits; a click while holding
 * drops the object. Held rigidbodies are parented to holdArea, lose gravity, get high drag and are
 * pulled toward holdArea by force each LateUpdate. A Readable object is hidden while its sprite is
 * shown on a UI image and time is paused. Other scripts read HeldObj, isPickedUp and IsReading,
 * and PlaceObjects calls DropObject directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickUpObjects : MonoBehaviour
{
    [SerializeField]
    private Transform holdArea;
    [SerializeField]
    private float pickUpRange = 5f;
    [SerializeField]
    private float pickUpForce = 150f;  

    private GameObject heldObj;
    private Rigidbody heldObjRB;

    [HideInInspector]
    public bool isPickedUp = false;

    [SerializeField]
    GameObject readingBackGround;

    [SerializeField]
    GameObject readingPaper;

    bool isReading;
    public bool IsReading
    {
        get { return isReading; }
    }

    GameObject readObj;

    public GameObject HeldObj
    {
        get { return heldObj; }
    }

    private void LateUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (heldObj == null)
            {
                if (isReading == true)
                {
                    readingBackGround.SetActive(false);
                    readingPaper.SetActive(false);
                    isReading = false;
                    // Restores normal time, undoing the pause set when reading started.
                    Time.timeScale = 1;

                    // Shows the readable object in the world again, since opening it hid it.
                    readObj.SetActive(true);

                    readingPaper.GetComponent<Image>().sprite = null;
                }                    
                else
                {
                    RaycastHit hit;

                    if (Physics.Raycast(transform.position, transform.forward, out hit, pickUpRange))
                    {
                        PickUpObject(hit.transform.gameObject);
                        isPickedUp = true;
                    }
                }
            }
            else
            {
                if (isPickedUp == true)
                {
                    DropObject();
                    isPickedUp = false;
                }
            }
        }

        // Runs every frame, not only on clicks, so the held object keeps being pulled toward
        // holdArea.
        if (heldObj != null)
        {
            MoveObject();
        }
    }

    /// <summary>
    /// Restores gravity, sets drag to 1 and unfreezes rotation, then unparents the object and
    /// clears heldObj so LateUpdate stops pulling it. It does not change isPickedUp; callers manage
    /// that flag.
    /// </summary>
    public void DropObject()
    {
        heldObjRB.useGravity = true;
        heldObjRB.drag = 1;
        heldObjRB.constraints = RigidbodyConstraints.None;

        heldObjRB.transform.parent = null;
        heldObj = null;
    }

    void MoveObject()
    {
        // The force is proportional to the offset: 0.5 units away with the default pickUpForce of
        // 150 gives a force of 75 toward holdArea. Within 0.1 units no force is added.
        if (Vector3.Distance(heldObj.transform.position, holdArea.position) > 0.1f)
        {
            Vector3 moveDir = (holdArea.position - heldObj.transform.position);
            heldObjRB.AddForce(moveDir * pickUpForce);
        }
    }

    void PickUpObject(GameObject pickObj)
    {
        // Only rigidbodies tagged Pick Up or Plate are held. Readable is checked separately, so a
        // readable object needs no rigidbody.
        if (pickObj.GetComponent<Rigidbody>())
        {
            if(pickObj.tag == "Pick Up" || pickObj.tag == "Plate")
            {
                heldObjRB = pickObj.GetComponent<Rigidbody>();
                heldObjRB.useGravity = false;
                heldObjRB.drag = 10;
                // High drag damps overshoot as the force pulls the object in, and frozen rotation
                // stops it from tumbling while held.
                heldObjRB.constraints = RigidbodyConstraints.FreezeRotation;

                heldObjRB.transform.parent = holdArea;
                heldObj = pickObj;
            }            
        }
        if (pickObj.tag == "Readable")
        {
            readingBackGround.SetActive(true);
            readingPaper.SetActive(true);
            isReading = true;
            // A timeScale of 0 halts physics and all motion scaled by Time.deltaTime until the
            // view is closed.
            Time.timeScale = 0f;
            readObj = pickObj;
            readObj.SetActive(false);
            // The readable object must have a SpriteRenderer; its sprite is what the reading paper
            // displays.
            readingPaper.GetComponent<Image>().sprite = readObj.GetComponent<SpriteRenderer>().sprite;                
        }
    }
}
