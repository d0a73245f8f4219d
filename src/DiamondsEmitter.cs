using System.Collections;
using UnityEngine;

/// <summary>
/// Sends diamond sprites toward endPos, one every 0.01 s.
/// </summary>
public class DiamondsEmitter : MonoBehaviour {
    public GameObject _diamond;

    void OnEnable()
    {
    }

    public void StartDiamondsEmititon(Vector3 startPos, Vector3 endPos, int numberOfDiamonds)
    {
        StartCoroutine(EmitCoins(startPos,endPos, numberOfDiamonds));
    }

    IEnumerator EmitCoins(Vector3 startPos, Vector3 endPos, int numberOfCoins)
    {
        for (int i = 0; i < numberOfCoins; i++) 
        {
			GameObject coin = Instantiate(_diamond, startPos, Quaternion.identity);
			coin.transform.SetParent (this.transform);
			// Unlike the coin emitter, startPos is applied as a local position under this emitter.
			coin.transform.localPosition = startPos;
			coin.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
			coin.GetComponent<CoinGUI>().Init(endPos,0.5f);
            yield return new WaitForSeconds(0.01f);
        }
    }
}
