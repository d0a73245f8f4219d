// Stand-in for Apex's Apex.Serialization attribute (marks AI fields set from the AI definition) and the Apex.DebugTools namespace.
using System;

namespace Apex.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ApexSerializationAttribute : Attribute
    {
        public object defaultValue { get; set; }
    }
}

namespace Apex.DebugTools
{
}
