/*
 * Loads translations from an XML file on first use into a static map from language code to a map
 * of translation name to text, then looks up strings in the language set by CurrentLanguage.
 * Loading happens inside whichever of GetTranslation or CurrentTranslations runs first, reading a
 * relative path normally or the design-time path under a designer. Because all state is static,
 * switching CurrentLanguage affects every later lookup without reloading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using System.Xml.Linq;

namespace ConnectionAssistant.LanguageSupports
{
    public class LanguageSupport
    {
        /// <summary>
        /// _instance only records that the constructor has run; the loaded data lives in the static
        /// _languages.
        /// </summary>
        static LanguageSupport _instance = null;
        static string _currentLanguage = "de-DE";
        static Dictionary<string, Dictionary<string, string>> _languages = null;

        /// <summary>
        /// Default C'tor
        /// </summary>
        LanguageSupport()
        {
            var isInDesignMode = DesignerProperties.GetIsInDesignMode(new DependencyObject());
            string filename = "./LanguageSupport/Languages.xml";

            if (isInDesignMode == true) // In design mode the relative path is wrong
            {
                filename = DesignTimeDirectory.GetLanguageSupportFile();
            }

            //get localization information
            XDocument doc = XDocument.Load(filename);
            
            _languages = new Dictionary<string, Dictionary<string, string>>();

            foreach (var translation in doc.Descendants("Translation"))
            {
                string trans = translation.Attribute("name").Value;

                // Each descendant's tag name is taken as a language code, e.g. <Translation
                // name="Save"><de-DE>Speichern</de-DE></Translation> yields
                // _languages["de-DE"]["Save"] = "Speichern".
                foreach (var lang in translation.Descendants())
                {
                    string key = lang.Name.ToString();
                    if (!_languages.ContainsKey(key))
                    {
                        _languages.Add(key, new Dictionary<string, string>());
                    }

                    // Dictionary.Add throws if one Translation holds the same language tag twice,
                    // or if two Translations share a name.
                    _languages[key].Add(trans, lang.Value);
                }
            }
        }

        /// <summary>
        /// Current Language
        /// </summary>
        public static string CurrentLanguage
        {
            get { return LanguageSupport._currentLanguage; }
            set { LanguageSupport._currentLanguage = value; }
        }

        public static string GetTranslation(string toTranslate)
        {
            // Returns before any loading, so empty input never reads the XML file.
            if (String.IsNullOrEmpty(toTranslate))
            {
                return "";
            }
            
            if (LanguageSupport._instance == null)
            {
                LanguageSupport._instance = new LanguageSupport();
            }
            if (!_languages.ContainsKey(_currentLanguage))
            {
                // With language en-US absent and input Save, this returns ?en-US?Save.
                return "?" + _currentLanguage + "?" + toTranslate;
            }
            if (!_languages[_currentLanguage].ContainsKey(toTranslate))
            {
                // A known language lacking the key gives ?Save? for input Save.
                return "?" + toTranslate + "?";
            }

            return _languages[_currentLanguage][toTranslate];
        }

        /// <summary>
        /// Gets the current translations.
        /// </summary>
        /// <value>
        /// The current translations.
        /// </value>
        public static Dictionary<string, string> CurrentTranslations
        {
            get
            {
                if (LanguageSupport._instance == null)
                {
                    LanguageSupport._instance = new LanguageSupport();
                }
                // Unlike GetTranslation, an unknown language yields null here, so callers must
                // check.
                if (!_languages.ContainsKey(_currentLanguage))
                {
                    return null;
                }
                
                return _languages[_currentLanguage];
            }
        }
    }
}
