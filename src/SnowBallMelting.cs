/*
 * On each enable, snaps the object to a set local position, then slides it down local z by 0.002
 * per fixed update for 160 steps, ending 0.318 lower.
 */
using System.Collections;
using UnityEngine;

public class SnowBallMelting : MonoBehaviour {

	void OnEnable () {
        this.StartCoroutine("Melt");
	}
	
    private IEnumerator Melt()
    {
        transform.localPosition = new Vector3(0.093f, -0.09f, 0.04f);
        float startX = transform.localPosition.x;
        float startY = transform.localPosition.y;
        float startZ = transform.localPosition.z;

        for (int i = 0; i < 160; i++)
        {
            transform.localPosition = new Vector3(startX, startY, startZ - i*0.002f);
            yield return new WaitForFixedUpdate();
        }
    }
}
