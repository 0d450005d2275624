/*
 * Value converter that rounds a number down to the nearest half for display. The same rounding is
 * exposed as a static helper, which the alerts page uses when saving thresholds.
 */
using System.Windows.Data;
using System;

namespace QuakeDetector.Converters {
    public class FloatToHalfStringConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // The unboxing cast requires a boxed double; a boxed float or int throws
            // InvalidCastException.
            return GetHalfRoundedFloat((double)value);
        }

        /// <summary>
        /// Floors, then adds 0.5 if the fraction left over is at least one half. So 6.49 becomes
        /// 6.0, while 6.5 and 6.99 become 6.5. For -1.2 the floor is -2 and the leftover 0.8 adds
        /// 0.5, giving -1.5.
        /// </summary>
        public static float GetHalfRoundedFloat(double value) {
            float result = (float)Math.Floor(value);
            if ((float)value - result >= 0.5)
                result += 0.5f;
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
