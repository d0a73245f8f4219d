namespace FullSerializer {
    /// <summary>
    /// What kind of member serialization to use. If you use OptOut, then
    /// every single public field and property (even if it was inherited for base
    /// types) are serialized/deserialized. If you use OptIn, then none 
    /// fields/properties are serialized unless they have the attribute
    /// [fsProperty].
    /// </summary>
    public enum fsMemberSerialization {
        /// <summary>
        /// OptIn is 0, so an unset field of this type selects OptIn.
        /// </summary>
        OptIn,
        OptOut,
        Default
    }
}
