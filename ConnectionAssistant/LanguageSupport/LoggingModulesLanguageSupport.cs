/*
 * Holds two fixed lookup tables that turn internal module identifiers and log level identifiers
 * into display text for the cultures "de-DE" and "en-US". Both tables are nested dictionaries. The
 * outer key is a culture name and the inner dictionary maps an identifier to its label, so a
 * caller picks the culture first and then looks up the identifier. The static constructor fills
 * both tables once, before any member of the class is first used, and no other code in the class
 * writes to them. A module in ModuleNames is tied to its levels in LogLevelNames only through the
 * spelling of the identifiers, not through any reference in code.
 */
using System;
using System.Collections.Generic;

namespace ConnectionAssistant.LoggingModulesLanguage
{
    /// <summary>
    /// Being static, the class keeps one shared pair of tables per application domain. Lookups use
    /// the default comparer of Dictionary&lt;string, ...&gt;, which is ordinal and case-sensitive.
    /// So "de-de", "DE-de" or a neutral "de" are not found, and neither is any culture other than
    /// the two added below. The indexer throws KeyNotFoundException for a missing culture or
    /// identifier, while TryGetValue returns false. A caller that passes the culture of the running
    /// system therefore needs its own fallback, such as retrying with "en-US".
    /// </summary>
    public static class LoggingModulesLanguageSupport
    {
        /// <summary>
        /// Maps culture name to (module type identifier to display name). Both cultures hold the
        /// same 22 identifiers, each ending in "Type". Dropping that suffix and upper-casing the
        /// rest gives the middle part of that module's log level identifiers. For example,
        /// "PduApiType" gives "PDUAPI", which matches "__PDUAPI_LOG_LEVEL_LOG_BASE".
        /// "FileHandlingType" and "UserDataHandlingType" have no entries with their prefix in
        /// LogLevelNames, so a prefix search for their levels returns an empty set. The private
        /// setter only blocks replacing the outer dictionary; the getter hands out the dictionary
        /// itself.
        /// </summary>
        public static Dictionary<String, Dictionary<String, String>> ModuleNames { get; private set; }

        /// <summary>
        /// Maps culture name to (log level identifier to display name). Most identifiers follow the
        /// pattern "__" + upper-case module name + "_LOG_LEVEL_" + level name. For example, module
        /// "ConnectionHandlingType" owns "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_TCP". The
        /// "__ELDAVAN_LOG_LVL_" entries follow a separate pattern and belong to no module listed in
        /// ModuleNames. Identifiers are matched exactly as spelled here.
        /// </summary>
        public static Dictionary<String, Dictionary<String, String>> LogLevelNames { get; private set; }

