namespace Boomlagoon.JSON
{
    /// <summary>
    /// Type of the JSONValue.
    /// </summary>
    public enum JSONValueType
    {
        /// <summary>
        /// Value types are numbered from 0, so a zeroed value reads as String.
        /// </summary>
        String, Number, Object, Array, Boolean, Null
    }
}
