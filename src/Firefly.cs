/*
 * Drifts a firefly in a random walk and removes it after a random lifetime. Start launches the
 * timed coroutine and seeds a small velocity. FixedUpdate nudges and clamps that velocity on each
 * physics step. The coroutine plays the hide animation, zeroes the child particle lifetime, then
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class Firefly : MonoBehaviour {

	[HideInInspector]
	public Vector3 movementVector;

	// Use this for initialization
	void Start () {
		StartCoroutine ("DestroyAfterTime");

		movementVector = Vector3.zero;
		movementVector.x = Random.Range (-0.01f, 0.01f);
		movementVector.y = Random.Range (-0.01f, 0.01f);
	}

	void FixedUpdate ()
	{
		movementVector = new Vector3 (movementVector.x + Random.Range (-0.002f, 0.002f), movementVector.y + Random.Range (-0.002f, 0.002f), 0);

		// Each axis stays within ±0.025 units per physics step, however many nudges accumulate.
		movementVector = new Vector3 (Mathf.Clamp (movementVector.x, -0.025f, 0.025f), Mathf.Clamp (movementVector.y, -0.025f, 0.025f), 0);
		transform.position += movementVector;
	}

	IEnumerator DestroyAfterTime ()
	{
		yield return new WaitForSeconds (Random.Range (3f, 13f));
		GetComponent<Animator>().SetTrigger("Hide");
		transform.GetChild (0).GetComponent<ParticleSystem> ().startLifetime = 0;

		Destroy (gameObject, 1.2f);
	}

}
