/*
 * Empty component that adds no fields or behaviour.
 */
using UnityEngine;

namespace GameScripts.Framework.Localization
{
	public sealed class LocalizationIgnore : MonoBehaviour
	{
	}
}
