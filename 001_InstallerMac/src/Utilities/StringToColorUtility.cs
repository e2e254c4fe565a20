using System;
using AppKit;

namespace Installer.Mac.Utilities
{
    /// <summary>
    /// Expects "#AARRGGBB": alpha comes first, then red, green and blue, each two hex digits.
    /// </summary>
    public class StringToColorUtility
    {
        /// <summary>
        /// Convert a string to NSColor.
        /// </summary>
        /// <param name="colorString">A uint represents HEX color format as string.</param>
        /// <returns>NSColor</returns>
        public static NSColor ConvertNSColorFromString(string colorString)
        {
            try
            {
                // Convert string to byte
                // ex: "#FFECECEC"
                // byte:255(FF), byte:236(EC), byte:236(EC), byte:236(EC)
                var alpha = int.Parse(colorString.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                var red = int.Parse(colorString.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
                var green = int.Parse(colorString.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
                var blue = int.Parse(colorString.Substring(7, 2), System.Globalization.NumberStyles.HexNumber);

                // Each 0–255 channel is scaled to 0–1; for example EC (236) becomes about 0.925.
                var nsColor = NSColor.FromRgba(red / 255f, green / 255f, blue / 255f, alpha / 255f);

                return nsColor;
            }
            catch (Exception ex)
            {
                // A string that is too short, not hex, or null is rethrown with the input text,
                // and the original exception is kept as the inner exception.
                throw new Exception(string.Format("Parse Error. This input parameter is {0}.", colorString ?? "null"), ex);
            }
        }
    }
}
