using UnityEngine;

namespace MeltaRa.Utillities
{
	/// <summary>
	/// Helpers that draw only in the scene view, through Gizmos.
	/// </summary>
	public static class GizmosExtra 
	{
		/// <summary>
		/// Draws divisions line segments, each end point rotated 360/divisions degrees about up
		/// from the last; 4 divisions gives a square.
		/// </summary>
		public static void GizmosDrawCircle(Vector3 position, Vector3 up, float size, int divisions) 
		{
			// The start point lies across the axis: X crossed with up, or up crossed with Y when up
			// lies along X.
			var across = Vector3.Cross(Vector3.right, up);
			var beginPoint = (across == Vector3.zero ? Vector3.Cross(up, Vector3.up) : across).normalized * up.magnitude * size;
			for (int i = 0; i < divisions; i++)
			{
				var endPoint = Quaternion.AngleAxis((360f/divisions), up) * beginPoint;
				Gizmos.DrawLine(position+beginPoint, position+endPoint);
				beginPoint = endPoint;
			}
		}
		
		/// <summary>
		/// The two head strokes are rotated about the Z axis, so they sit in the XY plane.
		/// </summary>
		public static void GizmosDrawArrow(Vector3 from, Vector3 to, float arrowSize) 
		{
			Gizmos.DrawLine(from, to);
			Vector3 direction = (to-from);
			direction = direction.normalized*arrowSize;
			Gizmos.DrawLine(to, to-Quaternion.Euler(0, 0, 45) * direction);
			Gizmos.DrawLine(to, to-Quaternion.Euler(0, 0, -45) * direction);
		}
	}
}
