/*
 * A Basic and Special pair for each of four names, then four further abilities, numbered
 * implicitly 0 to 11.
 */
namespace FurFight.Gameplay.Abilities
{
    public enum AbilityTypes
    {
        RedPandaBasic,
        RedPandaSpecial,
        MeerkatBasic,
        MeerkatSpecial,
        LemurBasic,
        LemurSpecial,
        SlowLorisBasic,
        SlowLorisSpecial,
        FrostNova,
        HealthPack,
        QuadDamage,
        Shield
    }
}
