/*
 * Ten ability effect types, numbered implicitly 0 to 9.
 */
namespace FurFight.Gameplay.Abilities
{
    public enum AbilityEffectTypes
    {
        Heal, Damage, AreaOfEffect, Duration, SpeedIncrease, DamageIncrease, StunDuration, SlowAmount, SlowDuration, BuffDuration
    };
}
