/*
 * Moves the camera after a target transform by easing toward a close view around the target or a
 * far view around the world origin, and adds a short jolt on top. LateUpdate does the easing each
 * frame, aiming at targetVector + playerVector + offsetVector and then adding shakeVector. While a
 * ZoomIn or ZoomOut coroutine is running, it owns targetVector and offsetVector. Otherwise
 * LateUpdate resets them from isZoomedIn. The Shake and Raise coroutines write shakeVector and set
 * it back to zero when their duration runs out. Nothing moves until SetTarget has been called.
 */
using System.Collections;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private static CameraController _instance;

    public static CameraController instance
    {
        get
        {
            // The instance is looked up in the scene only while the cached reference is null, so
            // later reads reuse the same object.
            if(_instance == null)
            {
                _instance = FindObjectOfType<CameraController>();
            }

            return _instance;
        }
    }

    [SerializeField]
    private float zoomInHeight = 12f;
    [SerializeField]
    private float zoomInOffset = -12f;
    [SerializeField]
    private float zoomOutHeight = 19f;
    [SerializeField]
    private float zoomOutOffset = -17f; 
  
    private Transform target = null;
    
    private Vector3 offsetVector;
    
    private float timer = 0;
    
    private float shake_intensity = 0f;
    private float pull_intensity = 0f;
    private float shake_duration = 0f;
    private float shake_angle;
    private bool shaking = false;
    private Vector3 shakeVector;

    private bool isZoomedIn;

    private Vector3 targetVector;
    private Vector3 playerVector;

    public float zoomDuration = 1f;

    private int zoomDurationFrames
    {
        get
        {
            // This is the zoom length in fixed steps, rounded down. For example, 1 second at a
            // fixed step of 0.02 gives 50 steps.
            return (int)(zoomDuration / Time.fixedDeltaTime);
        }
    }

    private bool zooming = false;

    // Use this for initialization
    private void Start()
    {
        // This replaces the serialized zoomInOffset at startup, so the zoomed-in view runs with
        // -11.
        zoomInOffset = -11f;

        offsetVector = new Vector3(0f, zoomInHeight, zoomInOffset);
        shakeVector = Vector3.zero;
        playerVector = Vector3.zero;
        isZoomedIn = true;
        zooming = false;
    }   
  
    private void LateUpdate()
    {
        if (target != null)
        {
            if (shaking)
            {
                timer += Time.deltaTime;
            }
            // While a zoom coroutine runs, these vectors are left to it so the transition is not
            // overwritten each frame.
            if(!zooming)
            {
                if(isZoomedIn)
                {
                    targetVector = target.position;
                    offsetVector = new Vector3(0f, zoomInHeight, zoomInOffset);
                }
                else
                {
                    targetVector = Vector3.zero;
                    offsetVector = new Vector3(0f, zoomOutHeight, zoomOutOffset);
                }
            }

            playerVector = target.forward * 0.6f;
            // The lerp factor of 0.1 is applied per rendered frame, so easing speed depends on
            // frame rate. The shake is added after the lerp, so it shows at full size in the frame
            // it is applied.
            transform.localPosition = Vector3.Lerp(transform.localPosition, targetVector + playerVector + offsetVector, 0.1f) + shakeVector;
        }
    }    
    public void SetTarget(Transform target)
    {
        this.target = target.transform;
    }

    public void ShakeCamera(float duration, float shake_intensity)
    {
        // With zero positions, Atan2(0, 0) gives an angle of 0. With a pull of 0, only random
        // jitter is applied.
        ShakeCamera(duration, shake_intensity, 0f, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
    }

    public void ShakeCamera(float duration, float shake_intensity, float pull_intensity, Quaternion aimDirection)
    {
        timer = 0;
        // Intensity is scaled down by 10. For example, an intensity of 5 gives up to 0.5 units of
        // jitter on each axis.
        this.shake_intensity = shake_intensity / 10f;
        shake_duration = duration;

        // A negative pull turns the angle by 180 degrees and keeps the magnitude. For example, a
        // yaw of 90 with a pull of -2 gives an angle of 270 degrees and a pull of 2.
        if (pull_intensity < 0)
        {
            this.pull_intensity = pull_intensity * -1f;
            shake_angle = (aimDirection.eulerAngles.y + 180) * Mathf.Deg2Rad;
        }
        else
        {
            this.pull_intensity = pull_intensity;
            shake_angle = aimDirection.eulerAngles.y * Mathf.Deg2Rad;
        }

        // The coroutine is started by name so that StopCoroutine with the same name can end a
        // running shake before a new one begins.
        StopCoroutine("Shake");
        StartCoroutine("Shake");
    }

    public void ShakeCamera(float duration, float shake_intensity, float pull_intensity, Vector3 player_position, Vector3 impact_source_position)
    {
        timer = 0;
        this.shake_intensity = shake_intensity / 10f;
        this.pull_intensity = pull_intensity;
        shake_duration = duration;
        // Atan2(dx, dz) measures the angle from +z toward +x. Shake subtracts sin and cos of this
        // angle, which pushes the camera away from the impact source.
        shake_angle = Mathf.Atan2(impact_source_position.x - player_position.x, impact_source_position.z - player_position.z);

        StopCoroutine("Shake");
        StartCoroutine("Shake");
    }

    public void RaiseCamera(float duration, float pull_intensity)
    {        
        timer = 0;
        shake_intensity = shake_intensity / 10f;
        this.pull_intensity = pull_intensity;
        shake_duration = duration;

        StopCoroutine("Raise");
        StartCoroutine("Raise");                
    }

    private IEnumerator Shake()
    {         
        float elapsed = 0.0f;
        float x, z;
        float percentComplete;
        float damper;

        while (elapsed < shake_duration)
        {
            elapsed += Time.deltaTime;
            
            percentComplete = elapsed / shake_duration;
            // The damper stays at 1 for the first 75% of the duration, then falls linearly to 0.
            // For example, at 87.5% it works out to 1 - (3.5 - 3) = 0.5.
            damper = 1.0f - Mathf.Clamp((4.0f * percentComplete) - 3.0f, 0.0f, 1.0f);
            
            x = Random.value * 2.0f - 1.0f;
            z = Random.value * 2.0f - 1.0f;

            x *= shake_intensity * damper;
            z *= shake_intensity * damper;
            
            if (pull_intensity > 0f)
            {
                // The pull factor is 1 - ln(3p + 1), clamped. It is 1 at the start and reaches 0
                // once p is about 0.57, so the pull fades over just over half the duration.
                x -= (1 - Mathf.Clamp(Mathf.Log(percentComplete * 3f + 1), 0f, 1f)) * Mathf.Sin(shake_angle) * pull_intensity;
                z -= (1 - Mathf.Clamp(Mathf.Log(percentComplete * 3f + 1), 0f, 1f)) * Mathf.Cos(shake_angle) * pull_intensity;
            }

            shakeVector = new Vector3(x, 0f, z);

            yield return null;
        }

        // Clearing the offset here stops a finished shake from leaving the camera displaced.
        shakeVector = Vector3.zero;
    }
        
    public void ZoomInCamera()
    {
        // isZoomedIn is set first, so LateUpdate keeps the zoomed-in layout once the coroutine
        // clears zooming.
        isZoomedIn = true;
        StartCoroutine(ZoomIn());        
    }

    private IEnumerator ZoomIn()
    {
        zooming = true;
        Vector3 currentTarget;
        Vector3 startTargetVector = targetVector;

        // Each step waits for a fixed update. percentComplete goes from 0 up to (n-1)/n, and
        // LateUpdate supplies the final values once zooming is false.
        for (int i = 0; i < zoomDurationFrames; ++i)
        {
            float percentComplete = (float)i / zoomDurationFrames;

            offsetVector = new Vector3(0, 
                (zoomOutHeight * (1 - percentComplete)) + (zoomInHeight * percentComplete), 
                (zoomOutOffset * (1 - percentComplete)) + (zoomInOffset * percentComplete));

            currentTarget = target.position;
            // Blending toward the target's live position keeps the zoom on a target that moves
            // during the transition.
            targetVector = Vector3.Lerp(startTargetVector, currentTarget, percentComplete);

            yield return new WaitForFixedUpdate();
        }

        zooming = false;
    }

    public void ZoomOutCamera()
    {
        isZoomedIn = false;
        StartCoroutine(ZoomOut());       
    }

    private IEnumerator ZoomOut()
    {
        zooming = true;
        Vector3 currentTarget = Vector3.zero;
        Vector3 startTargetVector = targetVector;

        for (int i = 0; i < zoomDurationFrames; ++i)
        {
            float percentComplete = (float)i / zoomDurationFrames;
            offsetVector = new Vector3(0,
                (zoomInHeight * (1 - percentComplete)) + (zoomOutHeight * percentComplete),
                (zoomInOffset * (1 - percentComplete)) + (zoomOutOffset * percentComplete));

            // currentTarget stays at the origin, so the view drifts to the centre of the world
            // rather than following the target.
            targetVector = Vector3.Lerp(startTargetVector, currentTarget, percentComplete);

            yield return new WaitForFixedUpdate();
        }

        zooming = false;
    }

    private IEnumerator Raise()
    {
        float elapsed = 0.0f;
        float direction = 1f;

        if (pull_intensity < 0)
        {
            direction = -1f;
        }

        while (elapsed < shake_duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / shake_duration;
            // Uses the same fade curve as Shake: full strength for the first three quarters, then
            // linear down to 0.
            float damper = 1.0f - Mathf.Clamp((4.0f * percentComplete) - 3.0f, 0.0f, 1.0f);

            float y = Random.value * 2.0f - 1.0f;
            y *= shake_intensity * damper;

            if (pull_intensity > 0f)
            {
                y += (direction) * (1f - Mathf.Clamp(Mathf.Log(percentComplete * 3f + 1), 0f, 1f)) * pull_intensity;
            }
            else
            {
                pull_intensity = pull_intensity * -1f;
                y -= (direction) * (1f - Mathf.Clamp(Mathf.Log(percentComplete * 3f + 1), 0f, 1f)) * pull_intensity;
            }

            // Only the vertical axis is displaced, unlike the horizontal offset written by Shake.
            shakeVector = new Vector3(0f, y, 0f);

            yield return null;
        }

        shakeVector = Vector3.zero;
    }
}
