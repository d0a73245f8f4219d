using UnityEngine;

/// <summary>
/// Walks the tutorial's slow loris back and forth along x from where it starts.
/// </summary>
public class SlowLorisMovement : MonoBehaviour {
    [SerializeField] private float distance = 2f;
    [SerializeField] private float speed = 1f;

    private Vector3 start;
    private float direction = 1f;

    private void Awake() {
        start = transform.position;
    }

    private void FixedUpdate() {
        Vector3 position = transform.position + Vector3.right * direction * speed * Time.fixedDeltaTime;
        if (Mathf.Abs(position.x - start.x) >= distance) {
            direction = -direction;
        }

        transform.position = position;
    }
}
