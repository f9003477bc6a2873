/*
 * Keeps one shared, static array of color name strings, each spelling a standard named color such
 * as Red or CornflowerBlue, with no methods acting on it.
 */
namespace Wedding.Helpers
{
    /// <summary>
    /// Being static, ColorNames belongs to the type itself and is shared by every caller in the
    /// process.
    /// </summary>
    public static class ColorHelper
    {
        /// <summary>
        /// The entries are not in alphabetical order, so any pick by index gets this exact order
        /// and reordering them changes the result; the field is a public, non-readonly array, so
        /// callers can replace the whole array or overwrite single entries, and every reader then
        /// sees the change. The list includes Transparent, which shows no visible color.
        /// </summary>
        public static string[] ColorNames =
            new string[] {
            "AliceBlue", "MintCream", "MistyRose", "Moccasin", "NavajoWhite", "Navy", "OldLace", "MidnightBlue", "Olive", "Orange",
            "OrangeRed", "Orchid", "PaleGoldenrod", "PaleGreen", "PaleTurquoise", "OliveDrab", "PaleVioletRed", "MediumVioletRed", 
            "MediumSpringGreen", "LightSkyBlue", "LightSlateGray", "LightSteelBlue", "LightYellow", "Lime", "LimeGreen",
            "MediumTurquoise", "Linen", "Maroon", "MediumAquamarine", "MediumBlue", "MediumOrchid", "MediumPurple", "MediumSeaGreen",
            "Magenta", "LightSeaGreen", "PapayaWhip", "Peru", "SpringGreen", "SteelBlue", "Tan", "Teal", "Thistle",
            "Tomato", "Snow", "Transparent", "Violet", "Yellow", "YellowGreen", "Turquoise", "PeachPuff", "SlateGray",
            "SkyBlue", "Pink", "Plum", "PowderBlue", "Purple", "Red", "RosyBrown", "SlateBlue", "RoyalBlue", "Salmon",
            "SandyBrown", "SeaGreen", "SeaShell", "Sienna", "Silver", "SaddleBrown", "LightSalmon", "MediumSlateBlue",
            "LightGreen", "LightPink", "Cyan", "DarkBlue", "DarkCyan", "DarkGoldenrod", "DarkGray", "Cornsilk",
            "DarkGreen", "DarkMagenta", "DarkOliveGreen", "DarkOrange", "DarkOrchid", "DarkRed", "DarkSalmon", "DarkKhaki",
            "DarkSeaGreen", "CornflowerBlue", "Chocolate", "AntiqueWhite", "Aqua", "Aquamarine", "Azure", "Beige", "Bisque",
            "Coral", "Black", "Blue", "BlueViolet", "Brown", "BurlyWood", "CadetBlue", "Chartreuse", "BlanchedAlmond", "DarkSlateBlue",
            "Crimson", "DarkTurquoise", "HotPink", "IndianRed", "Indigo", "Ivory", "Khaki", "Lavender", "Honeydew", "LavenderBlush", "LemonChiffon",
            "DarkSlateGray", "LawnGreen", "GreenYellow", "LightGray", "Gray", "Green", "DarkViolet", "DeepPink", "DimGray", "DodgerBlue", 
            "Firebrick", "FloralWhite", "DeepSkyBlue", "Fuchsia", "Gainsboro", "GhostWhite", "Gold", "Goldenrod", "ForestGreen"
            };
    }
}
