/*
 * Runs a fixed timeline as soon as the object starts. The fuse shows for 1 s, then the fuse
 * particles begin shrinking. After 2 more seconds the fuse gives way to smoke, and 1 s later the
 * model hides and the explosion shows. A final 1.98 s later the whole object is deactivated, about
 * 5.98 s in all.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// GiantBomb model phases in its lifetime
/// </summary>
public class GiantBombPhases : MonoBehaviour
{
    [SerializeField] private GameObject fuseEffect;
    [SerializeField] private GameObject fuseSmoke;

    [SerializeField] private GameObject explosionEffect;
    [SerializeField] private GameObject bombModel;

    [SerializeField] private ParticleSystem[] fuseParticles;

    void Start()
    {
        StartCoroutine(bombFuse());
    }

    IEnumerator bombFuse()
    {
        fuseEffect.SetActive(true);
        yield return new WaitForSeconds(1.0f);

        // resizeFuse never ends by itself. It stops when the last step deactivates the object,
        // which halts its coroutines.
        StartCoroutine(resizeFuse());
        yield return new WaitForSeconds(2.0f);
        fuseEffect.SetActive(false);
        fuseSmoke.SetActive(true);

        yield return new WaitForSeconds(1.0f);
        bombModel.SetActive(false);
        explosionEffect.SetActive(true);

        yield return new WaitForSeconds(1.98f);
        gameObject.SetActive(false);
    }

    IEnumerator resizeFuse()
    {
        while (true)
        {
            foreach (var ps in fuseParticles)
            {
                // Start size drops by 0.01 every 0.1 s, so over the roughly 4.98 s it runs each
                // system shrinks by about 0.5.
                ps.startSize -= 0.01f;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }
}
