/*
 * Reflection helpers that read attributes from enum members and types and turn strings into enum
 * values. Labels, key-value maps, display names and the hidden check all look up the member whose
 * name matches the value's ToString and then read its custom attributes. The generic FromString
 * overloads fall back to a default, while the Type-based one lets Enum.Parse throw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Wedding.Extensions
{
    public static class EnumExtensions
    {
        public static TAttribute GetAttribute<TAttribute>(this Enum value) where TAttribute : Attribute
        {
            var enumType = value.GetType();

            var name = value.ToString();

            var enumMembers = enumType.GetMember(name);

            // A value that names no single member, such as a combined flags value or an undefined
            // number, makes GetMember return an empty array. The result is then null.
            var member = enumMembers.SingleOrDefault();

            // SingleOrDefault throws if the attribute is applied to the member more than once.
            return (TAttribute)member?.GetCustomAttributes(typeof(TAttribute), false)
                .SingleOrDefault();
        }

        public static TAttribute[] GetAttributes<TAttribute>(this Enum value) where TAttribute : Attribute
        {
            var enumType = value.GetType();

            var name = value.ToString();

            var enumMembers = enumType.GetMember(name);

            var member = enumMembers.SingleOrDefault();

            // Returns null when no member matched, and an empty array when the member has none of
            // the attribute.
            return (TAttribute[])member?.GetCustomAttributes(typeof(TAttribute), false);
        }

        public static TAttribute GetAttribute<TAttribute>(this Type objectType)
            where TAttribute : Attribute
        {
            return (TAttribute)objectType.GetTypeInfo()
                         .GetCustomAttributes(typeof(TAttribute), false)
                         .SingleOrDefault();
        }

        public static string GetLabel(this Enum value, params Type[] resourceTypes)
        {
            var attribute = value.GetAttribute<LabelAttribute>();

            // The culture passed is CultureInfo.DefaultThreadCurrentUICulture, which is null
            // unless it has been set. Without a label, the member name is returned.
            return attribute != null ? attribute.GetValue(CultureInfo.DefaultThreadCurrentUICulture, resourceTypes) : value.ToString();
        }

        public static Dictionary<string, string> GetKeyValues(this Enum value)
        {
            var attributes = value.GetAttributes<KeyValueAttribute>();

            // Keys are compared ignoring case under the current culture. A later attribute with
            // the same key overwrites an earlier one.
            Dictionary<string, string> keyValues = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);

            foreach (var attribute in attributes ?? new KeyValueAttribute[0])
            {
                keyValues[attribute.Key] = attribute.Value;
            }

            return keyValues;
        }

        public static string GetDisplayName(this Enum value)
        {
            var attribute = value.GetAttribute<DisplayNameAttribute>();

            return attribute != null ? attribute.DisplayName : value.ToString();
        }

        public static bool HasHiddenAttribute(this Enum value) => GetAttribute<HiddenAttribute>(value) != null;

        public static TEnum FromString<TEnum>(this string value, TEnum @default = default(TEnum)) where TEnum : struct =>
            FromString(value, false, @default);

        public static TEnum FromString<TEnum>(this string value, bool ignoreCase, TEnum @default = default(TEnum)) where TEnum : struct
        {
            // TryParse also accepts numeric text, so "7" gives the value 7 even if no member has
            // that value. The default is returned only for text that does not parse.
            if (Enum.TryParse(value, ignoreCase, out TEnum result))
                return result;

            return @default;
        }

        /// <summary>
        /// Unlike the generic overloads, this one throws on text that does not parse.
        /// </summary>
        public static object FromString(Type enumType, string value, bool ignoreCase) => Enum.Parse(enumType, value, ignoreCase);

        public static bool IsHidden<TEnum>(TEnum value) => GetHiddenAttribute(value) != null;

        public static HiddenAttribute GetHiddenAttribute<TEnum>(TEnum value)
        {
            // The field is looked up by ToString, so a value with no matching field makes GetField
            // return null, and the chain throws. FirstOrDefault allows several hidden attributes
            // where HasHiddenAttribute does not.
            var atts = value.GetType().GetField(value.ToString()).
                                                GetCustomAttributes(typeof(HiddenAttribute), false);

            return atts.Cast<HiddenAttribute>().FirstOrDefault();
        }
    }
}
