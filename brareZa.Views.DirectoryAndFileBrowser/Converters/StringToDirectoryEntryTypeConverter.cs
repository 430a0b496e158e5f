/*
 * Converts between the text labels "Directory" and "File" and DirectoryEntryType values for WPF
 * bindings, in both directions.
 */
using System;
using System.Windows.Data;
using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;

namespace brareZa.Views.DirectoryAndFileBrowser.Converters
{
    [ValueConversion(typeof(string), typeof(DirectoryEntryType))]
    internal class StringToDirectoryEntryTypeConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // A value that is not a string becomes null here and falls through to the null return.
            var cur = value as string;

            // The comparisons are exact and case-sensitive, so "directory" yields null.
            if( cur == "Directory" )
                return DirectoryEntryType.Directory;
            if( cur == "File" )
                return DirectoryEntryType.File;

            return null;
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // This unboxing cast requires a boxed DirectoryEntryType value.
            var cur = ( DirectoryEntryType )value;

            if( cur == DirectoryEntryType.Directory )
                return "Directory";

            // Every value other than Directory maps to "File".
            return "File";
        }

        #endregion Implementation of IValueConverter
    }
}
