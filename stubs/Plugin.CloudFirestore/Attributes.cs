// Stand-in for Plugin.CloudFirestore's mapping attributes (not served by any registry here).
using System;

namespace Plugin.CloudFirestore.Attributes
{
    /// <summary>
    /// The property gets the document id on read and is not stored.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IdAttribute : Attribute
    {
    }

    /// <summary>
    /// The property is never stored, and its getter is not called on write.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoredAttribute : Attribute
    {
    }

    /// <summary>
    /// The property is stored as the time of each write; with CanReplace false, the first write's time is kept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ServerTimestampAttribute : Attribute
    {
        public bool CanReplace { get; set; } = true;
    }
}
