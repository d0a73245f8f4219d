using System;
using System.Reflection;
using UnityEngine;

namespace FurFight.Player
{
    /// <summary>
    /// The tutorial's player, "TutorialCharacters/_RedPandaTutorial": the RedPanda of a round with
    /// PlayerInputTutorial, and the FrostNova the powerup step gives it already in its powerups list (its
    /// instantiation data, { AFKState.NONE }, names no powerups for PlayerAbilities to add), with the
    /// inspector values of the holder's FrostNova, as PlayerAbilities.AddPowerup copies them in a round.
    /// </summary>
    internal static class TutorialPrefabs
    {
        internal const string RedPanda = "TutorialCharacters/_RedPandaTutorial";

        internal static void Register()
        {
            Engine.RegisterPrefab(RedPanda, root =>
            {
                CharacterPrefabs.BuildCharacter(root, "RedPanda", false, typeof(PlayerInputTutorial));
                root.GetComponent<PlayerAbilities>().powerups.Add(Powerup<FrostNova>(root));
            });
        }

        private static T Powerup<T>(GameObject root) where T : Ability
        {
            T source = Resources.Load<GameObject>(CharacterPrefabs.Holder).GetComponent<T>();
            T powerup = root.AddComponent<T>();
            for (Type type = typeof(T); type != typeof(Ability).BaseType; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type kind = field.FieldType;
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                    if (serialized && (kind.IsValueType || kind == typeof(string) || kind == typeof(string[]) || typeof(UnityEngine.Object).IsAssignableFrom(kind)))
                    {
                        field.SetValue(powerup, field.GetValue(source));
                    }
                }
            }

            return powerup;
        }
    }
}
