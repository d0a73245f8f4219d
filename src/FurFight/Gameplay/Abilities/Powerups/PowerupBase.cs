/*
 * Gives each powerup a typed parameter slot that subclasses fill through the abstract property.
 */
using FurFight.Gameplay.Abilities;

namespace FurFight.Gameplay.Abilities.Powerups
{
    public abstract class PowerupBase<T> : Ability
    {
        protected T additionalParameters;

        public abstract T AdditionalParameters { get; set; }
    }
}
