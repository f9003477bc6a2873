/*
 * Holds fixed date and time format strings and reads localized strings from a resource type.
 * GetResourceManager prefers the static ResourceManager property that generated resource classes
 * expose, and otherwise builds a new ResourceManager from the type. GetLocalizedValue uses it to
 * look up a key in the given culture, or in the current UI culture when none is given.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace Wedding.Helpers
{
    public static class LocalHelper
    {
        public static string ShortDateTimeFormat => "dd/MM/yyyy - H:mm";

        public static string ShortDateFormat => "dd/MM/yyyy";

        public static string FullDateFormat => "d MMM yyyy";

        public static string FullDateTimeFormat => "d MMM yyyy - H:mm";

        public static ResourceManager GetResourceManager(this Type resourceType)
        {
            if (resourceType == null)
                throw new ArgumentNullException(nameof(resourceType));

            var resourcesTypeProperty = resourceType.GetTypeInfo().GetProperty("ResourceManager");

            // GetValue(null) reads the property as static. If its value is not a ResourceManager,
            // the as-cast gives null.
            return resourcesTypeProperty != null ? resourcesTypeProperty.GetValue(null) as ResourceManager : new ResourceManager(resourceType);
        }

        public static string GetLocalizedValue(this Type resourceType, string resourceKey, CultureInfo culture = null)
        {
            if (resourceType == null)
                throw new ArgumentNullException(nameof(resourceType));

            var resourceManager = resourceType.GetResourceManager();

            return resourceManager.GetString(resourceKey, culture ?? CultureInfo.CurrentUICulture);
        }
    }
}
