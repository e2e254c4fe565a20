/*
 * MvvmCross value converter that negates a boolean in both directions, so a flag bound through it
 * and back comes out unchanged.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Installer.Mac.Converters
{
    public class InvertBoolConverter : MvxValueConverter<bool, bool>
    {
        protected override bool Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value;
        }

        protected override bool ConvertBack(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value;
        }
    }
}
