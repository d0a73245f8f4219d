/*
 * Scrolls the renderer's main texture by nextOffset per second in y, wrapped into 0–1 by
 * Mathf.Repeat, while x is set to yOffset each frame.
 */
using UnityEngine;

public class Water : MonoBehaviour {

    private Renderer waterRenderer;
    public float yOffset;
    public float nextOffset = 0.5f;

	void Start () {
        waterRenderer = this.gameObject.GetComponent<Renderer>();
	}
	
	void Update () {

        float offset = waterRenderer.material.mainTextureOffset.y;
        waterRenderer.material.mainTextureOffset = new Vector2(yOffset, Mathf.Repeat(offset - nextOffset * Time.deltaTime, 1));

    }
}
