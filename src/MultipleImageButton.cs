/*
 * A Button that tints every Graphic under its target graphic, not just one, whenever its selection
 * state changes. It supports only the ColorTint transition. While active, any other transition
 * throws NotSupportedException.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
/*
 * Button with multiple images
 */
public class MultipleImageButton : Button {
	
	Graphic[] m_graphics;

	protected Graphic[] Graphics {
		get {
			// Looked up once on first use and cached, so graphics added later are not tinted. The
			// lookup includes the target graphic itself.
			if (m_graphics == null) {
				m_graphics = this.targetGraphic.transform.GetComponentsInChildren<Graphic>();
			}
			
			return m_graphics;
		}
		
	}
	

	
	protected override void DoStateTransition(SelectionState state, bool instant) {
		Color targetColor;	
		switch (state) {
			case SelectionState.Normal:
			{
				targetColor = this.colors.normalColor;
				
				break;
			}
			case SelectionState.Highlighted:
			{
				targetColor = this.colors.highlightedColor;

				break;
			}
			case SelectionState.Pressed:
			{
				targetColor = this.colors.pressedColor;

				break;
			}
			case SelectionState.Disabled:
			{
				targetColor = this.colors.disabledColor;

				break;
			}
			default:
			{
				// Any selection state not listed above tints black.
				targetColor = Color.black;

				break;
			}
		}
		
	
		
		// This returns before the transition check, so an unsupported transition throws only while
		// the object is active.
		if (!base.gameObject.activeInHierarchy) return;
		
		
		switch (this.transition) {
			case Transition.ColorTint: {
				this.ColorTween(targetColor * this.colors.colorMultiplier, instant);
				break;
			}

			default: {
				throw new System.NotSupportedException();
			}
		}
	}
		
	private void ColorTween(Color targetColor, bool instant) {
		if (this.targetGraphic == null) {
			return;
		}
		
		for (int i = 0; i < Graphics.Length; i++) {
			// Instant changes use a zero duration; the two flags make the fade ignore time scale
			// and include alpha.
			Graphics[i].CrossFadeColor(targetColor, (!instant) ? this.colors.fadeDuration : 0f, true, true);
		}

	}
}
