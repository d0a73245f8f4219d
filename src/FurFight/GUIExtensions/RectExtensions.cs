/*
 * Tests whether a RectTransform's position, converted from GUI to screen coordinates, lies inside
 * a viewport's screen rectangle.
 */
using UnityEngine;

namespace FurFight.GUIExtensions
{
    public static class RectExtensions
    {
        public static bool CheckVisibility(this RectTransform objectToCheck, RectTransform viewport)
        {
            return RectTransformUtility.RectangleContainsScreenPoint(viewport, GUIUtility.GUIToScreenPoint(objectToCheck.position));
        }
    }
}
