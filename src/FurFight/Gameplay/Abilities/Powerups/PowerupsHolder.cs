/*
 * Gets or attaches powerup components on one object and lists the names of its ability components.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FurFight.Gameplay.Abilities.Powerups
{
    public sealed class PowerupsHolder : MonoBehaviour
    {
        public T GetPowerup<T>() where T : Component
        {
            var powerupComponent = GetComponent<T>();
            // Adding the component when it is missing means callers get a component whether or not
            // one was there.
            if (powerupComponent == null)
            {
                powerupComponent = gameObject.AddComponent<T>();
            }

            return powerupComponent;
        }

        /// <summary>
        /// The names are whatever each component's ToString returns, and the query is deferred, so
        /// it runs again on each enumeration.
        /// </summary>
        public IEnumerable<string> AvailablePowerupsNames()
        {
            return GetComponents<IAbility>().Select(ability => ability.ToString());
        }
    }
}
