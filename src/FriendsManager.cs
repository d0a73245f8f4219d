using UnityEngine;

public class FriendsManager : MonoBehaviour {

	/// <summary>
	/// Horizontal distance the Invite button shifts when Remove is hidden or shown.
	/// </summary>
	private float inviteOffset = 110f; 
	
	private static FriendsManager _instance;
	FriendsManager(){
		
	}
	public static FriendsManager instance
	{
		get 
		{
			if (_instance == null)
				_instance = FindObjectOfType(typeof(FriendsManager)) as FriendsManager;
			return _instance;
		}
	}
	
	/// <summary>
	/// Toggles the Remove button on each friend row and shifts Invite the opposite way, right by
	/// 110 when Remove hides and left by 110 when it shows. Each row must have "Remove" and
	/// "Invite" children, or Find returns null and this throws.
	/// </summary>
	public void ShowRemoveFriendsButtons(Transform friendsContainerGrid)
	{
		foreach(Transform child in friendsContainerGrid)
		{
			if(child.name.StartsWith("FriendOnline") || 
			   child.name.StartsWith("FriendOffline")){
				Transform buttonRemove = child.Find("Remove");
				if(buttonRemove.gameObject.activeSelf){
					Transform buttonInvite = child.Find("Invite");
					buttonInvite.localPosition = new Vector3(buttonInvite.localPosition.x + inviteOffset, buttonInvite.localPosition.y, buttonInvite.localPosition.z);
					buttonRemove.gameObject.SetActive(false);
				}
				else{
					Transform buttonInvite = child.Find("Invite");
					buttonInvite.localPosition = new Vector3(buttonInvite.localPosition.x - inviteOffset, buttonInvite.localPosition.y, buttonInvite.localPosition.z);
					buttonRemove.gameObject.SetActive(true);
				}
			}
		}
	}
}
