// Stand-in for Apex's Apex.AI.Visualization option visualizer base: headless, so nothing draws it.
using System.Collections.Generic;
using UnityEngine;

namespace Apex.AI.Visualization
{
    public abstract class ActionWithOptionsVisualizerComponent<T, TOption> : MonoBehaviour where T : ActionWithOptions<TOption>
    {
        protected abstract IList<TOption> GetOptions(IAIContext context);

        protected abstract void DrawGUI(IList<ScoredOption<TOption>> data);

        protected abstract void DrawGizmos(IList<ScoredOption<TOption>> data);
    }
}
