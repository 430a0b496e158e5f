/*
 * Maps configuration.xml onto classes for XmlSerializer, with Configuration as the root holding
 * the VCI, Logging and ApplicationSettings lists. The Add and Remove helpers replace these arrays
 * with new ones rather than changing them in place, and Devices reads them with null taken as
 * empty. Elements that can take several forms are object properties whose runtime type picks the
 * element name. Where two names share TCPType, as TCP and Virtual do, ItemChoiceType settles which
 * one is meant. Attributes paired with a *Specified flag are written only when that flag is true,
 * and each logging module's LogLevel entries are limited to that module's own enum.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

// The ELDAVAN configuration file (configuration.xml) as XmlSerializer classes: the VCIs with their
// connections, applications and SPA instance creation, the logging setup and the global
// application settings. The logging modules and their log levels are the ones the
// ConnectionAssistant's LoggingModulesLanguageSupport names.
namespace ELDAVANConfig
{
    [XmlRoot("Configuration")]
    public partial class Configuration
    {
        /// <summary>
        /// One VCI element per device sits directly under the root, with no wrapper. The property
        /// is null on a new Configuration, which is why the helpers go through Devices.
        /// </summary>
        [XmlElement("VCI")]
        public VCIType[] VCI { get; set; }

        /// <summary>
        /// Repeated Logging elements, unwrapped like VCI, each with its own general levels, logger
        /// and module levels.
        /// </summary>
        [XmlElement("Logging")]
        public LoggingType[] Logging { get; set; }

        /// <summary>
        /// Unlike VCI and Logging, this list is written inside an ApplicationSettings wrapper, with
        /// one Application element per entry; the same element type also appears under each VCI.
        /// </summary>
        [XmlArray("ApplicationSettings")]
        [XmlArrayItem("Application")]
        public ApplicationParametersTypeApplication[] ApplicationSettings { get; set; }

        /// <summary>
        /// XmlIgnore keeps this view out of the file. It gives an empty sequence for a null VCI, so
        /// the LINQ calls below work before any device is added.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<VCIType> Devices
        {
            get { return VCI ?? new VCIType[0]; }
        }

        /// <summary>
        /// Builds a new array from the current devices plus the given one, so a null VCI yields a
        /// one-element array. The old array is left unchanged, duplicates aren't checked, and a
        /// null argument is appended as it is.
        /// </summary>
        public void AddDevice(VCIType device)
        {
            VCI = Devices.Concat(new[] { device }).ToArray();
        }

        /// <summary>
        /// Keeps every device for which != holds, so all entries equal to the argument are removed.
        /// Removing a device that isn't there still rebuilds the array, which turns a null VCI into
        /// an empty one.
        /// </summary>
        public void RemoveDevice(VCIType device)
        {
            VCI = Devices.Where(d => d != device).ToArray();
        }

        /// <summary>
        /// Matches a device by serial number and by a Virtual connection whose IP equals the given
        /// string exactly. For data read from the file the cast to TCPType holds, because the
        /// Virtual choice maps to TCPType. The uint argument widens to long for the comparison, so
        /// a negative stored SerialNumber can't match. SingleOrDefault gives null when nothing
        /// matches and throws InvalidOperationException when two devices match.
        /// </summary>
        public VCIType FindVirtualDevice(uint serialNumber, string ip)
        {
            return Devices.SingleOrDefault(d => d.SerialNumber == serialNumber
                && d.Connection.Any(c => c.ItemElementName == ItemChoiceType.Virtual && ((TCPType)c.Item).IP == ip));
        }

        /// <summary>
        /// The hardware counterpart: the one device with this serial number and no Virtual
        /// connection, with the same null and exception results as FindVirtualDevice. A virtual and
        /// a real device may share a serial number, since each search excludes the other kind.
        /// </summary>
        public VCIType FindNonVirtualDevice(uint serialNumber)
        {
            return Devices.SingleOrDefault(d => d.SerialNumber == serialNumber && !d.IsDeviceVirtual());
        }
    }

    public partial class VCIType
    {
        /// <summary>
        /// An empty Connection array lets AddConnection and IsDeviceVirtual run on a device created
        /// in code, as both read the array without a null check.
        /// </summary>
        public VCIType()
        {
            Connection = new ConnectionType[0];
        }

        /// <summary>
        /// Following XmlSerializer's Specified convention, SerialNumber is written only when
        /// SerialNumberSpecified is true; reading a file sets the flag when the attribute is
        /// present.
        /// </summary>
        [XmlAttribute]
        public long SerialNumber { get; set; }

        [XmlIgnore]
        public bool SerialNumberSpecified { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public bool IsVisible { get; set; }

        /// <summary>
        /// While this is false, IsVisible is left out of the file whatever its value, and a file
        /// without the attribute reads back as false.
        /// </summary>
        [XmlIgnore]
        public bool IsVisibleSpecified { get; set; }

        /// <summary>
        /// Hardware has no Specified flag, so it is always written, as HSX (value 0) when never
        /// set. IsDeviceVirtual doesn't look at it.
        /// </summary>
        [XmlAttribute]
        public VCITypeHardware Hardware { get; set; }

        /// <summary>
        /// One Connection element per entry, unwrapped; the Find methods and IsDeviceVirtual search
        /// these.
        /// </summary>
        [XmlElement("Connection")]
        public ConnectionType[] Connection { get; set; }

        /// <summary>
        /// Only the item name is given, so the wrapper element takes the property name,
        /// ApplicationSettings, matching the root-level list.
        /// </summary>
        [XmlArrayItem("Application")]
        public ApplicationParametersTypeApplication[] ApplicationSettings { get; set; }

        /// <summary>
        /// Written as a Virtual child element only when it is not null.
        /// </summary>
        public VirtualVCIType Virtual { get; set; }

        /// <summary>
        /// A mixed list in one InstanceCreation wrapper. Each entry's runtime type picks its
        /// element name, and the order of CreateFromSpa and ApplySpa entries is kept. An object of
        /// any other type can't be serialized.
        /// </summary>
        [XmlArrayItem("CreateFromSpa", typeof(CreateFromSpaType))]
        [XmlArrayItem("ApplySpa", typeof(ApplySpaType))]
        public object[] InstanceCreation { get; set; }

        /// <summary>
        /// Needs a non-null Connection, which the constructor supplies, and appends by building a
        /// new array. For the result to serialize, the connection's ItemElementName must already
        /// match its Item.
        /// </summary>
        public void AddConnection(ConnectionType connection)
        {
            Connection = Connection.Concat(new[] { connection }).ToArray();
        }

        /// <summary>
        /// Treats a null ApplicationSettings as empty, since nothing here initializes it; a device
        /// with no settings ends up with a one-entry array.
        /// </summary>
        public void AddApplicationSetting(ApplicationParametersTypeApplication application)
        {
            ApplicationSettings = (ApplicationSettings ?? new ApplicationParametersTypeApplication[0]).Concat(new[] { application }).ToArray();
        }

        /// <summary>
        /// A device counts as virtual when at least one connection is the Virtual choice, whatever
        /// Hardware says. A device with Hardware Virtual and only TCP connections returns false,
        /// and so does an empty Connection array.
        /// </summary>
        public bool IsDeviceVirtual()
        {
            return Connection.Any(c => c.ItemElementName == ItemChoiceType.Virtual);
        }
    }

    /// <summary>
    /// Values are written by member name, so the attribute text is exactly HSX, VINing_1000 and so
    /// on; renaming a member changes which files can be read.
    /// </summary>
    public enum VCITypeHardware
    {
        HSX,
        HSC,
        VINing_1000,
        VINing_2000,
        Virtual,
    }

    public partial class ConnectionType
    {
        /// <summary>
        /// TCP and Virtual both hold a TCPType, so the object's type alone can't tell which element
        /// to write. XmlChoiceIdentifier makes the serializer take the element name from
        /// ItemElementName when writing, and set ItemElementName when reading.
        /// </summary>
        [XmlElement("TCP", typeof(TCPType))]
        [XmlElement("USB", typeof(USBType))]
        [XmlElement("Virtual", typeof(TCPType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        /// <summary>
        /// Must agree with Item before writing. A TCPType with TCP is written as a TCP element and
        /// the same object with Virtual as a Virtual element, while a pairing such as USB with a
        /// TCPType makes serialization fail. The default is TCP, so a new Virtual or USB connection
        /// needs this set.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    /// <summary>
    /// IncludeInSchema = false keeps this helper enum out of generated schemas. Its member names
    /// must equal the element names on Item for the serializer to map them.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        TCP,
        USB,
        Virtual,
    }

    public partial class TCPType
    {
        /// <summary>
        /// For a Virtual connection, this is the value FindVirtualDevice compares with its ip
        /// argument, as plain strings.
        /// </summary>
        [XmlAttribute]
        public string IP { get; set; }

        /// <summary>
        /// ushort limits ports to 0 through 65535, so a larger number in the file fails
        /// deserialization; an unset port is written as 0.
        /// </summary>
        [XmlAttribute]
        public ushort Port { get; set; }
    }

    public partial class USBType
    {
        /// <summary>
        /// A USB connection's own serial number, separate from the VCI's SerialNumber. It has no
        /// Specified flag, so it is always written.
        /// </summary>
        [XmlAttribute]
        public long SerialNumber { get; set; }
    }

    public partial class VirtualVCIType
    {
        /// <summary>
        /// VirtualId and IPMask are left out while null; Port has no Specified flag and is always
        /// written.
        /// </summary>
        [XmlAttribute]
        public string VirtualId { get; set; }

        [XmlAttribute]
        public string IPMask { get; set; }

        [XmlAttribute]
        public ushort Port { get; set; }
    }

    public partial class CreateFromSpaType
    {
        [XmlAttribute]
        public string File { get; set; }

        /// <summary>
        /// Both flags appear in the file only when their Specified companions are true; a file
        /// without them reads back as false.
        /// </summary>
        [XmlAttribute]
        public bool StartBlocksequencer { get; set; }

        [XmlIgnore]
        public bool StartBlocksequencerSpecified { get; set; }

        [XmlAttribute]
        public bool StartMeasurement { get; set; }

        [XmlIgnore]
        public bool StartMeasurementSpecified { get; set; }
    }

    public partial class ApplySpaType
    {
        /// <summary>
        /// File is left out while null, like the other string attributes here.
        /// </summary>
        [XmlAttribute]
        public string File { get; set; }

        /// <summary>
        /// The instance numbers, comma-separated ("1,2,3").
        /// </summary>
        [XmlAttribute]
        public string InstanceNumber { get; set; }

        /// <summary>
        /// ApplyCounter and the four *Matches flags each need their Specified companion set to be
        /// written. When absent from the file they read as 0 or false with the flag false, so
        /// callers can tell an absent attribute from a false one.
        /// </summary>
        [XmlAttribute]
        public uint ApplyCounter { get; set; }

        [XmlIgnore]
        public bool ApplyCounterSpecified { get; set; }

        [XmlAttribute]
        public bool BusMatches { get; set; }

        [XmlIgnore]
        public bool BusMatchesSpecified { get; set; }

        [XmlAttribute]
        public bool ChannelMatches { get; set; }

        [XmlIgnore]
        public bool ChannelMatchesSpecified { get; set; }

        [XmlAttribute]
        public bool FunctionMatches { get; set; }

        [XmlIgnore]
        public bool FunctionMatchesSpecified { get; set; }

        [XmlAttribute]
        public bool ProtocolMatches { get; set; }

        [XmlIgnore]
        public bool ProtocolMatchesSpecified { get; set; }
    }

    [XmlRoot("Application")]
    public partial class ApplicationParametersTypeApplication
    {
        /// <summary>
        /// XmlRoot names this element Application when it is serialized on its own; inside the
        /// lists above, the XmlArrayItem name applies instead.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// The serializer matches enum names exactly, so each spelling of yes and no the file may
        /// use is its own member below, and the spelling read is the spelling written back.
        /// </summary>
        [XmlAttribute]
        public ApplicationParametersTypeApplicationActive Active { get; set; }

        [XmlIgnore]
        public bool ActiveSpecified { get; set; }

        /// <summary>
        /// One unwrapped Parameter element per name and value pair; both stay strings, with no
        /// typing here.
        /// </summary>
        [XmlElement("Parameter")]
        public ApplicationParametersTypeApplicationParameter[] Parameter { get; set; }
    }

    public enum ApplicationParametersTypeApplicationActive
    {
        /// <summary>
        /// Yes, yes and YES are distinct values, as are the three No forms, so a test for an active
        /// application has to accept all three spellings.
        /// </summary>
        Yes,
        yes,
        YES,
        No,
        no,
        NO,
    }

    public partial class ApplicationParametersTypeApplicationParameter
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    public partial class LoggingType
    {
        /// <summary>
        /// Each part is an optional child element, left out while null.
        /// </summary>
        public GeneralLogLevelType GeneralLogLevels { get; set; }

        public LoggerType Logger { get; set; }

        public ModulesType Modules { get; set; }
    }

    public partial class GeneralLogLevelType
    {
        /// <summary>
        /// One LogLevel element per entry; text that isn't one of the enum names fails
        /// deserialization.
        /// </summary>
        [XmlElement("LogLevel")]
        public GeneralLogLevelTypeLogLevel[] Items { get; set; }
    }

    public enum GeneralLogLevelTypeLogLevel
    {
        /// <summary>
        /// The names, leading underscores included, are the exact text in the file.
        /// </summary>
        __ELDAVAN_LOG_LVL_ERROR,
        __ELDAVAN_LOG_LVL_WARNING,
        __ELDAVAN_LOG_LVL_INFO,
        __ELDAVAN_LOG_LVL_EXEC_STATE,
        __ELDAVAN_LOG_LVL_ALL,
    }

    public partial class LoggerType
    {
        [XmlAttribute]
        public string Id { get; set; }

        /// <summary>
        /// Each of the four logger elements has its own class, so the runtime type of Item alone
        /// picks the element. Any other type fails serialization, and a null Item writes no logger
        /// element.
        /// </summary>
        [XmlElement("ConsoleLogger", typeof(ConsoleLoggerType))]
        [XmlElement("TCPLogger", typeof(TCPLoggerType))]
        [XmlElement("FileLogger", typeof(FileLoggerType))]
        [XmlElement("MultiFileLogger", typeof(MultiFileLoggerType))]
        public object Item { get; set; }

        /// <summary>
        /// The formatter is a separate optional child element of the logger, left out while null.
        /// </summary>
        public LogFormatterType Formatter { get; set; }
    }

    /// <summary>
    /// Logs to the console; it has no settings.
    /// </summary>
    public partial class ConsoleLoggerType
    {
    }

    /// <summary>
    /// Logs to the clients of the TCP log server; it has no settings.
    /// </summary>
    public partial class TCPLoggerType
    {
    }

    public partial class FileLoggerType
    {
        public FileLoggerType()
        {
            // Starting with an empty string rather than null means a FileLogger created in code
            // still writes a FilePath attribute, empty until set.
            FilePath = "";
        }

        [XmlAttribute]
        public string FilePath { get; set; }

        [XmlAttribute]
        public bool Binary { get; set; }

        [XmlIgnore]
        public bool BinarySpecified { get; set; }

        /// <summary>
        /// Defaults to APPEND, the first member, but is written only when AppendingModeSpecified is
        /// true.
        /// </summary>
        [XmlAttribute]
        public FileLoggerTypeAppendingMode AppendingMode { get; set; }

        [XmlIgnore]
        public bool AppendingModeSpecified { get; set; }
    }

    public enum FileLoggerTypeAppendingMode
    {
        APPEND,
        OVERWRITE,
    }

    /// <summary>
    /// Logs to a series of files, a new one when a file reaches the size limit (0: one file).
    /// </summary>
    public partial class MultiFileLoggerType
    {
        /// <summary>
        /// ulong, so a negative or non-numeric value fails deserialization; with no Specified flag
        /// it is always written, as 0 when unset.
        /// </summary>
        [XmlAttribute]
        public ulong FileSizeLimit { get; set; }
    }

    public partial class LogFormatterType
    {
        /// <summary>
        /// As with the logger, Item's runtime type selects which of the three formatter elements is
        /// written.
        /// </summary>
        [XmlElement("CSVLogFormatter", typeof(LogFormatterTypeCSVLogFormatter))]
        [XmlElement("PCAPLogFormatter", typeof(LogFormatterTypePCAPLogFormatter))]
        [XmlElement("TranslatedLogFormatter", typeof(LogFormatterTypeTranslatedLogFormatter))]
        public object Item { get; set; }
    }

    public partial class LogFormatterTypeCSVLogFormatter
    {
    }

    public partial class LogFormatterTypePCAPLogFormatter
    {
    }

    public partial class LogFormatterTypeTranslatedLogFormatter
    {
    }

    /// <summary>
    /// The log levels set per logging module: one property per module.
    /// </summary>
    public partial class ModulesType
    {
        /// <summary>
        /// Each module is an optional child element named after its property and left out while
        /// null. Its LogLevel entries use that module's own enum, so a level name from one module
        /// is rejected inside another.
        /// </summary>
        public BlockSequencerByteCodeGeneratorType BlockSequencerByteCodeGenerator { get; set; }

        public BlockSequencerHandlingType BlockSequencerHandling { get; set; }

        public CommandProcessorType CommandProcessor { get; set; }

        public ConnectionHandlingType ConnectionHandling { get; set; }

        public DescriptionFileHandlingType DescriptionFileHandling { get; set; }

        public FileHandlingType FileHandling { get; set; }

        public DataLoggerType DataLogger { get; set; }

        public FirmwareDriverInstanceManagerType FirmwareDriverInstanceManager { get; set; }

        public FirmwareHandlingType FirmwareHandling { get; set; }

        public ParameterHandlingType ParameterHandling { get; set; }

        public UserDataHandlingType UserDataHandling { get; set; }

        public UtilitiesType Utilities { get; set; }

        public TCPLogServerType TCPLogServer { get; set; }

        public UserModul01Type UserModul01 { get; set; }

        public UserModul02Type UserModul02 { get; set; }

        public UserModul03Type UserModul03 { get; set; }

        public PduApiType PduApi { get; set; }

        public VCIConfigurationUpdaterType VCIConfigurationUpdater { get; set; }

        public PythonWrapperType PythonWrapper { get; set; }

        public OBDLibraryType OBDLibrary { get; set; }

        public TraceHandlingType TraceHandling { get; set; }

        public VirtualChannelLayerType VirtualChannelLayer { get; set; }
    }

    public partial class BlockSequencerByteCodeGeneratorType
    {
        /// <summary>
        /// All the module types below share this shape: an unwrapped LogLevel element per entry,
        /// typed by that module's enum.
        /// </summary>
        [XmlElement("LogLevel")]
        public BlockSequencerByteCodeGeneratorTypeLogLevel[] Items { get; set; }
    }

    public enum BlockSequencerByteCodeGeneratorTypeLogLevel
    {
        /// <summary>
        /// The only valid level name here; the array still allows the element to repeat.
        /// </summary>
        __BLOCKSEQUENCERBYTECODEGENERATOR_LOG_LEVEL_BYTECODEGENERATOR,
    }

    public partial class BlockSequencerHandlingType
    {
        [XmlElement("LogLevel")]
        public BlockSequencerHandlingTypeLogLevel[] Items { get; set; }
    }

    public enum BlockSequencerHandlingTypeLogLevel
    {
        __BLOCKSEQUENCERHANDLING_LOG_LEVEL_BLOCKSEQUENCERHANDLING,
    }

    public partial class CommandProcessorType
    {
        [XmlElement("LogLevel")]
        public CommandProcessorTypeLogLevel[] Items { get; set; }
    }

    public enum CommandProcessorTypeLogLevel
    {
        __COMMANDPROCESSOR_LOG_LEVEL_COMMANDPROCESSOR,
    }

    public partial class ConnectionHandlingType
    {
        [XmlElement("LogLevel")]
        public ConnectionHandlingTypeLogLevel[] Items { get; set; }
    }

    public enum ConnectionHandlingTypeLogLevel
    {
        /// <summary>
        /// Thirteen levels. The file holds the names, not the numbers from the declaration order,
        /// so renaming a member changes the file format while reordering doesn't change the XML
        /// text.
        /// </summary>
        __CONNECTIONHANDLING_LOG_LEVEL_CONNECTION,
        __CONNECTIONHANDLING_LOG_LEVEL_LOG_COMMANDS,
        __CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_OBSERVER,
        __CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_TCP,
        __CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_USB_HSX,
        __CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_USB_HSP,
        __CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_UDP,
        __CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_USB,
        __CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_VIRTUAL_SERVER,
        __CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_VIRTUAL_CLIENT,
        __CONNECTIONHANDLING_LOG_LEVEL_VCI_SCAN,
        __CONNECTIONHANDLING_LOG_LEVEL_LOG_VCI_DATA,
        __CONNECTIONHANDLING_LOG_LEVEL_LOG_ELDAVAN_INDICATION,
    }

    public partial class DescriptionFileHandlingType
    {
        [XmlElement("LogLevel")]
        public DescriptionFileHandlingTypeLogLevel[] Items { get; set; }
    }

    public enum DescriptionFileHandlingTypeLogLevel
    {
        /// <summary>
        /// Six levels for this module, each written as its full name.
        /// </summary>
        __DESCRIPTIONFILEHANDLING_LOG_LEVEL_RUNTIME,
        __DESCRIPTIONFILEHANDLING_LOG_LEVEL_FIBEX3,
        __DESCRIPTIONFILEHANDLING_LOG_LEVEL_CANDB,
        __DESCRIPTIONFILEHANDLING_LOG_LEVEL_CANDB2FIBEX,
        __DESCRIPTIONFILEHANDLING_LOG_LEVEL_COMFORT,
        __DESCRIPTIONFILEHANDLING_LOG_LEVEL_FIBEXVISITOR,
    }

    public partial class FileHandlingType
    {
        [XmlElement("LogLevel")]
        public FileHandlingTypeLogLevel[] Items { get; set; }
    }

    /// <summary>
    /// The language support names no level of this module; it has the one module-wide level.
    /// </summary>
    public enum FileHandlingTypeLogLevel
    {
        __FILEHANDLING_LOG_LEVEL_FILEHANDLING,
    }

    public partial class DataLoggerType
    {
        [XmlElement("LogLevel")]
        public DataLoggerTypeLogLevel[] Items { get; set; }
    }

    public enum DataLoggerTypeLogLevel
    {
        /// <summary>
        /// Member names are the exact strings in the file, so each must appear in the XML spelled
        /// just as it is declared here.
        /// </summary>
        __DATALOGGER_LOG_LEVEL_DATALOGGER,
        __DATALOGGER_LOG_LEVEL_CONVERTER,
        __DATALOGGER_LOG_LEVEL_DATALGGERMODEL,
        __DATALOGGER_LOG_LEVEL_STATE_MACHINE,
    }

    public partial class FirmwareDriverInstanceManagerType
    {
        [XmlElement("LogLevel")]
        public FirmwareDriverInstanceManagerTypeLogLevel[] Items { get; set; }
    }

    public enum FirmwareDriverInstanceManagerTypeLogLevel
    {
        __FIRMWAREDRIVERINSTANCEMANAGER_LOG_LEVEL_FIRMWAREDRIVERINSTANCEMANAGER,
    }

    public partial class FirmwareHandlingType
    {
        [XmlElement("LogLevel")]
        public FirmwareHandlingTypeLogLevel[] Items { get; set; }
    }

    public enum FirmwareHandlingTypeLogLevel
    {
        __FIRMWAREHANDLING_LOG_LEVEL_BASE,
        __FIRMWAREHANDLING_LOG_LEVEL_UPDATER,
        __FIRMWAREHANDLING_LOG_LEVEL_UPDATER_HSX,
        __FIRMWAREHANDLING_LOG_LEVEL_UPDATER_HSC,
        __FIRMWAREHANDLING_LOG_LEVEL_UPDATER_HSD,
    }

    public partial class ParameterHandlingType
    {
        [XmlElement("LogLevel")]
        public ParameterHandlingTypeLogLevel[] Items { get; set; }
    }

    public enum ParameterHandlingTypeLogLevel
    {
        __PARAMETERHANDLING_LOG_LEVEL_PARAMETERHANDLING_BASE,
        __PARAMETERHANDLING_LOG_LEVEL_VCI_PARAMETER,
        __PARAMETERHANDLING_LOG_LEVEL_MITARIX_PARA,
    }

    public partial class UserDataHandlingType
    {
        [XmlElement("LogLevel")]
        public UserDataHandlingTypeLogLevel[] Items { get; set; }
    }

    /// <summary>
    /// The language support names no level of this module; it has the one module-wide level.
    /// </summary>
    public enum UserDataHandlingTypeLogLevel
    {
        __USERDATAHANDLING_LOG_LEVEL_USERDATAHANDLING,
    }

    public partial class UtilitiesType
    {
        [XmlElement("LogLevel")]
        public UtilitiesTypeLogLevel[] Items { get; set; }
    }

    public enum UtilitiesTypeLogLevel
    {
        /// <summary>
        /// The longest list, with 21 levels; as everywhere here, a level that isn't listed can't be
        /// read for this module.
        /// </summary>
        __UTILITIES_LOG_LEVEL_SERVICE_STARTER,
        __UTILITIES_LOG_LEVEL_LOG_FACTORY,
        __UTILITIES_LOG_LEVEL_LOGGER,
        __UTILITIES_LOG_LEVEL_VIRTUAL_DEVICES,
        __UTILITIES_LOG_LEVEL_CONFIGURATION,
        __UTILITIES_LOG_LEVEL_CRYPTOGRAPHY,
        __UTILITIES_LOG_LEVEL_LICENSE,
        __UTILITIES_LOG_LEVEL_HELPERS,
        __UTILITIES_LOG_LEVEL_PARAMETERIZED_SAMMSG,
        __UTILITIES_LOG_LEVEL_RPC_HELPERS,
        __UTILITIES_LOG_LEVEL_SERIALIZATION,
        __UTILITIES_LOG_LEVEL_TINYXML,
        __UTILITIES_LOG_LEVEL_VCI_HELPERS,
        __UTILITIES_LOG_LEVEL_VCI_STRUCTURES,
        __UTILITIES_LOG_LEVEL_UTIL,
        __UTILITIES_LOG_LEVEL_COMFORT,
        __UTILITIES_LOG_LEVEL_THREADING,
        __UTILITIES_LOG_LEVEL_PERFORMANCE,
        __UTILITIES_LOG_LEVEL_BUSLOADMEASUREMENT,
        __UTILITIES_LOG_LEVEL_WATCHDOG,
        __UTILITIES_LOG_LEVEL_MDF4FILE,
    }

    public partial class TCPLogServerType
    {
        [XmlElement("LogLevel")]
        public TCPLogServerTypeLogLevel[] Items { get; set; }
    }

    public enum TCPLogServerTypeLogLevel
    {
        /// <summary>
        /// Four levels for this module's LogLevel entries.
        /// </summary>
        __TCPLOGSERVER_LOG_LEVEL_LOG_SERVER,
        __TCPLOGSERVER_LOG_LEVEL_LOG_ACCEPTOR,
        __TCPLOGSERVER_LOG_LEVEL_LOG_CONNECTION_FACTORY,
        __TCPLOGSERVER_LOG_LEVEL_LOG_CONNECTION,
    }

    public partial class UserModul01Type
    {
        [XmlElement("LogLevel")]
        public UserModul01TypeLogLevel[] Items { get; set; }
    }

    public enum UserModul01TypeLogLevel
    {
        /// <summary>
        /// UserModul01 to 03 have the same three level names apart from their prefix, but as
        /// separate enums a level of one can't be stored in another.
        /// </summary>
        __USERMODUL01_LOG_LEVEL_LOG_LEVEL_01,
        __USERMODUL01_LOG_LEVEL_LOG_LEVEL_02,
        __USERMODUL01_LOG_LEVEL_LOG_LEVEL_03,
    }

    public partial class UserModul02Type
    {
        [XmlElement("LogLevel")]
        public UserModul02TypeLogLevel[] Items { get; set; }
    }

    public enum UserModul02TypeLogLevel
    {
        __USERMODUL02_LOG_LEVEL_LOG_LEVEL_01,
        __USERMODUL02_LOG_LEVEL_LOG_LEVEL_02,
        __USERMODUL02_LOG_LEVEL_LOG_LEVEL_03,
    }

    public partial class UserModul03Type
    {
        [XmlElement("LogLevel")]
        public UserModul03TypeLogLevel[] Items { get; set; }
    }

    public enum UserModul03TypeLogLevel
    {
        __USERMODUL03_LOG_LEVEL_LOG_LEVEL_01,
        __USERMODUL03_LOG_LEVEL_LOG_LEVEL_02,
        __USERMODUL03_LOG_LEVEL_LOG_LEVEL_03,
    }

    public partial class PduApiType
    {
        [XmlElement("LogLevel")]
        public PduApiTypeLogLevel[] Items { get; set; }
    }

    public enum PduApiTypeLogLevel
    {
        __PDUAPI_LOG_LEVEL_LOG_NORMAL_ON,
        __PDUAPI_LOG_LEVEL_LOG_BASE,
        __PDUAPI_LOG_LEVEL_LOG_API_INTERFACE,
        __PDUAPI_LOG_LEVEL_LOG_COM_PRIMITIVES,
        __PDUAPI_LOG_LEVEL_LOG_ELDAVAN_ACCESS,
        __PDUAPI_LOG_LEVEL_LOG_BUS_MONITORING_TRACE,
    }

    public partial class VCIConfigurationUpdaterType
    {
        [XmlElement("LogLevel")]
        public VCIConfigurationUpdaterTypeLogLevel[] Items { get; set; }
    }

    public enum VCIConfigurationUpdaterTypeLogLevel
    {
        /// <summary>
        /// Each module from here to the end has exactly one valid level name.
        /// </summary>
        __VCICONFIGURATIONUPDATER_LOG_LEVEL_LOG_BASE,
    }

    public partial class PythonWrapperType
    {
        [XmlElement("LogLevel")]
        public PythonWrapperTypeLogLevel[] Items { get; set; }
    }

    public enum PythonWrapperTypeLogLevel
    {
        __PYTHONWRAPPER_LOG_LEVEL_LOG_BASE,
    }

    public partial class OBDLibraryType
    {
        [XmlElement("LogLevel")]
        public OBDLibraryTypeLogLevel[] Items { get; set; }
    }

    public enum OBDLibraryTypeLogLevel
    {
        __OBDLIBRARY_LOG_LEVEL_LOG_BASE,
    }

    public partial class TraceHandlingType
    {
        [XmlElement("LogLevel")]
        public TraceHandlingTypeLogLevel[] Items { get; set; }
    }

    public enum TraceHandlingTypeLogLevel
    {
        __TRACEHANDLING_LOG_LEVEL_TRACEHANDLING_BASE,
    }

    public partial class VirtualChannelLayerType
    {
        [XmlElement("LogLevel")]
        public VirtualChannelLayerTypeLogLevel[] Items { get; set; }
    }

    public enum VirtualChannelLayerTypeLogLevel
    {
        /// <summary>
        /// Like the others, this is written exactly as named; LogLevel text with any other value
        /// fails deserialization of the whole file.
        /// </summary>
        __VIRTUALCHANNELLAYER_LOG_LEVEL_VIRTUAL_CHANNEL_LAYER_BASE,
    }
}
