using UnityEngine;

public class arrowRotation : MonoBehaviour {

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Spins about local z at 1000 degrees per second, independent of frame rate.
        transform.Rotate(new Vector3(0, 0, 1000 * Time.deltaTime));

    }
}
