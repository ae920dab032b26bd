/*
 * Turns a bound Color into a radial gradient brush that fades from a fixed grey at the centre to
 * that color near the rim. Only one-way binding is supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace AlarmCenter.GWWpfCustomControlLibrary.Gauge
{
    public class BackgroundColorConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed Color; any other value, including null, makes this
            // unboxing cast throw.
            Color active = (Color)value;

            RadialGradientBrush brush = new RadialGradientBrush();
            GradientStop stop1 = new GradientStop();
            stop1.Color = Color.FromArgb(255, 175, 178, 176);
            GradientStop stop2 = new GradientStop();
            stop2.Offset = 0.96;
            stop2.Color = active;
            brush.GradientStops.Add(stop1);
            brush.GradientStops.Add(stop2);
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
