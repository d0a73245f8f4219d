/*
 * Spawns a number of diamond objects under this object, one every 0.01 s. Each is set up by
 * CoinGUI.Init with the end position and 0.5 to fly there; StartDiamondsEmititon only starts the
 * coroutine.
 */
using System.Collections;
using UnityEngine;

public class DiamondsEmitter : MonoBehaviour {
    public GameObject _diamond;

    void OnEnable()
    {
    }

    public void StartDiamondsEmititon(Vector3 startPos, Vector3 endPos, int numberOfDiamonds)
    {
        StartCoroutine(EmitDiamonds(startPos,endPos, numberOfDiamonds));
    }

    IEnumerator EmitDiamonds(Vector3 startPos, Vector3 endPos, int numberOfDiamonds)
    {
        for (int i = 0; i < numberOfDiamonds; i++) 
        {
			GameObject diamond = Instantiate(_diamond, startPos, Quaternion.identity);
			diamond.transform.SetParent (this.transform);
			// startPos is applied as a position local to this object after parenting, unlike the
			// world-space placement used for coins.
			diamond.transform.localPosition = startPos;
			diamond.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
			diamond.GetComponent<CoinGUI>().Init(endPos,0.5f);
            yield return new WaitForSeconds(0.01f);
        }
    }
}
