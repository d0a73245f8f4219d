/*
 * Forwards an integer animator state to the tutorial GUI's shared instance.
 */
using UnityEngine;

public class TutorialAnimatorState : MonoBehaviour 
{
	public void AnimatorState(int state)
	{
		TutorialGUI.instance.SetAnimatorState (state);
	}
}
