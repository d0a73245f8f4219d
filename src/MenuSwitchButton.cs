/*
 * Wires its Button to a back action chosen in the Inspector. On click it finds a named object
 * under the scene root and calls OnBackButtonClicked on its MainWindow.
 */
using UnityEngine;
using UnityEngine.UI;
using FurFight.GUI.Windows;

public class MenuSwitchButton : MonoBehaviour {

	public GoToWhatMenu CallMenuGuiMethod;
	
	public void Awake() 
	{
		GetComponent<Button>().onClick.AddListener(GoToMenu);
	}

	private void GoToMenu()
	{
		switch(CallMenuGuiMethod)
		{
		case GoToWhatMenu.MainMenu:
			transform.root.Find("MainMenu").GetComponent<MainWindow>().OnBackButtonClicked();
			break;
		case GoToWhatMenu.PlayMenu:
			transform.root.Find("PlayMenu").GetComponent<MainWindow>().OnBackButtonClicked();
			break;
		// FriendsPanel and SettingsPanel go through the MainMenu object, just as MainMenu does.
		case GoToWhatMenu.FriendsPanel:
			transform.root.Find("MainMenu").GetComponent<MainWindow>().OnBackButtonClicked();
			break;
		case GoToWhatMenu.SettingsPanel:
			transform.root.Find("MainMenu").GetComponent<MainWindow>().OnBackButtonClicked();
			break;
		}
	}

	public enum GoToWhatMenu
	{
		MainMenu,
		PlayMenu,
		FriendsPanel,
		SettingsPanel
	}
}
