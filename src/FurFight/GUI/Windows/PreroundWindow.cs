/*
 * Shows a character preview icon in the preround slot of each team when an
 * UpdatePlayerLobbyPicture round event arrives. It listens for the event only while enabled.
 */
using DG.Tweening;
using ValviLix.UnityDatabase;
using FurFight.Framework.Data.Records;
using FurFight.Framework.EventSystem;
using FurFight.GUI.Viewers;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FurFight.GUI.Windows
{
    public sealed class PreroundWindow : BaseViewer
    {
        [SerializeField]
        private List<PlayerViewer> playersViewers;

        #region Framework Methods
        private void OnEnable()
        {
            RoundEventHolder.Dispatcher.AddListener<int, string>(RoundEvents.UpdatePlayerLobbyPicture, OnUpdatePlayerLobbyPicture);
        }

        private void OnDisable()
        {
            RoundEventHolder.Dispatcher.RemoveListener<int, string>(RoundEvents.UpdatePlayerLobbyPicture, OnUpdatePlayerLobbyPicture);
        }
        #endregion

        #region Core Methods
        private void OnUpdatePlayerLobbyPicture(int teamId, string characterName)
        {
            // Team ids index playersViewers directly, so any id outside the list is ignored; for
            // example, id 3 with three viewers.
            if (teamId < 0 || teamId >= playersViewers.Count)
            {
                return;
            }

            // Starts from the table's default sprite and replaces it with the icon of the record
            // whose CharacterName matches. A name with no record keeps the default.
            Sprite sprite_to_show = UDB.RuntimeInstance.GetTableDirectly<CharactersPreviewIconTable>().DefaultSprite;
            CharacterPreviewIconRecord character_sprite_record = UDB.RuntimeInstance.GetTable<CharacterPreviewIconRecord>().Records.FirstOrDefault(r => r.CharacterName == characterName);

            if (character_sprite_record != null)
            {
                sprite_to_show = character_sprite_record.Icon;
            }

            // The bounds check above makes sure an element exists here.
            playersViewers.ElementAtOrDefault(teamId).Show(sprite_to_show);
        }
        #endregion
    }
}