        /// <summary>
        /// The runtime runs this once, under its own lock, before the first access to either
        /// property, so concurrent first readers see fully built tables. Each { key, value } pair
        /// in the initializers below compiles to an Add call, so a repeated key throws
        /// ArgumentException here. The runtime then wraps that exception in
        /// TypeInitializationException. Every later use of the class throws that same exception for
        /// the rest of the application domain, so a duplicate pasted into any of the four blocks
        /// disables both tables, not just that culture.
        /// </summary>
        static LoggingModulesLanguageSupport()
        {
            // Both outer dictionaries must exist before the Add calls below, because the
            // properties start as null. An Add on a null property would throw
            // NullReferenceException inside the type initializer, with the same lasting failure
            // described above.
            ModuleNames = new Dictionary<string, Dictionary<string, string>>();
            LogLevelNames = new Dictionary<string, Dictionary<string, string>>();

            // German module labels. This block has the same 22 keys as the en-US block below, in
            // the same order. A module added to one culture must also be added to the other, or a
            // lookup under the missing culture throws or returns false. Some labels are the same
            // text in both cultures, such as "Utilities", "PDU API", "TCP Logging Server" and the
            // three "User Modul" entries, so equal text across cultures is expected and not a
            // missing translation.
            ModuleNames.Add("de-DE", new Dictionary<string, string>() {
                { "BlockSequencerByteCodeGeneratorType", "BlockSequenzer ByteCode Generator" },
                { "BlockSequencerHandlingType", "BlockSequenzer Behandlung" },
                { "CommandProcessorType", "Befehlsprozessor" },
                { "ConnectionHandlingType", "Verbindungsbehandlung" },
                { "DescriptionFileHandlingType", "Beschreibungsdateibehandlung" },
                { "FileHandlingType", "Dateibehandlung" },
                { "DataLoggerType", "Datenlogger" },
                { "FirmwareDriverInstanceManagerType", "Firmware Treiber Instanz Verwalter" },
                { "FirmwareHandlingType", "Firmware Behandlung" },
                { "ParameterHandlingType", "Parameterbehandlung" },
                { "UserDataHandlingType", "Benutzerdatenbehandlung" },
                { "UtilitiesType", "Utilities" },
                { "TCPLogServerType", "TCP Logging Server" },
                { "UserModul01Type", "User Modul 01" },
                { "UserModul02Type", "User Modul 02" },
                { "UserModul03Type", "User Modul 03" },
                { "PduApiType", "PDU API" },
                { "VCIConfigurationUpdaterType", "VCIConfigurationUpdater" },
                { "PythonWrapperType", "Python Wrapper" },
                { "OBDLibraryType", "OBD_LIB" },
                { "TraceHandlingType", "Trace-behandlung" },
                { "VirtualChannelLayerType", "Virtuelles Kanal Layer" }
            });

            // English module labels, one for each key of the de-DE block above. Labels are unique
            // within this inner dictionary, but not across the two tables. "Utilities" is also the
            // en-US label of "__UTILITIES_LOG_LEVEL_UTIL" in LogLevelNames. A reverse lookup from
            // label to identifier must therefore search the right table and cannot rely on the
            // label alone.
            ModuleNames.Add("en-US", new Dictionary<string, string>() {
                { "BlockSequencerByteCodeGeneratorType", "BlockSequencer ByteCode Generator" },
                { "BlockSequencerHandlingType", "BlockSequencer Handling" },
                { "CommandProcessorType", "Command Processor" },
                { "ConnectionHandlingType", "Connection Handling" },
                { "DescriptionFileHandlingType", "Description File Handling" },
                { "FileHandlingType", "File Handling" },
                { "DataLoggerType", "Data Logger" },
                { "FirmwareDriverInstanceManagerType", "Firmware Driver Instance Manager" },
                { "FirmwareHandlingType", "Firmware Handling" },
                { "ParameterHandlingType", "Parameter Handling" },
                { "UserDataHandlingType", "UserData Handling" },
                { "UtilitiesType", "Utilities" },
                { "TCPLogServerType", "TCP Logging Server" },
                { "UserModul01Type", "User Modul 01" },
                { "UserModul02Type", "User Modul 02" },
                { "UserModul03Type", "User Modul 03" },
                { "PduApiType", "PDU API" },
                { "VCIConfigurationUpdaterType", "VCIConfigurationUpdater" },
                { "PythonWrapperType", "Python Wrapper" },
                { "OBDLibraryType", "OBD_LIB" },
                { "TraceHandlingType", "Trace Handling" },
                { "VirtualChannelLayerType", "Virtual channel layer" }
            });

            // German log level labels: 85 entries grouped by module prefix, followed by five
            // entries that use the separate "_LOG_LVL_" pattern. Labels repeat within this table.
            // "Log Level 01" to "Log Level 03" each appear once for every one of the three user
            // modules, so a label alone does not identify a level; keep the identifier as the
            // value behind any list shown to a user. Some identifiers are prefixes of others, e.g.
            // "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION" of the same identifier with "_TCP"
            // appended. A StartsWith test on a full level identifier therefore matches several
            // entries, and only an exact key lookup selects one.
            LogLevelNames.Add("de-DE", new Dictionary<string, string>() {
                { "__BLOCKSEQUENCERBYTECODEGENERATOR_LOG_LEVEL_BYTECODEGENERATOR", "ByteCode Generator" },
                { "__BLOCKSEQUENCERHANDLING_LOG_LEVEL_BLOCKSEQUENCERHANDLING", "BlockSequenzer Behandlung" },
                { "__COMMANDPROCESSOR_LOG_LEVEL_COMMANDPROCESSOR", "Befehlsprozessor" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION", "Verbindung" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_LOG_COMMANDS", "Kommandos zwischen PC und VCI loggen" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_OBSERVER", "Verbindungsüberwachung" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_TCP", "Verbindung TCP" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_USB_HSX", "Verbindung USB HSX" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_USB_HSP", "Verbindung USB HSP" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_UDP", "Verbindung UDP" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_USB", "Verbindung USB" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_VIRTUAL_SERVER", "Verbindung Virtueller Server" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_VIRTUAL_CLIENT", "Verbindung Virtueller Client" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_VCI_SCAN", "VCI Scan" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_LOG_VCI_DATA", "VCIData für alle Instanzen mitloggen" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_LOG_ELDAVAN_INDICATION", "ELDAVANIndication für alle FirmwareDriver-Instanzen mitloggen" },
                { "__DESCRIPTIONFILEHANDLING_LOG_LEVEL_RUNTIME", "Fibex runtime" },
                { "__DESCRIPTIONFILEHANDLING_LOG_LEVEL_FIBEX3", "Fibex 3 parser" },
                { "__DESCRIPTIONFILEHANDLING_LOG_LEVEL_CANDB", "Can DB parser" },
                { "__DESCRIPTIONFILEHANDLING_LOG_LEVEL_CANDB2FIBEX", "Can DB to Fibex converter" },
                { "__DESCRIPTIONFILEHANDLING_LOG_LEVEL_COMFORT", "Comfort Klasse" },
                { "__DESCRIPTIONFILEHANDLING_LOG_LEVEL_FIBEXVISITOR", "FibexVisitor Klasse" },
                { "__DATALOGGER_LOG_LEVEL_DATALOGGER", "Datenlogger" },
                { "__DATALOGGER_LOG_LEVEL_CONVERTER", "Konverter" },
                { "__DATALOGGER_LOG_LEVEL_DATALGGERMODEL", "Model" },
                { "__DATALOGGER_LOG_LEVEL_STATE_MACHINE", "State Machine" },
                { "__FIRMWAREDRIVERINSTANCEMANAGER_LOG_LEVEL_FIRMWAREDRIVERINSTANCEMANAGER", "Firmware Driver Instance Manager" },
                { "__FIRMWAREHANDLING_LOG_LEVEL_BASE", "Basis" },
                { "__FIRMWAREHANDLING_LOG_LEVEL_UPDATER", "Aktualisator" },
                { "__FIRMWAREHANDLING_LOG_LEVEL_UPDATER_HSX", "Aktualisator HSX" },
                { "__FIRMWAREHANDLING_LOG_LEVEL_UPDATER_HSC", "Aktualisator HSC" },
                { "__FIRMWAREHANDLING_LOG_LEVEL_UPDATER_HSD", "Aktualisator HSD" },
                { "__PARAMETERHANDLING_LOG_LEVEL_PARAMETERHANDLING_BASE", "Parameterinitialisation" },
                { "__PARAMETERHANDLING_LOG_LEVEL_VCI_PARAMETER", "VCI Parameter" },
                { "__PARAMETERHANDLING_LOG_LEVEL_MITARIX_PARA", "mitarixPara.xml" },
                { "__UTILITIES_LOG_LEVEL_SERVICE_STARTER", "Dienststarter" },
                { "__UTILITIES_LOG_LEVEL_LOG_FACTORY", "Loggerfabrik" },
                { "__UTILITIES_LOG_LEVEL_LOGGER", "Logger" },
                { "__UTILITIES_LOG_LEVEL_VIRTUAL_DEVICES", "Virtuelle Geräte" },
                { "__UTILITIES_LOG_LEVEL_CONFIGURATION", "Configuration" },
                { "__UTILITIES_LOG_LEVEL_CRYPTOGRAPHY", "Kryptographie" },
                { "__UTILITIES_LOG_LEVEL_LICENSE", "Lizenz" },
                { "__UTILITIES_LOG_LEVEL_HELPERS", "Helpers" },
                { "__UTILITIES_LOG_LEVEL_PARAMETERIZED_SAMMSG", "Parameterized MitarixMsg" },
                { "__UTILITIES_LOG_LEVEL_RPC_HELPERS", "RPC Helpers" },
                { "__UTILITIES_LOG_LEVEL_SERIALIZATION", "Serialization" },
                { "__UTILITIES_LOG_LEVEL_TINYXML", "TinyXML" },
                { "__UTILITIES_LOG_LEVEL_VCI_HELPERS", "VCI Helpers" },
                { "__UTILITIES_LOG_LEVEL_VCI_STRUCTURES", "VCI Structures" },
                { "__UTILITIES_LOG_LEVEL_UTIL", "Utilities" },
                { "__UTILITIES_LOG_LEVEL_COMFORT", "Komfortklassen" },
                { "__UTILITIES_LOG_LEVEL_THREADING", "Threading" },
                { "__UTILITIES_LOG_LEVEL_PERFORMANCE", "Leistungstest" },
                { "__UTILITIES_LOG_LEVEL_BUSLOADMEASUREMENT", "Bus load measurement" },
                { "__UTILITIES_LOG_LEVEL_WATCHDOG", "WatchDog" },
                { "__UTILITIES_LOG_LEVEL_MDF4FILE", "MDF4 File" },
                { "__TCPLOGSERVER_LOG_LEVEL_LOG_SERVER", "Logging Server" },
                { "__TCPLOGSERVER_LOG_LEVEL_LOG_ACCEPTOR", "Logging Verbindungsannehmer" },
                { "__TCPLOGSERVER_LOG_LEVEL_LOG_CONNECTION_FACTORY", "Logging Verbindungsfabrik" },
                { "__TCPLOGSERVER_LOG_LEVEL_LOG_CONNECTION", "Logging Verbindung" },
                { "__USERMODUL01_LOG_LEVEL_LOG_LEVEL_01", "Log Level 01" },
                { "__USERMODUL01_LOG_LEVEL_LOG_LEVEL_02", "Log Level 02" },
                { "__USERMODUL01_LOG_LEVEL_LOG_LEVEL_03", "Log Level 03" },
                { "__USERMODUL02_LOG_LEVEL_LOG_LEVEL_01", "Log Level 01" },
                { "__USERMODUL02_LOG_LEVEL_LOG_LEVEL_02", "Log Level 02" },
                { "__USERMODUL02_LOG_LEVEL_LOG_LEVEL_03", "Log Level 03" },
                { "__USERMODUL03_LOG_LEVEL_LOG_LEVEL_01", "Log Level 01" },
                { "__USERMODUL03_LOG_LEVEL_LOG_LEVEL_02", "Log Level 02" },
                { "__USERMODUL03_LOG_LEVEL_LOG_LEVEL_03", "Log Level 03" },
                { "__PDUAPI_LOG_LEVEL_LOG_NORMAL_ON", "Spezieller LogLevel, wird ausgewertet, ob alle LogMessages (gesetzt), oder nur Fehler und Warnungen (nicht gesetzt) geschrieben werden" },
                { "__PDUAPI_LOG_LEVEL_LOG_BASE", "Basis Loglevel PDU API" },
                { "__PDUAPI_LOG_LEVEL_LOG_API_INTERFACE", "PDU API Interface" },
                { "__PDUAPI_LOG_LEVEL_LOG_COM_PRIMITIVES", "ComPrimitives werden geloggt" },
                { "__PDUAPI_LOG_LEVEL_LOG_ELDAVAN_ACCESS", "Funktionen mit dem direkten Zugriff auf ELDAVAN" },
                { "__PDUAPI_LOG_LEVEL_LOG_BUS_MONITORING_TRACE", "Busdataverkehr wird geloggt (ist unabhängig von dem NormalLog-LogLevel) " },
                { "__VCICONFIGURATIONUPDATER_LOG_LEVEL_LOG_BASE", "Basis Loglevel VCIConfigurationUpdater" },
                { "__PYTHONWRAPPER_LOG_LEVEL_LOG_BASE", "Basis Loglevel des Python Wrappers" },
                { "__OBDLIBRARY_LOG_LEVEL_LOG_BASE", "Basis Loglevel OBDLibrary" },
                { "__TRACEHANDLING_LOG_LEVEL_TRACEHANDLING_BASE", "Trace-behandlung" },
                { "__VIRTUALCHANNELLAYER_LOG_LEVEL_VIRTUAL_CHANNEL_LAYER_BASE", "Basis Log-Loglevel" },
                { "__ELDAVAN_LOG_LVL_ERROR", "Fehler" },
                { "__ELDAVAN_LOG_LVL_WARNING", "Warnung" },
                { "__ELDAVAN_LOG_LVL_INFO", "Information" },
                { "__ELDAVAN_LOG_LVL_EXEC_STATE", "Ausführungszustand" },
                { "__ELDAVAN_LOG_LVL_ALL", "Alle" }
            });

            // English log level labels for the same 85 identifiers, in the same order as the de-DE
            // table above. A new level has to be added to both blocks, because each culture's
            // inner dictionary is looked up separately. Several labels match the German text
            // exactly, such as "ByteCode Generator", "VCI Scan" and "Logging Server". The
            // "__PDUAPI_LOG_LEVEL_LOG_NORMAL_ON" label describes a switch between logging all
            // messages and logging only errors and warnings, and the bus trace label says the
            // trace does not depend on that switch. This table only stores that text and takes no
            // action on it.
            LogLevelNames.Add("en-US", new Dictionary<string, string>() {
                { "__BLOCKSEQUENCERBYTECODEGENERATOR_LOG_LEVEL_BYTECODEGENERATOR", "ByteCode Generator" },
                { "__BLOCKSEQUENCERHANDLING_LOG_LEVEL_BLOCKSEQUENCERHANDLING", "BlockSequencer Handling" },
                { "__COMMANDPROCESSOR_LOG_LEVEL_COMMANDPROCESSOR", "Command Processor" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION", "Connection" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_LOG_COMMANDS", "Log commands between PC and VCI" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_OBSERVER", "ConnectionObserver" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_TCP", "Connection TCP" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_USB_HSX", "Connection USB HSX" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_USB_HSP", "Connection USB HSP" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_UDP", "Connection UDP" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_USB", "Connection USB" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_VIRTUAL_SERVER", "Connection Virtual Server" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_VIRTUAL_CLIENT", "Connection Virtual Client" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_VCI_SCAN", "VCI Scan" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_LOG_VCI_DATA", "Log VCIData for all instances" },
                { "__CONNECTIONHANDLING_LOG_LEVEL_LOG_ELDAVAN_INDICATION", "Log ELDAVANIndication for all FirmwareDriverInstances" },
                { "__DESCRIPTIONFILEHANDLING_LOG_LEVEL_RUNTIME", "Fibex runtime" },
                { "__DESCRIPTIONFILEHANDLING_LOG_LEVEL_FIBEX3", "Fibex 3 parser" },
                { "__DESCRIPTIONFILEHANDLING_LOG_LEVEL_CANDB", "Can DB parser" },
                { "__DESCRIPTIONFILEHANDLING_LOG_LEVEL_CANDB2FIBEX", "Can DB to Fibex converter" },
                { "__DESCRIPTIONFILEHANDLING_LOG_LEVEL_COMFORT", "Comfort class" },
                { "__DESCRIPTIONFILEHANDLING_LOG_LEVEL_FIBEXVISITOR", "FibexVisitor class" },
                { "__DATALOGGER_LOG_LEVEL_DATALOGGER", "Data Logger" },
                { "__DATALOGGER_LOG_LEVEL_CONVERTER", "Converter" },
                { "__DATALOGGER_LOG_LEVEL_DATALGGERMODEL", "Model" },
                { "__DATALOGGER_LOG_LEVEL_STATE_MACHINE", "State Machine" },
                { "__FIRMWAREDRIVERINSTANCEMANAGER_LOG_LEVEL_FIRMWAREDRIVERINSTANCEMANAGER", "Firmware Driver Instance Manager" },
                { "__FIRMWAREHANDLING_LOG_LEVEL_BASE", "Base" },
                { "__FIRMWAREHANDLING_LOG_LEVEL_UPDATER", "Updater" },
                { "__FIRMWAREHANDLING_LOG_LEVEL_UPDATER_HSX", "Updater HSX" },
                { "__FIRMWAREHANDLING_LOG_LEVEL_UPDATER_HSC", "Updater HSC" },
                { "__FIRMWAREHANDLING_LOG_LEVEL_UPDATER_HSD", "Updater HSD" },
                { "__PARAMETERHANDLING_LOG_LEVEL_PARAMETERHANDLING_BASE", "Parameter initialization" },
                { "__PARAMETERHANDLING_LOG_LEVEL_VCI_PARAMETER", "VCI Parameter" },
                { "__PARAMETERHANDLING_LOG_LEVEL_MITARIX_PARA", "mitarixPara.xml" },
                { "__UTILITIES_LOG_LEVEL_SERVICE_STARTER", "Service Starter" },
                { "__UTILITIES_LOG_LEVEL_LOG_FACTORY", "Logger Factory" },
                { "__UTILITIES_LOG_LEVEL_LOGGER", "Logger" },
                { "__UTILITIES_LOG_LEVEL_VIRTUAL_DEVICES", "Virtual Devices" },
                { "__UTILITIES_LOG_LEVEL_CONFIGURATION", "Configuration" },
                { "__UTILITIES_LOG_LEVEL_CRYPTOGRAPHY", "Cryptography" },
                { "__UTILITIES_LOG_LEVEL_LICENSE", "License" },
                { "__UTILITIES_LOG_LEVEL_HELPERS", "Helpers" },
                { "__UTILITIES_LOG_LEVEL_PARAMETERIZED_SAMMSG", "Parameterized MitarixMsg" },
                { "__UTILITIES_LOG_LEVEL_RPC_HELPERS", "RPC Helpers" },
                { "__UTILITIES_LOG_LEVEL_SERIALIZATION", "Serialization" },
                { "__UTILITIES_LOG_LEVEL_TINYXML", "TinyXML" },
                { "__UTILITIES_LOG_LEVEL_VCI_HELPERS", "VCI Helpers" },
                { "__UTILITIES_LOG_LEVEL_VCI_STRUCTURES", "VCI Structures" },
                { "__UTILITIES_LOG_LEVEL_UTIL", "Utilities" },
                { "__UTILITIES_LOG_LEVEL_COMFORT", "Comfort layer" },
                { "__UTILITIES_LOG_LEVEL_THREADING", "Threading" },
                { "__UTILITIES_LOG_LEVEL_PERFORMANCE", "Performance test" },
                { "__UTILITIES_LOG_LEVEL_BUSLOADMEASUREMENT", "Bus load measurement" },
                { "__UTILITIES_LOG_LEVEL_WATCHDOG", "WatchDog" },
                { "__UTILITIES_LOG_LEVEL_MDF4FILE", "MDF4 File" },
                { "__TCPLOGSERVER_LOG_LEVEL_LOG_SERVER", "Logging Server" },
                { "__TCPLOGSERVER_LOG_LEVEL_LOG_ACCEPTOR", "Logging Connection Acceptor" },
                { "__TCPLOGSERVER_LOG_LEVEL_LOG_CONNECTION_FACTORY", "Logging Connection Factory" },
                { "__TCPLOGSERVER_LOG_LEVEL_LOG_CONNECTION", "Logging Connection" },
                { "__USERMODUL01_LOG_LEVEL_LOG_LEVEL_01", "Log Level 01" },
                { "__USERMODUL01_LOG_LEVEL_LOG_LEVEL_02", "Log Level 02" },
                { "__USERMODUL01_LOG_LEVEL_LOG_LEVEL_03", "Log Level 03" },
                { "__USERMODUL02_LOG_LEVEL_LOG_LEVEL_01", "Log Level 01" },
                { "__USERMODUL02_LOG_LEVEL_LOG_LEVEL_02", "Log Level 02" },
                { "__USERMODUL02_LOG_LEVEL_LOG_LEVEL_03", "Log Level 03" },
                { "__USERMODUL03_LOG_LEVEL_LOG_LEVEL_01", "Log Level 01" },
                { "__USERMODUL03_LOG_LEVEL_LOG_LEVEL_02", "Log Level 02" },
                { "__USERMODUL03_LOG_LEVEL_LOG_LEVEL_03", "Log Level 03" },
                { "__PDUAPI_LOG_LEVEL_LOG_NORMAL_ON", "Special log level, is used as a switch to define if all log messages (set) or only errors and warnings (not set) be logged" },
                { "__PDUAPI_LOG_LEVEL_LOG_BASE", "Base log level PDU API" },
                { "__PDUAPI_LOG_LEVEL_LOG_API_INTERFACE", "PDU API Interface" },
                { "__PDUAPI_LOG_LEVEL_LOG_COM_PRIMITIVES", "Logging of ComPrimitives" },
                { "__PDUAPI_LOG_LEVEL_LOG_ELDAVAN_ACCESS", "Functions with direct Hardware access" },
                { "__PDUAPI_LOG_LEVEL_LOG_BUS_MONITORING_TRACE", "Bustrace will be logged (it depends not on NormalLog-LogLevel)" },
                { "__VCICONFIGURATIONUPDATER_LOG_LEVEL_LOG_BASE", "Base log level VCIConfigurationUpdater" },
                { "__PYTHONWRAPPER_LOG_LEVEL_LOG_BASE", "Base log level Python Wrapper" },
                { "__OBDLIBRARY_LOG_LEVEL_LOG_BASE", "Base Loglevel OBDLibrary" },
                { "__TRACEHANDLING_LOG_LEVEL_TRACEHANDLING_BASE", "Trace Handling" },
                { "__VIRTUALCHANNELLAYER_LOG_LEVEL_VIRTUAL_CHANNEL_LAYER_BASE", "Base log level" },
                { "__ELDAVAN_LOG_LVL_ERROR", "Error" },
                { "__ELDAVAN_LOG_LVL_WARNING", "Warning" },
                { "__ELDAVAN_LOG_LVL_INFO", "Information" },
                { "__ELDAVAN_LOG_LVL_EXEC_STATE", "Execution state" },
                { "__ELDAVAN_LOG_LVL_ALL", "All" }
            });
        }
    }
}
