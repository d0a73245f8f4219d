/*
 * Adds nothing of its own; all its behaviour comes from BaseViewer.
 */
using UnityEngine;

namespace FurFight.GUI.Viewers
{
	public sealed class PrivacyPolicyViewer : BaseViewer
	{
	}
}
