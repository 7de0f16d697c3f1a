/*
 * Turns a remaining TimeSpan into countdown text: TimeSpan.MinValue gives a vague answer, a
 * negative span gives an overdue note, and otherwise each non-zero part from days to seconds is
 * joined with commas.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.Globalization;

namespace WhileAwayWpf
{
    public class EventCountdownConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            TimeSpan timeSpan = (TimeSpan)value;
            // This check comes before the negative test, since MinValue is itself negative and
            // would otherwise read as overdue.
            if(timeSpan == TimeSpan.MinValue)
            {
                return "Sometime soon...";
            }
            if(timeSpan < TimeSpan.Zero)
            {
                return "I should be back by now!";
            }

            StringBuilder b = new StringBuilder();
            if (timeSpan.Days > 0)
            {
                b.Append(timeSpan.Days);
                b.Append(" day(s)");
            }
            if (timeSpan.Hours > 0)
            {
                if (b.Length > 0)
                    b.Append(", ");
                b.Append(timeSpan.Hours);
                b.Append(" hour(s)");
            }
            if (timeSpan.Minutes > 0)
            {
                if (b.Length > 0)
                    b.Append(", ");
                b.Append(timeSpan.Minutes);
                b.Append(" minute(s)");
            }
            if (timeSpan.Seconds > 0)
            {
                if (b.Length > 0)
                    b.Append(", ");
                b.Append(timeSpan.Seconds);
                b.Append(" second(s)");
            }

            // For 1 day, 0 hours, 5 minutes and 0 seconds this yields "1 day(s), 5 minute(s)". A
            // zero span, or one under a second, yields an empty string.
            return b.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
