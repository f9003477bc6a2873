/*
 * Attribute holding a label string that GetValue tries to localize through one or more resource
 * types via GetLocalizedValue. It falls back to the raw string when no lookup gives a non-empty
 * result.
 */
using System;
using System.Globalization;
using System.Linq;
using Wedding.Helpers;
using Wedding.Resources;

namespace Wedding
{
    [AttributeUsage(AttributeTargets.All)]
    public class LabelAttribute : Attribute
    {
        public LabelAttribute() : this("")
        { }
        public LabelAttribute(string value)
        {
            Value = value;
            ResourceType = null;
        }
        public string Value { get; set; }
        public Type ResourceType { get; set; }
        public string GetValue(CultureInfo culture = null, params Type[] resourceTypes)
        {
            // With zero or one argument, the attribute's own ResourceType wins over the argument,
            // and SR is the last default. With two or more, ResourceType is ignored and the
            // arguments are tried in order until one gives text.
            if (resourceTypes.Length == 0 || resourceTypes.Length == 1)
            {
                Type resourceType = ResourceType ?? resourceTypes.FirstOrDefault() ?? typeof(SR);
                var value = resourceType?.GetLocalizedValue(Value, culture);
                if (!string.IsNullOrEmpty(value))
                    return value;
            }
            else
            {
                foreach (Type resourceType in resourceTypes)
                {
                    var value = resourceType.GetLocalizedValue(Value, culture);
                    if (!string.IsNullOrEmpty(value))
                        return value;
                }
            }
            // Reached when every lookup returned null or an empty string.
            return Value;
        }
    }
}
