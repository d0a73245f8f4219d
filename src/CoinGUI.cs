/*
 * Animates one coin flying to a target in its parent's local space, and Init must be called to
 * start it. A short spawn phase pops the scale and dips the coin while its image fades in. A
 * flight phase then moves it along an arc to the end point, fades it out near the end and destroys
 * the object.
 */
using UnityEngine;
using System.Collections;

public class CoinGUI : MonoBehaviour {

	public UnityEngine.UI.RawImage CoinWhite;
	public UnityEngine.UI.RawImage CoinImage;
	
	Vector3 _startPos, _endPos;
	private float _startPosRandomizer=0;
	float _trajectoryRandomness = 0.2f;
	float _trajectory = 200f;
	float _timeSpawn = 0.2f, _timeFly = 1.0f; //1 sec in default
	
	public void Init(Vector3 endPos, float randomizeStartPoint)
	{
		_startPosRandomizer = randomizeStartPoint;
		Init(endPos);
	}
	
	
	public void Init(Vector3 endPos)
	{
		_startPos = this.transform.localPosition;
		// Each axis shifts by a random amount up to ±90 times the clamped randomizer: with 0.5, x
		// moves by up to ±45, and with the default 0 it does not move.
		_startPos = new Vector3(_startPos.x+(UnityEngine.Random.Range(-90f,90f)*Mathf.Clamp01(_startPosRandomizer)), _startPos.y+(UnityEngine.Random.Range(-90f,90f)*Mathf.Clamp01(_startPosRandomizer)), _startPos.z);
		transform.localPosition = _startPos;
		
		this._endPos = endPos;
		StartCoroutine(SpawnCoin());
	}
	
	// Spawn coins n fly them
	IEnumerator SpawnCoin()
	{
		float timer = 0;
		
		while(timer< _timeSpawn)
		{
			timer+=Time.deltaTime;
			float scale = 0.1f+ Mathf.Sin((timer/_timeSpawn)*3.14f)/2;
			this.transform.localScale = new Vector3(scale, scale, scale);
			 // Adding the dip into _startPos each frame means MoveCoin starts its flight from
			 // wherever the spawn phase left the coin.
			 _startPos = new Vector3(_startPos.x, _startPos.y - Mathf.Sin((timer/_timeSpawn)*6.28f)*20, _startPos.z); //20 to predkosc spadania w dol na poczatku
			this.transform.localPosition = _startPos;
			CoinImage.color = new Color(1,1,1,timer/_timeSpawn);
			CoinWhite.color = new Color(1,1,1,1);
			yield return null;
		}
		
		StartCoroutine(MoveCoin());
	}

	// While flying scale animation n position animation
	IEnumerator MoveCoin()
	{
		float timer = 0;
		// The arc height is 200 plus a random amount within ±60, so it lands between 140 and 260
		// units.
		float trajectoryHeight = UnityEngine.Random.Range(-300*_trajectoryRandomness, 300*_trajectoryRandomness) + _trajectory;
		while(timer<_timeFly)
		{
			timer+=Time.deltaTime;
			float scale = 0.5f+ Mathf.Sin((timer/_timeFly)*3.14f)/2;
			this.transform.localScale = new Vector3(scale, scale, scale);
			
			Vector3 currentPos =  Vector3.Lerp(_startPos, _endPos, timer/_timeFly);	//Basic movement
			currentPos.y = currentPos.y+(trajectoryHeight) * Mathf.Sin((Mathf.Clamp01(timer/_timeFly)) * Mathf.PI);		//+Trajectory height сhange over time
			this.transform.localPosition = currentPos;
			
			if(timer/_timeFly> 0.7f)
			{
				// The fade starts at 70% of the flight: at 0.85, alpha is 1 - 0.15 * 4 = 0.4, and
				// it reaches zero at 0.95.
				CoinImage.color = new Color(1,1,1,1 - ((timer/_timeFly-0.7f)*4));
				CoinWhite.color = new Color(1,1,1,1 - ((timer/_timeFly-0.7f)*4));
			}
			yield return null;
		}
		
		Destroy(this.gameObject);
	}

	IEnumerator WhiteFlash(UnityEngine.UI.Image image)
	{
		float timer = 0;
		float duration = 0.3f;
		
		while (timer<duration)
		{
			timer += Time.deltaTime;
			image.material.SetFloat("_FlashAmount", 1.1f - (timer/duration));
			yield return new WaitForSeconds(0.025f);
		}
		image.material.SetFloat("_FlashAmount", 0);
	}
}
