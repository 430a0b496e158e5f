using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace InterfaceCommunications.Configuration
{
    /// <summary>
    /// Selects which of the two configuration stores a call works on.
    /// </summary>
    public enum ConfigLocation
    {
        Local,
        Application,
    }

    /// <summary>
    /// Imports, exports, loads and saves device configuration, logging setup and global application
    /// settings.
    /// </summary>
    public interface IConfigImporter
    {
        /// <summary>
        /// I/O failures are raised through this event with short and long messages, not returned to
        /// the caller.
        /// </summary>
        event EventHandler<ConfigIOErrorEventArgs> ConfigIOError;

        #region Devices

        void ExportDevices(ConfigLocation location, IEnumerable<IDevice> devices);
        void ImportConfigToDevice(ConfigLocation location, IDevice device);
        /// <summary>
        /// Devices found in the configuration but not in the given list come back through the out
        /// list.
        /// </summary>
        void ImportConfigToDevices(ConfigLocation location, IEnumerable<IDevice> devices, out List<IDevice> newImportedDevices);
        void LoadConfig(ConfigLocation location, string configFile);
        /// <summary>
        /// Async form of LoadConfig; the other async members pair with their sync forms in the same
        /// way.
        /// </summary>
        Task LoadConfigAsync(ConfigLocation location, string configFile);
        void LoadConfigFromUserDefinedFile(string configFile);
        void SaveConfig(ConfigLocation location);
        Task SaveConfigAsync(ConfigLocation location);
        void SaveConfigTo(ConfigLocation location, string configFile);
        Task SaveConfigToAsync(ConfigLocation location, string configFile);
        void RemoveDevice(ConfigLocation location, IDevice device);
        /// <summary>
        /// Drops only the virtual information and keeps the device entry.
        /// </summary>
        void RemoveVirtualInformation(ConfigLocation location, IDevice device);
        List<IDevice> ImportDevicesFromConfig(ConfigLocation location);

        string GetConfigPath(ConfigLocation location);
        string GetConfigDirectoryPath(ConfigLocation location);
        string GetCommonAppDataPath();

        #endregion

        #region Logging
        /// <summary>
        /// Turns the logging on or off
        /// </summary>
        /// <param name="active"></param>
        void SetLoggingActive(bool active);
        /// <summary>
        /// Returns if the logging is active or not
        /// </summary>
        /// <returns></returns>
        bool GetLoggingActive();
        /// <summary>
        /// Returns the LogLevel enum type to work with
        /// </summary>
        /// <returns></returns>
        System.Type GetGeneralLogLevelType();
        /// <summary>
        /// Sets the general LogLevels of the logger which will configured
        /// </summary>
        /// <param name="logLevels">An array of wanted Loglevels (as an enum)</param>
        void SetGeneralLogLevels(Enum[] logLevels);
        /// <summary>
        /// Get the general LogLevels of the logger that is configured
        /// </summary>
        /// <returns>An array of Loglevels</returns>
        Enum[] GetGeneralLogLevels();

        /// <summary>
        /// Returns all types of loggers that can be configured
        /// </summary>
        /// <returns></returns>
        System.Type[] GetLoggerTypes();
        /// <summary>
        /// Returns all types of formatter that can be configured
        /// </summary>
        /// <returns></returns>
        System.Type[] GetFormatterTypes();

        /// <summary>
        /// Sets the id of the logger which will be configured
        /// </summary>
        /// <param name="id"></param>
        void SetLoggerId(string id);
        /// <summary>
        /// Retrieves the LoggerId of the logger
        /// </summary>
        /// <returns></returns>
        string GetLoggerId();
        /// <summary>
        /// Sets the logger you want to configure
        /// </summary>
        /// <param name="logger">The wanted logger (which has to be a ILogger)</param>
        void SetLogger(object logger);
        /// <summary>
        /// Retrieves the logger of the logger
        /// </summary>
        /// <returns></returns>
        object GetLogger();
        /// <summary>
        /// Sets the formatter of the logger
        /// </summary>
        /// <param name="formatter">The wanted formatter (which has to be a IFormatter)</param>
        void SetFormatters(object formatter);
        /// <summary>
        /// Retrieves the formatter of the logger
        /// </summary>
        /// <returns></returns>
        object GetFormatter();

        /// <summary>
        /// Retrieves all module types that can be configued
        /// </summary>
        /// <returns></returns>
        string[] GetModuleTypes();
        /// <summary>
        /// Returns the type of the LogLevels enum
        /// </summary>
        /// <param name="module">The module you want, typicalls the namespace</param>
        /// <returns></returns>
        Type GetModuleLogLevelsType(string module);
        /// <summary>
        /// Retrieves the module LogLevels configuration for the given module
        /// </summary>
        /// <param name="module">The module you want, typicalls the namespace</param>
        /// <returns></returns>
        Enum[] GetModuleLogLevels(string module);
        /// <summary>
        /// Sets the new module LogLevels configuration for the given module
        /// </summary>
        /// <param name="module">The module you want, typicalls the namespace</param>
        /// <param name="logLevels">The LogLevel enum that you want to configure</param>
        void SetModule(string module, Enum[] logLevels);
        /// <summary>
        /// Removes the log level setup stored for the given module.
        /// </summary>
        void RemoveModule(string module);
        #endregion

        #region Global Application Settings
        /// <summary>
        /// Same two-level layout as IDevice.ApplicationSettings: application name, then setting
        /// name.
        /// </summary>
        void SetGlobalApplicationSettings(Dictionary<string, Dictionary<string, string>> settings);
        /// <summary>
        /// Returns the settings from the config file.
        /// (should contains all settings which are from Application Interface and set by Administrator)
        /// </summary>
        /// <returns></returns>
        Dictionary<string, Dictionary<string, string>> GetGlobalApplicationSettings();
        #endregion
    }
}
