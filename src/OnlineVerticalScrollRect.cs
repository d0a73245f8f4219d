/*
 * Fills the vertical snapping list with online matches from MatchmakingData.onlineMatchList. On
 * enable it clears the rows and adds one per match, showing the name and current over maximum
 * players. Each row's Join button stores its MatchDesc in MatchmakingData.selectedOnlineMatch.
 */
using FurFight.Framework.Data;
using UnityEngine;
using UnityEngine.UI;

/*
 * Handles online game list
 */
public class OnlineVerticalScrollRect : VerticalScrollRect {
	
	public void OnEnable() {
		//get match list and add elements to the content/panel
		UpdateScrollList();
	}
	
	public override void UpdateScrollList() {
		//remove elements - refresh
		ResetScrollRect();
		
		for (int i = 0; i < MatchmakingData.onlineMatchList.Count; i++) {
			AddElement(MatchmakingData.onlineMatchList[i]);
		}
		
	
	}
	public RectTransform InstantiateElement(MatchDesc matchDesc)
	{
		RectTransform element = Instantiate(elementPrefab);
		element.parent = panel;
		element.anchoredPosition = (panelCenter.anchoredPosition + new Vector2(0, -220*panelElements.Count));
		element.localScale = new Vector3(1, 1, 1);
		element.transform.Find("GameName").GetComponent<Text>().text = matchDesc.name;
		// A match with 3 of 8 places filled reads "3 / 8".
		element.transform.Find("GamePlayers").GetComponent<Text>().text = matchDesc.currentSize + " / " + matchDesc.maxSize;
		// Each row's lambda captures its own matchDesc, so each button selects the match it was
		// built from.
		element.transform.Find("Join").GetComponent<Button>().onClick.AddListener(() => {JoinGameCall(matchDesc);});
		return element;
	}
	
	public void JoinGameCall(MatchDesc matchDesc) {
    	MatchmakingData.selectedOnlineMatch = matchDesc;
	}
	
	public void AddElement(MatchDesc matchDesc) 
	{
		RectTransform element = InstantiateElement(matchDesc);
		panelElements.Add(element);
		elementsLength = panelElements.Count;
		// The distance arrays are resized to the new row count so the base class's per-frame loop
		// stays within bounds.
		elementsDistance = new float[elementsLength];
		elementsDistanceReposition = new float[elementsLength];
	}
	
	
}
