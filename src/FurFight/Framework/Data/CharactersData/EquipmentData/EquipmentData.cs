/*
 * Serializable description of one equipment item: its id, a store id and a level.
 */
using System;

namespace FurFight.Framework.Data.CharactersData.EquipmentData
{ 
    [Serializable]
    public class EquipmentData
    {
        public string EquipmentId { get; set; }
        public string EquipmentStoreId { get; set; }
        public int EquipmentLevel { get; set; }
    }
}
