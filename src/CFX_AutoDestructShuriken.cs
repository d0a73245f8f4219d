/*
 * Once the object is enabled, polls its particle system every half second. When no particles
 * remain, including those of child systems, it either deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

// Automatically destroy the gameObject after all particles have disappeared

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = this.GetComponent<ParticleSystem>();
		
		while(ps != null) {
			yield return new WaitForSeconds(0.5f);
			if(!ps.IsAlive(true))
			{
				if(OnlyDeactivate) {
					this.gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(this.gameObject);
				
				break;
			}
		}
	}
}
