/*
 * Empty component that Unity only lets sit beside a UI Button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI
{
	[RequireComponent(typeof(UnityEngine.UI.Button))]
	public sealed class SoundButton : MonoBehaviour
	{

	}
}
