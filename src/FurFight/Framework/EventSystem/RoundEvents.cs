/*
 * Names in-round events such as timer, score, combat log, ability, powerup and countdown updates;
 * values follow declared order from 0.
 */
namespace FurFight.Framework.EventSystem
{
    public enum RoundEvents
    {
        UpdatePlayerLobbyPicture,
        UpdateTime,
        UpdateScore,
        UpdateCombatLog,
        RoundStarted,
        RoundEnded,
        AbilityUsed,
        PowerupUsed,
        MatchmakingDone,
        UpdateCountdownTimer,
        CountdownEnd
    }
}
