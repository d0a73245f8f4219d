/*
 * Writes the current Photon ping into a text label once per frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers
{
	public class PingViewer : BaseViewer
	{
		[SerializeField]
		private Text pingText = null;

		private void LateUpdate()
		{ 
			// Updated in LateUpdate, so the label reflects the latest value once the frame's
			// updates have run.
			pingText.text = string.Empty + PhotonNetwork.GetPing();
		}
	}
}
