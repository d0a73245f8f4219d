/*
 * Keeps a fixed-length combat log. While enabled, it listens for UpdateCombatLog round events.
 * Each event shifts every line's data down one viewer, and the oldest entry falls off the end. The
 * first viewer then shows the new entry, built from the event's object array.
 */
using System.Collections.Generic;
using System.Linq;
using FurFight.Framework.Constans;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Helpers;
using UnityEngine;

namespace FurFight.GUI.Viewers
{
    public sealed class CombatLogsViewer : BaseViewer
    {
        [SerializeField]
        private List<CombatLogLineViewer> logLinesViewers;

        private void OnEnable()
        {
            RoundEventHolder.Dispatcher.AddListener<object[]>(RoundEvents.UpdateCombatLog, OnUpdateCombatLog);
        }

        private void OnDisable()
        {
            RoundEventHolder.Dispatcher.RemoveListener<object[]>(RoundEvents.UpdateCombatLog, OnUpdateCombatLog);
        }

        private void OnUpdateCombatLog(object[] combatLogLine)
        {
            // Runs from the bottom up, so each viewer copies its predecessor's data before that
            // predecessor is overwritten.
            for (int i = logLinesViewers.Count - 1; i > 0; i--)
            {
                logLinesViewers[i].Show(logLinesViewers[i - 1].GetViewerData);
            }

            // The payload holds: [0] first name, [1] second name, [2] and [3] team indices into
            // TEAM_COLORS, [4] ability id.
            logLinesViewers.First().Show(new Framework.Data.CombatLogLineData(System.Convert.ToString(combatLogLine[0]), GameConstants.TEAM_COLORS[System.Convert.ToInt32(combatLogLine[2])],
                                                                               System.Convert.ToString(combatLogLine[1]), GameConstants.TEAM_COLORS[System.Convert.ToInt32(combatLogLine[3])],
                                                                               AbilityHelper.GetAbilitySprite(System.Convert.ToInt32(combatLogLine[4]))));
        }
    }

}
