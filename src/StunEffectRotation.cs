using UnityEngine;

public class StunEffectRotation : MonoBehaviour {

    Vector3 rot;

	// Use this for initialization
	void Start () {
        rot = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
        rot.y += Time.deltaTime * 260;
        transform.eulerAngles = rot;
	}
}
