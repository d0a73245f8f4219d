/*
 * Maps an item id to the materials for a skin's body and eyes; the id starts empty, and the
 * materials are assigned in the inspector.
 */
using System;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class SkinMaterialsRecord : BaseRecord
    {
        [SerializeField] private string itemId = string.Empty;
        [SerializeField] private Material body;
        [SerializeField] private Material eyes;

        public string    ItemId { get { return itemId; } }
        public Material  Body  { get { return body; } }
        public Material  Eyes  { get { return eyes; } }
    }
}
