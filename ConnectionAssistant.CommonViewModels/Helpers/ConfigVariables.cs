using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml.Linq;

namespace ConnectionAssistant.CommonViewModels.Helpers
{
    /// <summary>
    /// Die Konfigurationsvariablen für den ConnectionAssistant.
    /// </summary>
    public sealed class ConfigVariables : NotifyPropertyBase
    {
        #region Properties (not to save)
        /// <summary>
        /// Gibt an, dass die Variablen aktuell sind.
        /// </summary>
        public bool IsLoaded { get; private set; }
        #endregion

        #region Properties (to save)
        /// <summary>
        /// Analysepage kompakt anzeigen.
        /// </summary>
        public bool ShowCompactView { get; set; }

        /// <summary>
        /// Der Dateipfad zur Konfigurationsdatei.
        /// </summary>
        public string ConfigPath { get; private set; }

        /// <summary>
        /// Der Name des Hauptknotens.
        /// </summary>
        public string RootElementName { get; private set; }

        /// <summary>
        /// Die Spashscreen-Wartezeit in Millisekunden.
        /// </summary>
        public int SplashWaitTime { get; set; }

        /// <summary>
        /// Experten-Modus.
        /// </summary>
        public bool ExpertMode { get; set; }

        /// <summary>
        /// Hinzufügen von neuen Interfaces.
        /// </summary>
        public bool AutomaticAddNewInterfacesToUsedSoftware { get; set; }

        /// <summary>
        /// Gibt an, ob nur schreibbare Parameter angezeigt werden sollen.
        /// </summary>
        public bool IgnoreReadonlyParameters { get; set; }

        /// <summary>
        /// Welche Parameter angezeigt werden sollen.
        /// </summary>
        public string ParameterSelection { get; set; }

        /// <summary>
        /// Gibt an, ob die IP-Adresse des Gerätes manuell eingegeben wird.
        /// </summary>
        public bool ManualIPEntering { get; set; }

        /// <summary>
        /// IP Adresse.
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// Typ.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Firmware flashen.
        /// </summary>
        public bool FlashFirmware { get; set; }

        /// <summary>
        /// Firmwaredatei.
        /// </summary>
        public string FirmwareFile { get; set; }

        /// <summary>
        /// Die Namen der DLLs getrennt durch ein Semikolon.
        /// </summary>
        public string DLLs { get; set; }

        /// <summary>
        /// Gibt an, ob nach Geräten am TCP-Netzwerk gescannt werden soll.
        /// </summary>
        public bool ScanTCP { get; set; }

        /// <summary>
        /// Gibt an, ob nach Geräten am USB-Netzwerk gescannt werden soll.
        /// </summary>
        public bool ScanUSB { get; set; }

        /// <summary>
        /// Gibt an, ob nach fest eingetragenen Geräten am TCP-Netzwerk gescannt werden soll.
        /// </summary>
        public bool ScanManualIps { get; set; }

        public String LastLoggingConfigFiles { get; set; }

        /// <summary>
        /// Fensterbreite.
        /// </summary>
        public double WindowWidth { get; set; }

        /// <summary>
        /// Fensterhöhe.
        /// </summary>
        public double WindowHeight { get; set; }

        /// <summary>
        /// Sprache.
        /// </summary>
        public string Language { get; set; }
        #endregion

