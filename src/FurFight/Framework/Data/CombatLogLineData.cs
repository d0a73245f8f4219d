/*
 * Immutable line of a combat log holding two player names, each with a text color, and an icon
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

namespace FurFight.Framework.Data
{
    public sealed class CombatLogLineData
    {
        public readonly string firstPlayerName = string.Empty;

        public readonly Color firstPlayerTextColor = Color.white;

        public readonly string secondPlayerName = string.Empty;

        public readonly Color secondPlayerTextColor = Color.white;

        public readonly Sprite icon;

        /// <summary>
        /// This is the only constructor and it sets every field, so the empty-name and white-color
        /// initializers are always overwritten.
        /// </summary>
        public CombatLogLineData(string firstPlayerName, Color firstPlayerTextColor, string secondPlayerName, Color secondPlayerTextColor, Sprite icon)
        {
            this.firstPlayerName = firstPlayerName;
            this.firstPlayerTextColor = firstPlayerTextColor;
            this.secondPlayerName = secondPlayerName;
            this.secondPlayerTextColor = secondPlayerTextColor;

            this.icon = icon;
        }
    }
}
