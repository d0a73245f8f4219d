/*
 * Store toggle that exposes its inherited content-type value read-only through ToggleData.
 */
using UnityEngine;
using UnityEngine.UI;
using FurFight.Framework.Store.StoreContent;

namespace FurFight.GUI
{
	public sealed class StoreToggle : CustomToggle<ContentType>
	{
		public ContentType ToggleData { get { return toggleData; } }
	}
}
