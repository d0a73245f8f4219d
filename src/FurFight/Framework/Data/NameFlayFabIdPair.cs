using System;

namespace FurFight.Framework.Data
{
    /// <summary>
    /// Object to hold a PlayFab Player ID and each Player's Display Name
    /// </summary>
    public sealed class NameFlayFabIdPair
    {
        /// <summary>
        /// Both properties are plain setters, and nothing here validates them.
        /// </summary>
        public string Name { get; set; }

        public string PlayFabId { get; set; }
    }
}
