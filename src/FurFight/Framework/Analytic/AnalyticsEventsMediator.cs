using System;
using FurFight.Framework.EventSystem;

namespace FurFight.Framework.Analytic
{
    /// <summary>
    /// Forwards the round's ability and powerup events to analytics while it lives.
    /// </summary>
    public sealed class AnalyticsEventsMediator : IDisposable
    {
        public AnalyticsEventsMediator()
        {
            RoundEventHolder.Dispatcher.AddListener<string, string>(RoundEvents.AbilityUsed, OnAbilityUsed);
            RoundEventHolder.Dispatcher.AddListener<string, string>(RoundEvents.PowerupUsed, OnPowerupUsed);
        }

        public void Dispose()
        {
            RoundEventHolder.Dispatcher.RemoveListener<string, string>(RoundEvents.AbilityUsed, OnAbilityUsed);
            RoundEventHolder.Dispatcher.RemoveListener<string, string>(RoundEvents.PowerupUsed, OnPowerupUsed);
        }

        private void OnAbilityUsed(string parameterName, string value)
        {
            AnalyticsSender.LogEvent(RoundEvents.AbilityUsed.ToString(), parameterName, value);
        }

        private void OnPowerupUsed(string parameterName, string value)
        {
            AnalyticsSender.LogEvent(RoundEvents.PowerupUsed.ToString(), parameterName, value);
        }
    }
}
