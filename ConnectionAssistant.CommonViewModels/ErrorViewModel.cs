using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ConnectionAssistant.LanguageSupports;
using brareZa.ViewModels.MVVMBasics;

namespace ConnectionAssistant.CommonViewModels
{
    /// <summary>
    /// Stellt ein ViewModel zum Anzeigen von Fehlern dar.
    /// <remarks>
    /// Bei den Kurz- und Langnachrichten wird darauf geachtet, ob es noch keinen Eintrag
    /// mit der jeweilligen Fehlernummer ist. Falls ein Eintrag bereits vorhanden ist, 
    /// bleiben die bereits geladenen Tetxte erhalten.
    /// Die Kurz- und Langnachrichten werden aus der Datei mitarixMsg.xml in statischen
    /// Listen geladen, sodaß sie nur gelesen werden müssen, wenn die Fehlernummer
    /// noch nicht in der Liste vorhanden ist.
    /// </remarks>
    /// </summary>
    public class ErrorViewModel : ViewModelBase
    {
        /// <summary>
        /// Fehlernachrichten.
        /// Die Werte werden aus der Datei mitarixMsg.xml gelesen und hier zwischengespeichert.
        /// </summary>
        private static XDocument _xDocument = null;

        /// <summary>
        /// Liste mit Fehlernachrichten und Fehlernummern zum Zwischenspeichern der aus der mitarixMsg.xml-Datei ausgelesenen Einträge.
        /// </summary>
        private static Dictionary<int, ErrorMessages> _errorMessages =
            new Dictionary<int, ErrorMessages>();

        /// <summary>
        /// Sprache.
        /// Wird benötigt um bei einem Sprachwechsel die Nachrichten mit dem Registerkarten aktualisieren zu können.
        /// </summary>
        private string _language;

        /// <summary>
        /// Anzuzeigende Nummer.
        /// </summary>
        private string _number;

        /// <summary>
        /// Zeitpunkt des Auftretens.
        /// </summary>
        private DateTime _time;

        /// <summary>
        /// Meldungen.
        /// </summary>
        private ErrorMessages _messages;

        /// <summary>
        /// Fehlermeldungen für Deutsch und Englisch speichern.
        /// </summary>
        private struct ErrorMessages
        {
            public string EnglishShort;
            public string GermanShort;
            public string EnglishLong;
            public string GermanLong;
        }

