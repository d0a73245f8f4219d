using UnityEngine;

public class fanRotation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime gives 1000 degrees per second regardless of frame rate.
        this.transform.Rotate(new Vector3(0, 1000 * Time.deltaTime, 0));
    }
}
