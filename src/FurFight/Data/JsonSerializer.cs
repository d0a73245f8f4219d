using System;
using Newtonsoft.Json;

namespace FurFight.Data
{
    /// <summary>
    /// Turns the game's data objects into JSON text and back. Properties, public fields and
    /// constructor parameters are all honoured, so classes without a parameterless constructor work.
    /// </summary>
    public static class JsonSerializer
    {
        public static string Serialize(Type type, object value)
        {
            return JsonConvert.SerializeObject(value, type, null);
        }

        public static object Deserialize(Type type, string serializedState)
        {
            return JsonConvert.DeserializeObject(serializedState, type);
        }
    }
}
