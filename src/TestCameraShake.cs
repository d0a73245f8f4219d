/*
 * Lets a tester trigger camera effects from the keyboard: each of the R, T, Z and U keys logs a
 * message and calls the shared CameraController instance.
 */
using UnityEngine;

public class TestCameraShake : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Z is pressed, since that branch reads its rotation.
    /// </summary>
    public Transform playerObject;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding a key fires once.
        if (Input.GetKeyDown("r"))
        {
            Debug.Log("Getting hit effect;  TestCameraShake Script: pressed 'R' key");
            Vector3 shakeAmount = new Vector3(0f, 0f, 0f);
            Vector3 scaleAmount = new Vector3(1f, 0f, 1f);
            CameraController.instance.ShakeCamera(0.4f, 0.4f, 0.2f, shakeAmount, scaleAmount);
        }
        if (Input.GetKeyDown("t"))
        {
            Debug.Log("Hit enemy effect;  TestCameraShake Script: pressed 'T' key");
            CameraController.instance.ShakeCamera(0.3f, 0.45f);
        }
        if (Input.GetKeyDown("z"))
        {
            Debug.Log("Shoot effect;  TestCameraShake Script: pressed 'Z' key");
            // Hands the player's current rotation to the camera.
            CameraController.instance.ShakeCamera(0.2f, 0f, 0.15f, playerObject.rotation);
        }
        if (Input.GetKeyDown("u"))
        {
            Debug.Log("Pull camera effect;  TestCameraShake Script: pressed 'u' key");
            CameraController.instance.RaiseCamera(0.25f, 0.15f);
        }
    }
}
