/*
 * Turns values into display text: dates as hour:minute:second day.month.year, Int64 sizes scaled
 * by 1000 with a unit suffix, other values through their own ToString. GetFormat returns this
 * object as the ICustomFormatter, so String.Format with this provider sends each argument to
 * Format.
 */
using System;

namespace brareZa.ViewModels.DirectoryAndFileBrowser.ViewModels {
    /// <summary>
    /// Formats a DirectoryEntryViewModelBase.
    /// </summary>
    public class DirectoryEntryViewModelBaseFormatProvider : IFormatProvider, ICustomFormatter {
        #region IFormatProvider Members

        public object GetFormat(Type formatType) {
            if (formatType == typeof(ICustomFormatter))
                return this;

            return null;
        }

        #endregion

        #region ICustomFormatter Members

        public string Format(string format, object arg, IFormatProvider formatProvider) {
            // A null argument, such as a missing date, becomes an empty string.
            if (arg == null)
                return "";

            //Format Date
            if (arg is DateTime) {
                DateTime d = (DateTime)arg;
                return String.Format("{0:00}:{1:00}:{2:00} {3:00}.{4:00}.{5:0000}", d.Hour, d.Minute, d.Second, d.Day, d.Month, d.Year);
            }

            //Parse Size
            if (arg is Int64) {
                long l = (long)arg;

                double d = l;
                String[] suffix = { "", " kB", " MB", " GB", " TB" };
                int i = 0;
                // Steps of 1000, not 1024: 1500000 becomes 1500, then 1.5 with i = 2, giving "1.5
                // MB"; exactly 1000 stays "1000".
                while (d > 1000) {
                    d /= 1000;
                    i++;
                }

                return String.Format("{0:0.###}{1}", d, suffix[i]);
            }

            if (arg is IFormattable)
                return ((IFormattable)arg).ToString(format, formatProvider);

            return arg.ToString();
        }

        #endregion

    }
}
