/*
 * Drives a first-person camera. Each LateUpdate it places itself at the player's position, lowered
 * while crouching. It turns mouse input into pitch and yaw, and yaws the player body by the same
 * amount. Update copies the crouch flag from PlayerMovement and unlocks the cursor once
 * FinalAudioQue reports its audio finished.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public float mouseSensitivity = 100f;
    [SerializeField]
    private float crouchDisplacement = 4f;
    public GameObject player;
    private Transform playerBody;
    private PlayerMovement script;

    float xRotation;
    float yRotation;
    bool crouching;

    [SerializeField]
    private GameObject finalQueObj;
    private FinalAudioQue finalQueScript;
    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        script = player.GetComponent<PlayerMovement>();
        finalQueScript = finalQueObj.GetComponent<FinalAudioQue>();
    }

    private void Update()
    {
        crouching = script.crouching;
        if (finalQueScript.AudioFinished == true)
        {
            Cursor.lockState = CursorLockMode.None;
        }
    }

    private void LateUpdate()
    {
        playerBody = player.transform;

        transform.position = new Vector3(playerBody.position.x, playerBody.position.y + 0.5f, playerBody.position.z);

        if (crouching == true)
        {
           // When crouching, the camera sits crouchDisplacement below the player's origin instead
           // of 0.5 above; with the default 4, that is 4.5 units lower.
           transform.position = new Vector3(playerBody.position.x, playerBody.position.y - crouchDisplacement, playerBody.position.z);
        }

        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

        xRotation -= mouseY;
        // Pitch is held within -90 to 90 degrees, so looking up or down cannot flip the view over.
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        yRotation += mouseX;
        transform.rotation = Quaternion.Euler(xRotation, yRotation, 0f);

        // PlayerMovement translates in local space, so rotating the body by the same mouseX keeps
        // walking directions aligned with where the camera faces.
        playerBody.Rotate(Vector3.up * mouseX);
    }
}
