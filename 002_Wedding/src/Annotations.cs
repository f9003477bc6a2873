/*
 * Declares three attributes usable on any target: one with no members, one carrying a Key and
 * Value that may be applied more than once, and one holding a resource identifier.
 */
using System;

namespace Wedding
{
    [AttributeUsage(AttributeTargets.All)]
    public class HiddenAttribute : Attribute
    { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class KeyValueAttribute : Attribute
    {
        /// <summary>
        /// Both strings start empty rather than null.
        /// </summary>
        public KeyValueAttribute()
        {
            Key = "";
            Value = "";
        }
        public string Key { get; set; }
        public string Value { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ResourceAttribute : Attribute
    {
        public ResourceAttribute(string resourceId)
        {
            ResourceId = resourceId;
        }

        public string ResourceId { get; set; }
    }
}
