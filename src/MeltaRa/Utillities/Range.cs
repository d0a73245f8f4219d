/*
 * A serializable float interval whose test includes both ends, so Min and Max themselves pass.
 */
using System;

namespace MeltaRa.Utillities
{
	[Serializable]
	public class Range
	{
		public float Min, Max;

		public Range () {
		}

		public bool WithinRange (float value)
		{
			return Min <= value && Max >= value;
		}
	}
}
