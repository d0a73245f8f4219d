/*
 * Drives the in-game HUD from round events. When a round starts it hides the preround window and
 * shows the round GUI and the countdown. When the countdown ends it hides the countdown. The quit
 * button opens the quit-round viewer.
 */
using FurFight.Framework.EventSystem;

using UnityEngine;
using UnityEngine.UI;


using FurFight.GUI.Viewers;


namespace FurFight.GUI
{
	/// <summary>
	/// GUI for the game itself (*not* the menu)
	/// </summary>
	public sealed class GameGUI : MonoBehaviour
	{
		[SerializeField]
		private RoundGUI roundGui;

		[SerializeField]
		private Windows.PreroundWindow preroundWindow;

		[SerializeField]
		private QuitRoundViewer quitRoundViewer;
		[SerializeField]
		private TimerViewer timerViewer;

		[SerializeField]
		private CountdownViewer countdownViewer;



		public void Start ()
		{
			// Listeners are added here and removed in OnDestroy.
			RoundEventHolder.Dispatcher.AddListener (RoundEvents.RoundStarted, OnStartRound);

			RoundEventHolder.Dispatcher.AddListener (RoundEvents.CountdownEnd, OnCountdownEnd);
		}

		private void OnDestroy ()
		{
			RoundEventHolder.Dispatcher.RemoveListener (RoundEvents.RoundStarted, OnStartRound);

			RoundEventHolder.Dispatcher.RemoveListener (RoundEvents.CountdownEnd, OnCountdownEnd);
		}

		public void OnStartRoundButtonClicked ()
		{
		}

		public void OnQuitButtonClicked ()
		{
			quitRoundViewer.Show ();
		}

		public void OnStartRound ()
		{
			// The steps follow the round flow: the preround panel goes out, then the round panel
			// and countdown come in. All three are serialized references that must be assigned.
			preroundWindow.Hide ();
			roundGui.Show ();

			countdownViewer.Show ();
		}

		public void OnCountdownEnd ()
		{
			countdownViewer.Hide ();
		}
	}
}
