/*
 * Fades a UI Image in whenever the object is enabled, and fades it out before deactivating the
 * object. Each fade takes twelve fixed-update steps. Awake records the Image's starting color and
 * alpha, so both fades keep that RGB and scale only the alpha. The fading flag is raised while a
 * fade runs, cleared when its coroutine finishes, and checked by the click handler.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class BlackFadeGUI : MonoBehaviour, IPointerClickHandler
{
    private Image image;
    private float maxAlpha;
    private Color defaultColor;
 
    public bool enableClickToDisable = true;
    public returnToWhatMenu whatMenu;
    public enum returnToWhatMenu {Main, Play, Friends, Terms}
 
    private void Awake()
    {
        image = GetComponent<Image>();
        defaultColor = image.color;
        maxAlpha = image.color.a;
    }
 
    private void OnEnable()
    {
        FadeIn();
    }
    //-------------------------------------------------
 
    bool fading = false;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!fading && EventSystem.current.IsPointerOverGameObject())
        {
        }
    }
    //-------------------------------------------------
 
    public void FadeIn()
    {
        fading = true;
        if (gameObject.activeInHierarchy)
            StartCoroutine(FadeIn(12));
    }
    //-------------------------------------------------

    public void FadeOut()
    {
        fading = true;
        if (gameObject.activeInHierarchy)
            StartCoroutine(FadeOut(12));
    }
    //-------------------------------------------------

    private IEnumerator FadeIn(float duration)
    {
        for (int i = 0; i < duration; i++)
        {
            // i is an int but duration is a float, so i / duration is float division; with
            // duration 12, step 6 sets alpha to half of maxAlpha and the last step, 11, sets 11/12
            // of it.
            image.color = new Color(defaultColor.r, defaultColor.g, defaultColor.b, (i / duration) * maxAlpha);
            yield return new WaitForFixedUpdate();
        }
        fading = false;
    }
    //-------------------------------------------------
 
    private IEnumerator FadeOut(float duration)
    {
        for (int i = 0; i < duration; i++)
        {
            image.color = new Color(defaultColor.r, defaultColor.g, defaultColor.b, maxAlpha - ((i / duration) * maxAlpha));
            yield return new WaitForFixedUpdate();
        }
        fading = false;
        // Deactivating here means the next SetActive(true) fires OnEnable, which starts FadeIn
        // again.
        gameObject.SetActive(false);
    }
}