        #region Construction
        /// <summary>
        /// Standardkonstruktor (nur in diesem Projekt benutzen).
        /// </summary>
        internal ConfigVariables()
        {
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="path">Der Dateipfad zur Konfigurationsdatei.</param>
        public ConfigVariables(String path)
        {
            // The path is joined with a backslash, so a path that already ends in a backslash
            // gives a double separator.
            ConfigPath = path + "\\config.xml";
            RootElementName = "ConfigVariables";

            // These defaults stay in place for any element that is missing or cannot be parsed in
            // the loaded file.
            SplashWaitTime = 10000;
            ShowCompactView = false;
            ExpertMode = false;
            AutomaticAddNewInterfacesToUsedSoftware = true;
            IgnoreReadonlyParameters = false;
            ParameterSelection = "PC-Schnittstelle";
            ManualIPEntering = false;
            IP = "";
            Type = "hsc";
            FlashFirmware = true;
            FirmwareFile = "";
            DLLs = "InterfaceCommunications.ELDAVAN.dll";
            ScanUSB = false;
            ScanTCP = false;
            ScanManualIps = false;
            // Semicolon-separated list of file names, in the same format as DLLs.
            LastLoggingConfigFiles = "normal.xml;pduapi.xml;commands.xml";
        }
        #endregion

        #region Load/Save
        /// <summary>
        /// Lädt die Einstellungen aus einer Datei.
        /// </summary>
        /// <returns>True bei Erfolg, sonst false.</returns>
        public Boolean Load()
        {
            if (File.Exists(ConfigPath))
            {
                XmlDoc doc = new XmlDoc(ConfigPath);
                // The new object is never null. If the file cannot be read, doc.Xml is null, and
                // XmlDeserialize then changes nothing, yet Load still returns true.
                if (doc != null)
                {
                    // Einstellungen laden.
                    XmlDeserialize(doc.Xml);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Speichert die Konfigurationseinstellungen in einer Datei.
        /// </summary>
        /// <exception cref="Exception">Schreibfehler.</exception>
        public void Save()
        {
            String path = Path.GetDirectoryName(ConfigPath);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // DLLs is not part of the serialized form, so it is neither saved nor copied by
            // CopyFrom.
            XmlDoc doc = new XmlDoc(XmlSerialize());
            if (doc != null)
            {
                // Datei schreiben: first beside the old file, which is deleted and replaced only
                // once the new one is written, so a failed write keeps the old settings.
                doc.Save(ConfigPath + ".new");
                if (File.Exists(ConfigPath))
                {
                    File.Delete(ConfigPath);
                }
                File.Move(ConfigPath + ".new", ConfigPath);

                // Jeder muss die Datei löschen dürfen. Das bezieht sich hier hauptsächlich
                // auf eine ev. vorhandene, obsolete Datei im ProgramData-Verzeichnis.
                var everyoneSid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                // Grants the Delete right to the Everyone group, so another user can later remove
                // this file.
                var ruleForOthers = new FileSystemAccessRule(everyoneSid, FileSystemRights.Delete, AccessControlType.Allow);
                var fsec = File.GetAccessControl(ConfigPath);
                fsec.AddAccessRule(ruleForOthers);
                File.SetAccessControl(ConfigPath, fsec);
            }
        }

        /// <summary>
        /// Kopiert die Einstellungen von einem Objekt.
        /// </summary>
        /// <param name="source">Das zu Kopierende Objekt.</param>
        public void CopyFrom(ConfigVariables source)
        {
            if (source != null)
            {
                // The copy goes through the XML form, so only the serialized properties are taken
                // over, and only if both objects use the same root name.
                XmlDeserialize(source.XmlSerialize());
            }
        }

        /// <summary>
        /// Erzeugt eine serialisierte Version der Einstellungen.
        /// </summary>
        /// <returns>Die serialisierten Informationen.</returns>
        private XElement XmlSerialize()
        {
            return new XElement(RootElementName,
                                    new XElement("ShowCompactView", ShowCompactView),
                                    new XElement("SplashWaitTime", SplashWaitTime),
                                    new XElement("ExpertMode", ExpertMode),
                                    new XElement("AutomaticAddNewInterfacesToUsedSoftware",
                                                 AutomaticAddNewInterfacesToUsedSoftware),
                                    new XElement("IgnoreReadonlyParameters", IgnoreReadonlyParameters),
                                    new XElement("ParameterSelection", ParameterSelection),
                                    new XElement("ManualIPEntering", ManualIPEntering),
                                    new XElement("IP", IP),
                                    new XElement("Type", Type),
                                    new XElement("FlashFirmware", FlashFirmware),
                                    new XElement("FirmwareFile", FirmwareFile),
                                    new XElement("ScanTCP", ScanTCP),
                                    new XElement("ScanUSB", ScanUSB),
                                    new XElement("ScanManualIps", ScanManualIps),
                                    new XElement("LastLoggingConfigFiles", LastLoggingConfigFiles),
                                    new XElement("WindowWidth", WindowWidth),
                                    new XElement("WindowHeight", WindowHeight),
                                    new XElement("Language", Language)
                                    );
        }

        /// <summary>
        /// Übernimmt serialisierte Information über das Objekt.
        /// </summary>
        /// <param name="xmlElement">Die serialisierten Information.</param>
        private void XmlDeserialize(XElement xmlElement)
        {
            // A root with a different name is ignored completely, and IsLoaded stays false.
            if ((xmlElement != null) && (xmlElement.Name == RootElementName))
            {
                // IsLoaded becomes true as soon as the root element matches, even if no child
                // element can be parsed.
                IsLoaded = true;

                Boolean tmpBool;
                if (GetXmlValue(xmlElement.Element("ShowCompactView"), out tmpBool))
                {
                    ShowCompactView = tmpBool;
                }
                Int32 tmpInt;
                if (GetXmlValue(xmlElement.Element("SplashWaitTime"), out tmpInt))
                {
                    SplashWaitTime = tmpInt;
                }
                if (GetXmlValue(xmlElement.Element("ExpertMode"), out tmpBool))
                {
                    ExpertMode = tmpBool;
                }
                if (GetXmlValue(xmlElement.Element("AutomaticAddNewInterfacesToUsedSoftware"), out tmpBool))
                {
                    AutomaticAddNewInterfacesToUsedSoftware = tmpBool;
                }
                if (GetXmlValue(xmlElement.Element("IgnoreReadonlyParameters"), out tmpBool))
                {
                    IgnoreReadonlyParameters = tmpBool;
                }
                String tmpString;
                if (GetXmlValue(xmlElement.Element("ParameterSelection"), out tmpString))
                {
                    ParameterSelection = tmpString;
                }
                if (GetXmlValue(xmlElement.Element("ManualIPEntering"), out tmpBool))
                {
                    ManualIPEntering = tmpBool;
                }
                if (GetXmlValue(xmlElement.Element("IP"), out tmpString))
                {
                    IP = tmpString;
                }
                if (GetXmlValue(xmlElement.Element("Type"), out tmpString))
                {
                    Type = tmpString;
                }
                if (GetXmlValue(xmlElement.Element("FlashFirmware"), out tmpBool))
                {
                    FlashFirmware = tmpBool;
                }
                if (GetXmlValue(xmlElement.Element("FirmwareFile"), out tmpString))
                {
                    FirmwareFile = tmpString;
                }
                if (GetXmlValue(xmlElement.Element("ScanTCP"), out tmpBool))
                {
                    ScanTCP = tmpBool;
                }
                if (GetXmlValue(xmlElement.Element("ScanUSB"), out tmpBool))
                {
                    ScanUSB = tmpBool;
                }
                if (GetXmlValue(xmlElement.Element("ScanManualIps"), out tmpBool))
                {
                    ScanManualIps = tmpBool;
                }
                if (GetXmlValue(xmlElement.Element("LastLoggingConfigFiles"), out tmpString))
                {
                    LastLoggingConfigFiles = tmpString;
                }
                Double tmpDouble;
                // The value goes through Convert.ChangeType with the invariant culture, in which
                // XmlSerialize writes it, whatever the culture of the program.
                if (GetXmlValue(xmlElement.Element("WindowWidth"), out tmpDouble))
                {
                    WindowWidth = tmpDouble;
                }
                if (GetXmlValue(xmlElement.Element("WindowHeight"), out tmpDouble))
                {
                    WindowHeight = tmpDouble;
                }
                if (GetXmlValue(xmlElement.Element("Language"), out tmpString))
                {
                    Language = tmpString;
                }
            }
        }

        /// <summary>
        /// Returns false and gives default(T) when the element is missing or cannot be converted;
        /// callers then keep the value they already have.
        /// </summary>
        private bool GetXmlValue<T>(XElement element, out T value)
        {
            value = default(T);
            if (element != null)
            {
                try
                {
                    value = (T)Convert.ChangeType(element.Value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