        /// <summary>
        /// Stellt die anzuzeigende Sprache ein.
        /// </summary>
        public string Language
        {
            set
            {
                // Change notifications are raised only on a real change; the setter has no getter.
                if (_language != value)
                {
                    _language = value;
                    // Benachrichtigungen erzeugen.
                    RaisePropertyChanged("Message");
                    RaisePropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Anzuzeigende Nummer.
        /// </summary>
        public string Number
        {
            get { return _number; }
            set
            {
                _number = value;
                RaisePropertyChanged("Number");
            }
        }

        /// <summary>
        /// Zeitpunkt des Auftretens.
        /// </summary>
        public string Time
        {
            // Formatted with the current culture on each read, so only the time of day is shown,
            // without the date.
            get { return _time.ToLongTimeString(); }
        }

        /// <summary>
        /// Aktuelle Nachricht abhängig von der Einstellung für die Sprache.
        /// </summary>
        public string Message
        {
            get
            {
                // Any value other than exactly "EN", including "en" or null, selects German.
                if (_language == "EN")
                {
                    return _messages.EnglishShort;
                }
                return _messages.GermanShort;
            }
        }

        /// <summary>
        /// Aktuelle Beschreibung abhängig von der Einstellung für die Sprache.
        /// </summary>
        public string Description
        {
            get
            {
                if (_language == "EN")
                {
                    return _messages.EnglishLong;
                }
                return _messages.GermanLong;
            }
        }

        /// <summary>
        /// Aktuelle Aktion.
        /// </summary>
        public string Operation
        {
            // The operation is translated on each read; with the first constructor the operation
            // key stays null.
            get { return LanguageSupport.GetTranslation(_operation); }
        }

        private string _operation;

        /// <summary>
        /// Konstruktor.
        /// Standardsprache ist Deutsch.
        /// </summary>
        /// <param name="number">Fehlernummer.</param>
        public ErrorViewModel(int number)
        {
            // Every constructor starts in German, whatever the current application language is;
            // callers switch it with the Language setter.
            _language = "DE";
            _number = number.ToString();
            _time = DateTime.Now;
            _messages = getErrorMessage(number);
        }

        /// <summary>
        /// Konstruktor.
        /// Standardsprache ist Deutsch.
        /// </summary>
        /// <param name="number">Fehlernummer.</param>
        public ErrorViewModel(int number, string operation)
        {
            _language = "DE";
            _number = number.ToString();
            _time = DateTime.Now;
            _operation = operation;
            _messages = getErrorMessage(number);
        }

        /// <summary>
        /// Konstruktor.
        /// Standardsprache ist Deutsch.
        /// </summary>
        /// <param name="number">Fehlernummer.</param>
        /// <param name="operation">Aktion die durchgeführt wurde.</param>
        /// <param name="shortMessage">Kurznachricht.</param>
        /// <param name="longMessage">Langnachricht.</param>
        public ErrorViewModel(int number, string operation, string shortMessage, string longMessage,
                              bool translateLongMessage)
        {
            _language = "DE";
            _number = number.ToString();
            _time = DateTime.Now;
            _operation = operation;
            // Only the fields for the current application language are filled in, and the other
            // two stay null. For example, when the language is "de-DE", setting Language to "EN"
            // makes Message return null.
            if (LanguageSupport.CurrentLanguage == "de-DE")
            {
                _messages = new ErrorMessages
                    {
                        GermanShort = LanguageSupport.GetTranslation(shortMessage),
                        GermanLong = translateLongMessage ? LanguageSupport.GetTranslation(longMessage) : longMessage
                    };
            }
            else
            {
                _messages = new ErrorMessages
                    {
                        EnglishShort = LanguageSupport.GetTranslation(shortMessage),
                        EnglishLong = translateLongMessage ? LanguageSupport.GetTranslation(longMessage) : longMessage
                    };
            }
        }

        /// <summary>
        /// The message catalogue mitarixMsg.xml: in the firmware folder of the common application
        /// data, else in the working directory.
        /// </summary>
        internal static string CataloguePath
        {
            get
            {
                string path = Path.Combine(PathHelper.Instance.GetCommonAppDataPath(), "firmware\\mitarixMsg.xml");
                if (File.Exists(path) == false)
                {
                    path = "mitarixMsg.xml";
                }
                return path;
            }
        }

        /// <summary>
        /// Holt eine Fehlernachricht mit den bekannten Werten.
        /// <remarks>
        /// Die weiteren Daten kommen direkt aus der Datei mitarixMsg.xml.
        /// </remarks>
        /// </summary>
        /// <param name="number">Fehlernummer.</param>
        /// <returns>Die gefundenen Fehlermeldungen, sonst leere Texte.</returns>
        private ErrorMessages getErrorMessage(int number)
        {
            ErrorMessages em;
            em.EnglishLong = "";
            em.EnglishShort = "";
            em.GermanLong = "";
            em.GermanShort = "";
            // The number -1 never touches the catalogue and yields four empty texts.
            if (number == -1)
            {
                return em;
            }
            // Wenn noch keine Fehlernachrichten geladen wurde, dann diese laden.
            if (_xDocument == null)
            {
                // The catalogue is loaded only once per process; a missing or malformed file
                // throws here, out of the constructor that called this method.
                _xDocument = XDocument.Load(CataloguePath);

                IEnumerable<XElement> xElements = _xDocument.Descendants("Message");
                foreach (XElement node in xElements)
                {
                    // Messages without a Type attribute are treated as errors; only a Type other
                    // than "Error" is skipped.
                    if (node.Attribute("Type") != null && node.Attribute("Type").Value != "Error")
                    {
                        continue;
                    }
                    // First throws if a message has no ID element, and Convert.ToInt32 throws on a
                    // non-numeric ID, which aborts the whole load.
                    XElement idElement = node.Descendants("ID").First(subNode => true);
                    int messageId = Convert.ToInt32(idElement.Value);
                    // On duplicate IDs the first entry wins, and later ones are ignored.
                    if (_errorMessages.ContainsKey(messageId) == false)
                    {
                        // Every error entry must have LongName and ShortName, each with German and
                        // English children, or First throws.
                        XElement longNameElement = node.Descendants("LongName").First(subNode => true);
                        XElement shortNameElement = node.Descendants("ShortName").First(subNode => true);
                        XElement germanMsgElement = longNameElement.Descendants("German").First(subNode => true);
                        XElement englishMsgElement = longNameElement.Descendants("English").First(subNode => true);
                        ErrorMessages data;
                        data.GermanLong = germanMsgElement.Value;
                        data.EnglishLong = englishMsgElement.Value;
                        germanMsgElement = shortNameElement.Descendants("German").First(subNode => true);
                        englishMsgElement = shortNameElement.Descendants("English").First(subNode => true);
                        data.GermanShort = germanMsgElement.Value;
                        data.EnglishShort = englishMsgElement.Value;
                        _errorMessages.Add(messageId, data);
                    }
                }
            }
            // An unknown number yields empty texts rather than an exception.
            if (_errorMessages.ContainsKey(number))
            {
                em = _errorMessages[number];
            }
            return em;
        }
    }
}
