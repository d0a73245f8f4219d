/*
 * Debug overlay for the MoveToBestPosition action. It shows the score of each candidate position
 * from the context's sampledPositions, both as an on-screen label and as a colored gizmo sphere.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Apex.AI;
using Apex.AI.Visualization;

namespace FurFight.AI
{
	public sealed class PlayerPositionScoreVisualizer : ActionWithOptionsVisualizerComponent<MoveToBestPosition, Vector3>
	{
		protected override IList<Vector3> GetOptions(IAIContext context)
		{
			PlayerContext playerContext = context as PlayerContext;
			return playerContext.sampledPositions;
		}

		protected override void DrawGUI(IList<ScoredOption<Vector3>> data)
		{
			var camera = Camera.main;
			if (camera == null)
			{
				return;
			}
			foreach (var scoredOption in data)
			{
				var score = scoredOption.score;

				var screenPos = camera.WorldToScreenPoint(scoredOption.option);
				// WorldToScreenPoint measures y from the bottom of the screen while GUI measures
				// it from the top, so y is flipped.
				screenPos.y = Screen.height - screenPos.y;

				// Negative scores are red, zero is black and positive scores are green. Labels are
				// rounded to whole numbers.
				if (score < 0) { UnityEngine.GUI.color = Color.red; }
				else if (score == 0) { UnityEngine.GUI.color = Color.black; }
				else { UnityEngine.GUI.color = Color.green; }

				var label = new GUIContent(score.ToString("F0"));
				var size = new GUIStyle(UnityEngine.GUI.skin.label).CalcSize(label);
				UnityEngine.GUI.Label(new Rect(screenPos.x, screenPos.y, size.x, size.y), label);
			}
		}

		protected override void DrawGizmos(IList<ScoredOption<Vector3>> data)
		{
			// high starts at 0, so when every score is negative the range runs from the lowest
			// score up to 0.
			var high = 0f;
			var low = float.PositiveInfinity;
			foreach (var scoredOption in data)
			{
				var score = scoredOption.score;
				if (score > high) { high = score; }
				if (score < low) { low = score; }
			}
			var range = high - low;
			foreach (var scoredOption in data)
			{
				var position = scoredOption.option;
				var score = scoredOption.score;
				// Shifting by low makes the worst option 0 and the best equal to range. For
				// example, scores 10, 30 and 50 give a range of 40, and 30 maps to 20, a factor of
				// 0.5.
				var normalized = score - low;
				Gizmos.color = GetColor(normalized, range);
				Gizmos.DrawSphere(position, 0.25f);
			}
		}

		private static Color GetColor(float score, float maxScore)
		{
			// A range of zero or less, such as when all scores are equal and non-negative, paints
			// every sphere green.
			if (maxScore <= 0f)
			{
				return Color.green;
			}
			// The top-scoring option is cyan. The rest fade from red at the lowest score toward
			// green near the top, at 0.2 alpha.
			if (score == maxScore) { return Color.cyan; }
			var factor = score / maxScore;
			return new Color(1f - factor, factor, 0f, 0.2f);
		}
	}
}
