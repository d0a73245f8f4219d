using UnityEngine;

namespace FurFight.Player
{
    /// <summary>
    /// What each prefab under Resources would hold, for the paths the code instantiates.
    /// </summary>
    public static class Prefabs
    {
        public static void Register()
        {
            MenuPrefabs.Register();
            CharacterPrefabs.Register();
            BotPrefabs.Register();
            TutorialPrefabs.Register();
        }
    }
}
