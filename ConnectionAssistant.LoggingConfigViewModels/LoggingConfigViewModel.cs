/*
 * Backs a logging configuration dialog: Init copies the importer's general levels, logger,
 * formatter and per-module levels into bindable state, the user edits that state, and
 * save-and-close writes it back through PropagateChanges before ConfigImporter.SaveConfig. Logger
 * and Formatter are picked by type name, and each name maps to one reflection-created instance
 * kept in a cache, so switching away and back keeps earlier edits. The file-logger properties read
 * and write straight through LoggerItem, and the Formatter setter changes them, so Logger has to
 * be set before Formatter. Opening an XML template replaces the shown settings and updates a list
 * of up to three recent files kept in ConfigVariables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml;
using System.Xml.Serialization;
using ConnectionAssistant.CommonViewModels;
using ConnectionAssistant.CommonViewModels.Helpers;
using ConnectionAssistant.CommonViewModels.ViewServiceInterfaces;
using InterfaceCommunications.Configuration;
using brareZa.ViewModels.MVVMBasics;
using CommandViewModel = ConnectionAssistant.CommonViewModels.CommandViewModel;

namespace ConnectionAssistant.LoggingConfigViewModels
{
    public partial class LoggingConfigViewModel : WindowViewModel
    {
        /// <summary>
        /// Raised by OnCloseLoggingConfig, which both the abort and the save-and-close commands
        /// call.
        /// </summary>
        public event EventHandler CloseLoggingConfig;
        /// <summary>
        /// Raised when an opened logging template cannot be read; handlers receive an
        /// ErrorViewModel built from resource keys.
        /// </summary>
        public event EventHandler<ErrorViewModelEventArgs> ErrorHappened;

        /// <summary>
        /// Instances keyed by logger type name, so each name maps to one object and keeps its
        /// settings across switches; Init and template loading also store their instances here.
        /// </summary>
        private Dictionary<string, object> _loggerCache = new Dictionary<string, object>();
        /// <summary>
        /// Same scheme as the logger cache, keyed by formatter type name.
        /// </summary>
        private Dictionary<string, object> _formatterCache = new Dictionary<string, object>();

        /// <summary>
        /// Type lists from the importer; the Logger and Formatter setters look names up here with
        /// Single, so a name missing from the list throws.
        /// </summary>
        private Type[] _formatterTypes;
        private Type[] _loggerTypes;

        /// <summary>
        /// Registers the dialog's two buttons; each command property is read once here, so each
        /// button keeps the RelayCommand created at this point.
        /// </summary>
        protected LoggingConfigViewModel() : base()
        {
            CommandList.Add(new GoOnCommandViewModel(AbortLoggingConfigCommand, null, "FinishConfig"));
            CommandList.Add(new OtherCommandViewModel("/Icons/browserShow.gif", SaveAndCloseLoggingConfigCommand, null, "SaveConfig"));
        }

        /// <summary>
        /// Order matters: the importer and variables must be assigned before the recent-files list
        /// and Init use them, and the command collection must exist before
        /// SetLastLoggingConfigFiles clears it.
        /// </summary>
        public LoggingConfigViewModel(IConfigImporter importer, IUserFileSelection userFileSelection, ConfigVariables configVariables) : this()
        {
            ConfigImporter = importer;
            UserFileSelection = userFileSelection;
            ConfigVariables = configVariables;

            LoggingConfigFileCommands = new ObservableCollection<CommandViewModel>();
            // Passing null only rebuilds the recent-file buttons from ConfigVariables without
            // changing the stored list.
            SetLastLoggingConfigFiles(null);

            Init();
        }

        public IConfigImporter ConfigImporter { get; protected set; }

        public IUserFileSelection UserFileSelection { get; protected set; }

        public ConfigVariables ConfigVariables { get; protected set; }

        #region General

        public IEnumerable<LogLevelViewModel> GeneralLogLevels { get; private set; }

        #endregion
        #region Logger

        private string _loggerId;

        public string LoggerId
        {
            get { return _loggerId; }
            set
            {
                _loggerId = value;
                RaisePropertyChanged("LoggerId");
            }
        }

        public IEnumerable<string> Loggers { get; private set; }

        private string _logger;
        /// <summary>
        /// Setting a name swaps LoggerItem to the cached instance for that name or creates one with
        /// the type's parameterless constructor; a null name throws in the dictionary lookup, so
        /// only names from Loggers are valid.
        /// </summary>
        public string Logger
        {
            get { return _logger; }
            set
            {
                _logger = value;

                object loggerItem;
                if (_loggerCache.TryGetValue(value, out loggerItem))
                    LoggerItem = loggerItem;
                else
                {
                    LoggerItem = Activator.CreateInstance(_loggerTypes.Single(t => t.Name == value));
                    _loggerCache[value] = LoggerItem;
                }

                RaisePropertyChanged("Logger");
            }
        }

        private object _loggerItem;
        public object LoggerItem
        {
            get { return _loggerItem; }
            set
            {
                _loggerItem = value;
                RaisePropertyChanged("LoggerItem");
            }
        }


        public IEnumerable<string> Formatters { get; private set; }

        private string _formatter;
        /// <summary>
        /// Switches LogFormatterItem the same way Logger does, then adjusts the current logger for
        /// the chosen format; because that reads LoggerItem, Logger must already hold the intended
        /// logger.
        /// </summary>
        public string Formatter
        {
            get { return _formatter; }
            set
            {
                _formatter = value;

                object logFormatterItem;

                if (_formatterCache.TryGetValue(value, out logFormatterItem))
                    LogFormatterItem = logFormatterItem;
                else
                {
                    LogFormatterItem = Activator.CreateInstance(_formatterTypes.Single(t => t.Name == value));
                    _formatterCache[value] = LogFormatterItem;
                }

                // PCAP on a single-file logger forces binary output and appending, and replaces
                // the file extension.
                if (_formatter == "LogFormatterTypePCAPLogFormatter")
                {
                    if (LoggerItem is ELDAVANConfig.FileLoggerType)
                    {
                        Binary = true;
                        BinarySpecified = true;
                        AppendingMode = ELDAVANConfig.FileLoggerTypeAppendingMode.APPEND;
                        AppendingModeSpecified = true;
                        // Only the text after the last dot is replaced: "trace.txt" becomes
                        // "trace.pcap" and "a.b.log" becomes "a.b.pcap", while a path without a
                        // dot is rejoined unchanged.
                        var parts = FilePath.Split('.');

                        if (parts.Length >= 2)
                            parts[parts.Length - 1] = "pcap";

                        FilePath = string.Join(".", parts);
                    }
                    else if (LoggerItem is ELDAVANConfig.MultiFileLoggerType)
                    {
                        FileSizeLimit = 0; // in PCAP-format there is always only one file data is written to
                    }
                }
                else if (_formatter == "LogFormatterTypeCSVLogFormatter")
                {
                    // CSV only renames the file, so "trace.txt" becomes "trace.csv"; binary and
                    // appending settings stay as they were.
                    if (LoggerItem is ELDAVANConfig.FileLoggerType)
                    {
                        var parts = FilePath.Split('.');

                        if (parts.Length >= 2)
                            parts[parts.Length - 1] = "csv";

                        FilePath = string.Join(".", parts);
                    }
                }

                RaisePropertyChanged("Formatter");
            }
        }

        /// <summary>
        /// Passes straight through to the current logger object, so it applies only while
        /// LoggerItem is a MultiFileLoggerType; the as-cast gives null for any other logger.
        /// </summary>
        public ulong FileSizeLimit
        {
            get { return (LoggerItem as ELDAVANConfig.MultiFileLoggerType).FileSizeLimit; }
            set
            {
                (LoggerItem as ELDAVANConfig.MultiFileLoggerType).FileSizeLimit = value;
                RaisePropertyChanged("FileSizeLimit");
            }
        }

        /// <summary>
        /// Like FileSizeLimit, this and the following file properties pass through to LoggerItem
        /// and apply only while it is a FileLoggerType.
        /// </summary>
        public bool Binary
        {
            get { return (LoggerItem as ELDAVANConfig.FileLoggerType).Binary; }
            set
            {
                (LoggerItem as ELDAVANConfig.FileLoggerType).Binary = value;
                RaisePropertyChanged("Binary");
            }
        }

        /// <summary>
        /// Under the XmlSerializer naming convention this flag decides whether Binary is written
        /// when the configuration is serialized, which is why the PCAP case sets both.
        /// </summary>
        public bool BinarySpecified
        {
            get { return (LoggerItem as ELDAVANConfig.FileLoggerType).BinarySpecified; }
            set
            {
                (LoggerItem as ELDAVANConfig.FileLoggerType).BinarySpecified = value;
                RaisePropertyChanged("BinarySpecified");
            }
        }

        public ELDAVANConfig.FileLoggerTypeAppendingMode AppendingMode
        {
            get { return (LoggerItem as ELDAVANConfig.FileLoggerType).AppendingMode; }
            set
            {
                (LoggerItem as ELDAVANConfig.FileLoggerType).AppendingMode = value;
                RaisePropertyChanged("AppendingMode");
            }
        }

        /// <summary>
        /// Rewritten by the Formatter setter and by the file dialog command; both go through this
        /// setter, so bound views see the new path.
        /// </summary>
        public string FilePath
        {
            get { return (LoggerItem as ELDAVANConfig.FileLoggerType).FilePath; }
            set
            {
                (LoggerItem as ELDAVANConfig.FileLoggerType).FilePath = value;
                RaisePropertyChanged("FilePath");
            }
        }

        /// <summary>
        /// Serializer flag for AppendingMode, set together with it in the PCAP case.
        /// </summary>
        public bool AppendingModeSpecified
        {
            get { return (LoggerItem as ELDAVANConfig.FileLoggerType).AppendingModeSpecified; }
            set
            {
                (LoggerItem as ELDAVANConfig.FileLoggerType).AppendingModeSpecified = value;
                RaisePropertyChanged("AppendingModeSpecified");
            }
        }

        private object _logFormatterItem;
        public object LogFormatterItem
        {
            get { return _logFormatterItem; }
            set
            {
                _logFormatterItem = value;
                RaisePropertyChanged("LogFormatterItem");
            }
        }


#endregion
        #region Modules

        public IEnumerable<LoggingModuleViewModel> Modules { get; private set; }

        #endregion

        /// <summary>
        /// Holds no state here: every read asks the importer, and a write reaches the importer and
        /// raises notification only when the value differs.
        /// </summary>
        public bool LoggingActive
        {
            get { return ConfigImporter.GetLoggingActive(); }
            set
            {
                if (value != ConfigImporter.GetLoggingActive())
                {
                    ConfigImporter.SetLoggingActive(value);
                    RaisePropertyChanged("LoggingActive");
                }
            }
        }

        /// <summary>
        /// Buttons for recently opened templates, rebuilt by SetLastLoggingConfigFiles; each passes
        /// its stored path string as the command parameter.
        /// </summary>
        public ObservableCollection<CommandViewModel> LoggingConfigFileCommands { get; set; } 

        /// <summary>
        /// Returns a new RelayCommand on each read; it only raises the close event and calls
        /// neither PropagateChanges nor SaveConfig.
        /// </summary>
        public ICommand AbortLoggingConfigCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    OnCloseLoggingConfig();
                });
            }
        }

        public ICommand SaveAndCloseLoggingConfigCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    // Edits must reach the importer before SaveConfig, otherwise the saved file
                    // would hold the importer's earlier state.
                    PropagateChanges();
                    ConfigImporter.SaveConfig(ConfigLocation.Application);
                    OnCloseLoggingConfig();
                });
            }
        }

        public ICommand OpenFileNamePlaceholderDialogCommand
        {
            // Created on first read and reused afterwards.
            get { return _openFileNamePlaceholderDialogCommand ?? (_openFileNamePlaceholderDialogCommand = new RelayCommand(ExecuteOpenFileNamePlaceholderDialogCommand)); }
        }

        public ICommand _openFileNamePlaceholderDialogCommand;

        /// <summary>
        /// Lets the user choose the file that the file logger writes, starting in the directory of
        /// its current file.
        /// </summary>
        private void ExecuteOpenFileNamePlaceholderDialogCommand(object parameter)
        {
            if (!(LoggerItem is ELDAVANConfig.FileLoggerType))
                return;
            // Starts in the application config directory when no path is set yet; an empty result
            // from the dialog leaves FilePath unchanged.
            string directory = string.IsNullOrEmpty(FilePath) ? ConfigImporter.GetConfigDirectoryPath(ConfigLocation.Application) : Path.GetDirectoryName(FilePath);
            string fileName = UserFileSelection.UserSelectFile("Log File|*.*", directory);
            if (!string.IsNullOrEmpty(fileName))
                FilePath = fileName;
        }

        public ICommand OpenLoggingConfigFileCommand
        {
            get { return _openLoggingConfigFileCommand ?? (_openLoggingConfigFileCommand = new RelayCommand(ExecuteOpenLoggingConfigFileCommand)); }
        }

        public ICommand _openLoggingConfigFileCommand;

        /// <summary>
        /// Opens a logging template: a recent-file button passes its path as the parameter,
        /// otherwise the user picks a file starting in LoggingTemplates, which is created first if
        /// absent.
        /// </summary>
        private void ExecuteOpenLoggingConfigFileCommand(object parameter)
        {
            string loggingConfigFileString = parameter as string;

            if (string.IsNullOrEmpty(loggingConfigFileString))
            {
                var startDir = Path.Combine(ConfigImporter.GetConfigDirectoryPath(ConfigLocation.Application), "LoggingTemplates");
                Directory.CreateDirectory(startDir);
                loggingConfigFileString = UserFileSelection.UserSelectFile("Config File (.xml)|*.xml", startDir);
            }

            if (!string.IsNullOrEmpty(loggingConfigFileString))
            {
                string loggingConfigFile;
                // A bare file name is taken relative to LoggingTemplates, so "debug.xml" resolves
                // to the config directory's LoggingTemplates/debug.xml, while a string with a
                // directory is used as given.
                if (Path.GetDirectoryName(loggingConfigFileString) == "")
                    loggingConfigFile = Path.Combine(ConfigImporter.GetConfigDirectoryPath(ConfigLocation.Application), "LoggingTemplates",
                                     loggingConfigFileString);
                else
                    loggingConfigFile = loggingConfigFileString;

                var loggingSerializer = new XmlSerializer(typeof(Logging));
                var configurationSerializer = new XmlSerializer(typeof (ELDAVANConfig.Configuration));
                ELDAVANConfig.LoggingType logging = null;

                try
                {
                    using (Stream stream = new FileStream(loggingConfigFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // DTD processing is prohibited and no resolver is set, so the reader
                        // follows no external references.
                        XmlReader reader = new XmlTextReader(stream) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

                        // The file may hold a standalone logging section or a full configuration;
                        // in the second case only its first logging entry is used, and a file
                        // matching neither leaves logging null so nothing changes.
                        if (loggingSerializer.CanDeserialize(reader))
                            logging = (Logging)loggingSerializer.Deserialize(reader);
                        else if (configurationSerializer.CanDeserialize(reader))
                        {
                            var configFile = (ELDAVANConfig.Configuration) configurationSerializer.Deserialize(reader);
                            logging = configFile.Logging[0];
                        }
                    }
                }
                catch (Exception)
                {
                    // Any open, read or parse failure is reported through ErrorHappened; logging
                    // stays null, so the shown settings are kept.
                    var sle = new ErrorViewModel(-1, "DeserializeXML", "DeserializeXMLError", "", false);
                    if (ErrorHappened != null)
                        ErrorHappened(this, new ErrorViewModelEventArgs(sle));
                }

                if (logging != null)
                {
                    // The original string is recorded rather than the resolved path, so a bare
                    // name stays bare in the list and is resolved again when reopened.
                    SetLastLoggingConfigFiles(loggingConfigFileString);

                    //first reset all types to inactive
                    foreach (var module in Modules)
                        foreach (var item in module.LogLevels)
                            item.Active = false;

                    // general
                    foreach (var logLevel in GeneralLogLevels)
                    {
                        // A level missing from the file's general section, or a file without that
                        // section, ends up inactive.
                        if (logging.GeneralLogLevels != null)
                            logLevel.Active = logging.GeneralLogLevels.Items.Any(p => p.Equals(logLevel.EnumValue));
                        else
                            logLevel.Active = false;
                    }

                    //logger
                    if (logging.Logger != null)
                    {
                        // Setting Logger creates or reuses a cached instance, then LoggerItem is
                        // replaced by the loaded one, which the cache then holds in its place.
                        LoggingActive = true;
                        // Reached only when the file names a logger; otherwise logger, formatter
                        // and LoggingActive keep their current values.
                        LoggerId = logging.Logger.Id;
                        Logger = logging.Logger.Item.GetType().Name;
                        LoggerItem = logging.Logger.Item;
                        _loggerCache[Logger] = LoggerItem;

                        // Formatter is set after the loaded logger is in place, so its PCAP or CSV
                        // changes apply to that logger; the loaded formatter then replaces the
                        // instance the setter put in the cache.
                        if (logging.Logger.Formatter != null)
                        {
                            Formatter = logging.Logger.Formatter.Item.GetType().Name;
                            LogFormatterItem = logging.Logger.Formatter.Item;
                            _formatterCache[Formatter] = LogFormatterItem;
                        }
                    }

                    // modules
                    if (logging.Modules != null)
                    {
                        // Each property of the module container maps to a module whose view model
                        // name equals the property's type name; a module that Init left out, or a
                        // level not in the module's list, is skipped.
                        var moduleProperties = typeof(ELDAVANConfig.ModulesType).GetProperties();

                        for(var i = 0; i < moduleProperties.Length; i++)
                        {
                            var property = moduleProperties[i];
                            var module = property.GetValue(logging.Modules, null);
                            var loggingModule = Modules.SingleOrDefault(m => m.Name == property.PropertyType.Name);
                            if (module != null && loggingModule != null)
                            {
                                // Each module object exposes its levels through a property named
                                // Items, read by reflection; only levels present both there and in
                                // the module's list are switched on, so a file listing A and B for
                                // a module offering A and C activates only A.
                                var logLevelsArray = module.GetType().GetProperty("Items");
                                var logLevels = logLevelsArray.GetValue(module, null) as Array;
                                if (logLevels != null)
                                    foreach (var logLevel in loggingModule.LogLevels.Where(l => logLevels.Cast<Enum>().Contains(l.EnumValue)))
                                        logLevel.Active = true;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Keeps the most recent templates first, at most three, in ConfigVariables as a
        /// semicolon-separated string; opening an existing entry moves it to the front.
        /// </summary>
        private void SetLastLoggingConfigFiles(string fileName)
        {
            List<string> loggingConfigFileStrings;
            if (ConfigVariables.LastLoggingConfigFiles != null)
                loggingConfigFileStrings = new List<string>(ConfigVariables.LastLoggingConfigFiles.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            else
            {
                loggingConfigFileStrings = new List<string>();
            }

            if (fileName != null)
            {
                // Worked example: stored "a;b;c" and opening "b" gives "b;a;c"; opening "d" gives
                // "d;a;b;c", then the fourth entry is dropped, leaving "d;a;b".
                loggingConfigFileStrings.Remove(fileName);
                loggingConfigFileStrings.Insert(0, fileName);
                if (loggingConfigFileStrings.Count > 3)
                    loggingConfigFileStrings.RemoveAt(3);
                ConfigVariables.LastLoggingConfigFiles = string.Join(";", loggingConfigFileStrings);
            }

            // Rebuilds every button; labels show only the file name while the parameter keeps the
            // full stored string.
            LoggingConfigFileCommands.Clear();
            foreach (var file in loggingConfigFileStrings)
                LoggingConfigFileCommands.Add(new OtherCommandViewModel(String.Empty, OpenLoggingConfigFileCommand, file, Path.GetFileName(file), 200, "", true));
        }


        public void OnCloseLoggingConfig()
        {
            if (CloseLoggingConfig != null)
                CloseLoggingConfig(this, new EventArgs());
        }

        /// <summary>
        /// Loads the importer's current settings into this view model; runs once from the
        /// constructor, after ConfigImporter is assigned.
        /// </summary>
        private void Init()
        {
            // General
            var generalLogLevels = new List<LogLevelViewModel>();

            var values = Enum.GetValues(ConfigImporter.GetGeneralLogLevelType());
            var generalConfiguredLogLevels = ConfigImporter.GetGeneralLogLevels();

            foreach (Enum logLevel in values)
            {
                // One entry per value of the importer's general level enum, active when the
                // importer reports that value as configured.
                var item = new LogLevelViewModel { EnumValue = logLevel, Name = Enum.GetName(ConfigImporter.GetGeneralLogLevelType(), logLevel), Active = generalConfiguredLogLevels.Contains(logLevel) };
                generalLogLevels.Add(item);
            }
            GeneralLogLevels = generalLogLevels;

            // Logger
            _loggerTypes = ConfigImporter.GetLoggerTypes();
            // These names are the values the Logger setter accepts.
            Loggers = _loggerTypes.Select(t => t.Name);

            LoggerId = ConfigImporter.GetLoggerId();

            LoggerItem = ConfigImporter.GetLogger();

            // The backing field is set directly so the Logger setter does not create a fresh
            // instance; with no configured id Logger stays null, and PropagateChanges then saves a
            // new ConsoleLoggerType.
            if (LoggerId != null && LoggerItem != null)
            {
                _logger = LoggerItem.GetType().Name;
                _loggerCache[_logger] = _loggerItem;
            }

            _formatterTypes = ConfigImporter.GetFormatterTypes();
            Formatters = _formatterTypes.Select(t => t.Name);

            LogFormatterItem = ConfigImporter.GetFormatter();

            if (LogFormatterItem != null)
            {
                // Same for the formatter; with none configured Formatter stays null, and saving
                // falls back to a new instance of the first formatter type.
                _formatter = LogFormatterItem.GetType().Name;
                _formatterCache[_formatter] = _logFormatterItem;
            }

            // Modules
            var modules = new List<LoggingModuleViewModel>();

            var moduleNames = ConfigImporter.GetModuleTypes();

            foreach (string moduleName in moduleNames)
            {
                var module = new LoggingModuleViewModel {Name = moduleName};

                var moduleType = ConfigImporter.GetModuleLogLevelsType(moduleName);

                // A module without a log level enum type is left out of Modules entirely, so
                // template loading and saving skip it.
                if (moduleType == null)
                    continue;

                var moduleLogLevelValues = Enum.GetValues(moduleType);
                var moduleConfiguredLogLevels = ConfigImporter.GetModuleLogLevels(moduleName);

                var moduleLogLevels = new List<LogLevelViewModel>();

                foreach (Enum moduleLogLevel in moduleLogLevelValues)
                {
                    var item = new LogLevelViewModel { EnumValue = moduleLogLevel, Name = Enum.GetName(ConfigImporter.GetModuleLogLevelsType(moduleName), moduleLogLevel) };

                    // null means value given for whole module
                    if (moduleConfiguredLogLevels != null)
                        item.Active = moduleConfiguredLogLevels.Contains(moduleLogLevel);

                    moduleLogLevels.Add(item);
                }

                module.LogLevels = moduleLogLevels;
                modules.Add(module);
            }

            Modules = modules;
        }

        /// <summary>
        /// Writes the dialog state into the importer; called only by save-and-close before
        /// SaveConfig. Without a chosen logger a new ConsoleLoggerType is stored, an empty id
        /// becomes "Default", and without a formatter a new instance of the first formatter type is
        /// stored.
        /// </summary>
        private void PropagateChanges()
        {
            //General
            var generalLogLevels = new List<Enum>();
            foreach (var logLevel in GeneralLogLevels)
            {
                if (logLevel.Active)
                    generalLogLevels.Add(logLevel.EnumValue);
            }
            ConfigImporter.SetGeneralLogLevels(generalLogLevels.ToArray());

            //Logger

            if (Logger == null)
                ConfigImporter.SetLogger(Activator.CreateInstance(_loggerTypes.Single(t => t.Name == "ConsoleLoggerType")));
            else
                ConfigImporter.SetLogger(LoggerItem);

            if (string.IsNullOrEmpty(LoggerId))
                ConfigImporter.SetLoggerId("Default");
            else
                ConfigImporter.SetLoggerId(LoggerId);

            if (Formatter == null)
                ConfigImporter.SetFormatters(Activator.CreateInstance(_formatterTypes.First()));
            else
                ConfigImporter.SetFormatters(LogFormatterItem);

            // Modules
            foreach (var module in Modules)
            {
                var moduleLogLevels = new List<Enum>();

                foreach (var logLevel in module.LogLevels)
                {
                    if (logLevel.Active)
                        moduleLogLevels.Add(logLevel.EnumValue);
                }

                // A module with no active level is removed from the configuration instead of being
                // saved with an empty list.
                if(moduleLogLevels.Any())
                    ConfigImporter.SetModule(module.Name, moduleLogLevels.ToArray());
                else
                    ConfigImporter.RemoveModule(module.Name);
            }
        }

        /// <summary>
        /// Subclass used as the root type of the first serializer tried when opening a template.
        /// </summary>
        public class Logging : ELDAVANConfig.LoggingType
        {}
    }

    /// <summary>
    /// Carries a LoggingConfigViewModel instance to event handlers.
    /// </summary>
    public class LoggingConfigVmEventArgs : EventArgs
    {
        public LoggingConfigVmEventArgs(LoggingConfigViewModel loggingConfigViewModel)
        {
            LoggingConfigViewModel = loggingConfigViewModel;
        }

        public LoggingConfigViewModel LoggingConfigViewModel { get; private set; }
    }
}
