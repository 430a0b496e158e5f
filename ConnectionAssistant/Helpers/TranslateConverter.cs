using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using ConnectionAssistant.LanguageSupports;
using ConnectionAssistant.LoggingModulesLanguage;

namespace ConnectionAssistant.Helpers
{
    /// <summary>
    /// Shows a bound key in the current language: a text of Languages.xml, or with the parameter
    /// "Module" or "LogLevel" the name of a logging module or log level (the key itself where none
    /// is known).
    /// </summary>
    public class TranslateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string key = value as string;
            if ((string)parameter == "Module")
            {
                return Lookup(LoggingModulesLanguageSupport.ModuleNames, key);
            }
            if ((string)parameter == "LogLevel")
            {
                return Lookup(LoggingModulesLanguageSupport.LogLevelNames, key);
            }
            return LanguageSupport.GetTranslation(key);
        }

        private static string Lookup(Dictionary<string, Dictionary<string, string>> names, string key)
        {
            Dictionary<string, string> language;
            string name;
            if (key != null && names.TryGetValue(LanguageSupport.CurrentLanguage, out language) && language.TryGetValue(key, out name))
            {
                return name;
            }
            return key;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
