using UnityEngine;

/// <summary>
/// Scrolls its content upward at 20 local units per second, restarting from y = 0 each time it is
/// enabled.
/// </summary>
public class Credits : MonoBehaviour {


	// Use this for initialization
	void OnEnable () {
        transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
	}
	
	// Update is called once per frame
	void Update () {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + Time.deltaTime*20, transform.localPosition.z);
	}
}
