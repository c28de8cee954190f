/*
 * Converts an Ear to the brush it is drawn in: Left is blue, Right is red, and anything else,
 * including a value that is not an Ear, is black. ConvertBack always returns null, so the
 * converter works in one direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace AudiogramChartControl
{
    public class Ear2Brush : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Ear))
                return Brushes.Black;

            switch ((Ear)value)
            {
                case Ear.Left:
                    return Brushes.Blue;
                case Ear.Right:
                    return Brushes.Red;
                default:
                    return Brushes.Black;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
