using System;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Kinds of properties, usable as flags.
    /// </summary>
    [Flags]
    public enum PropertyTypeFlag : byte
    {
        None = 0,
        Game = 1,
        Actor = 2,
        /// <summary>
        /// GameAndActor equals Game | Actor (1 | 2 = 3), so a test for either flag matches it.
        /// </summary>
        GameAndActor = 3
    }
}
