/*
 * Fills the vertical snapping list with local matches from MatchmakingData.localMatchList. Each
 * time it is enabled, it clears the rows and adds one per match. A row shows the match name and a
 * blank player count. Its Join button stores that match's index in MatchmakingData.selectedMatch.
 */
using FurFight.Framework.Data;
using UnityEngine;
using UnityEngine.UI;

/*
 * Handles local game list
 */
public class LocalVerticalScrollRect : VerticalScrollRect {
	
	public void OnEnable() {
		//get match list and add elements to the content/panel
		UpdateScrollList();
	}
	
	public override void UpdateScrollList() {
		//remove elements - refresh
		ResetScrollRect();
		
		for (int i = 0; i < MatchmakingData.localMatchList.Count; i++) {
			AddElement(i);
		}
	}
	public RectTransform InstantiateElement(int matchId)
	{
		RectTransform element = Instantiate(elementPrefab);
		element.SetParent(panel);
		// The count is read before the row is added, so the first row sits at the center and each
		// later one sits 220 units lower.
		element.anchoredPosition = (panelCenter.anchoredPosition + new Vector2(0, -220*panelElements.Count));
		element.localScale = new Vector3(1, 1, 1);
		element.transform.Find("GameName").GetComponent<Text>().text = MatchmakingData.localMatchList[matchId].name;
		element.transform.Find("GamePlayers").GetComponent<Text>().text = string.Empty;
		// The lambda captures this call's matchId, so each row's button keeps its own index.
		element.transform.Find("Join").GetComponent<Button>().onClick.AddListener(() => {JoinGameCall(matchId);});
		return element;
	}
	
	public void JoinGameCall(int matchId) {
		MatchmakingData.selectedMatch = matchId;
	
	}
	
	public void AddElement(int matchId) 
	{
		RectTransform element = InstantiateElement(matchId);
		panelElements.Add(element);
		elementsLength = panelElements.Count;
		// The distance arrays are reallocated to the new count so the base class's per-frame
		// indexing stays in range; their values are refilled next frame.
		elementsDistance = new float[elementsLength];
		elementsDistanceReposition = new float[elementsLength];
	}
	
}
