/*
 * Every frame, sets an eye texture offset from the local z position of an eye bone, for objects
 * that need only the eye effect and not the player movement animation. Whenever _animateEyes is
 * set, Update runs the same band lookup as PlayerAnimations.DoEyesAnimation.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayerAnimationsEyesOnly : MonoBehaviour
{
    [SerializeField]
    private Transform _eyesBone;
    [SerializeField]
    private Renderer _eyesMaterial;

    /// <summary>
    /// On by default. Clear it in the inspector to leave the eye texture untouched.
    /// </summary>
    [SerializeField]
    private bool _animateEyes = true;

    
    public void Update()
    {
        if (_animateEyes)
        {
            DoEyesAnimation();
        }
    }
    
   public void DoEyesAnimation()
    {
        // The bands do not overlap, so at most one branch runs per call, and a z value between
        // bands keeps the last offset. Example: z = 0.5 falls in [0.49, 0.51) and sets (0.328,
        // -0.328), the centre of the three-by-three set.
        if (_eyesBone.localPosition.z >= 0.09f && _eyesBone.localPosition.z < 0.11f)
        {
            _eyesMaterial.material.mainTextureOffset = new Vector2(0.000f, 0);
        }
        if (_eyesBone.localPosition.z >= 0.19f && _eyesBone.localPosition.z < 0.21f)
        {
            _eyesMaterial.material.mainTextureOffset = new Vector2(0.328f, 0);
        }
        if (_eyesBone.localPosition.z >= 0.29f && _eyesBone.localPosition.z < 0.31f)
        {
            _eyesMaterial.material.mainTextureOffset = new Vector2(0.656f, 0);
        }
        if (_eyesBone.localPosition.z >= 0.39f && _eyesBone.localPosition.z < 0.41f)
        {
            _eyesMaterial.material.mainTextureOffset = new Vector2(0.000f, -0.328f);
        }
        if (_eyesBone.localPosition.z >= 0.49f && _eyesBone.localPosition.z < 0.51f)
        {
            _eyesMaterial.material.mainTextureOffset = new Vector2(0.328f, -0.328f);
        }
        if (_eyesBone.localPosition.z >= 0.59f && _eyesBone.localPosition.z < 0.61f)
        {
            _eyesMaterial.material.mainTextureOffset = new Vector2(0.656f, -0.328f);
        }
        if (_eyesBone.localPosition.z >= 0.69f && _eyesBone.localPosition.z < 0.71f)
        {
            _eyesMaterial.material.mainTextureOffset = new Vector2(0.000f, -0.656f);
        }
        if (_eyesBone.localPosition.z >= 0.79f && _eyesBone.localPosition.z < 0.81f)
        {
            _eyesMaterial.material.mainTextureOffset = new Vector2(0.328f, -0.656f);
        }
        if (_eyesBone.localPosition.z >= 0.89f && _eyesBone.localPosition.z < 0.91f)
        {
            _eyesMaterial.material.mainTextureOffset = new Vector2(0.656f, -0.656f);
        }
    }    
}
