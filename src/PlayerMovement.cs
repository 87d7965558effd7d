using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed = 4f;
    [SerializeField]
    private float crouchMultiplier = 0.25f;
    [SerializeField]
    private float sprintMultiplier = 2f;

    public GameObject mainCamera;
    [HideInInspector]
    public bool crouching;
    [HideInInspector]
    public bool sprinting;

    float vInput;
    float hInput;

    AudioDetector audioDetect;
    AudioSource triggerClip;

    // Start is called before the first frame update
    void Start()
    {
        audioDetect = mainCamera.GetComponent<AudioDetector>();
        triggerClip = gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        //movement script
        vInput = Input.GetAxis("Vertical") * moveSpeed * IsCrouched() * IsSprinting();
        hInput = Input.GetAxis("Horizontal") * moveSpeed;

        // Forward speed uses both crouch and sprint, sideways only crouch. With defaults, crouched
        // forward is 4 * 0.25 = 1 and sprinting is 4 * 2 = 8.
        Vector3 forwardMovement = Vector3.forward * vInput * Time.deltaTime;
        Vector3 rightMovement = Vector3.right * hInput * IsCrouched() * Time.deltaTime;

        transform.Translate(forwardMovement);
        transform.Translate(rightMovement);       
    }

    public float IsCrouched()
    {
        // Crouch starts only when not sprinting and lasts until the key is released.
        if (Input.GetKey(KeyCode.LeftControl) && sprinting == false)
        {
            crouching = true;
        }

        if (Input.GetKeyUp(KeyCode.LeftControl))
        {
            crouching = false;
        }

        return (crouching ? crouchMultiplier : 1); //if crouching is true the value is crouchmulitplier and if crouching is false the value is 1        
    }

    public float IsSprinting()
    {
        // Sprint needs forward input, no crouch, and ends only on key release. vInput here still
        // holds the previous frame's value.
        if (Input.GetKey(KeyCode.LeftShift) && crouching == false && vInput > 0)
        {
            sprinting = true;
        }

        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            sprinting = false;
        }

        return (sprinting ? sprintMultiplier : 1); //if sprinting is true the value is sprintMultiplier and if sprinting is false the value is 1
    }
}
