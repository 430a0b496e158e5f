using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using InterfaceCommunications.Configuration;
using PriviNor.Utilities;

namespace InterfaceCommunications.ELDAVAN.Configuration
{
    /// <summary>
    /// Members that read configurations[location] through the indexer throw KeyNotFoundException
    /// until that location holds a configuration. These are ImportConfigToDevices,
    /// ImportDevicesFromConfig, RemoveDevice, RemoveVirtualInformation and every logging and
    /// global-settings member. A location gets a configuration from LoadConfig or ExportDevices,
    /// and Application also from a successful LoadConfigFromUserDefinedFile.
    /// </summary>
    public class ELDAVANConfigImporter : IConfigImporter
    {
        #region Events

        /// <summary>
        /// Occurs when an config IO error appears, e.g. access to a file is not permitted.
        /// </summary>
        public event EventHandler<ConfigIOErrorEventArgs> ConfigIOError;

        /// <summary>
        /// Raised while LoadConfig, LoadConfigFromUserDefinedFile or SaveConfigTo hold _loadObject,
        /// on the thread doing the work. The lock is reentrant, so a handler may call back into
        /// this importer on the same thread, but other threads waiting for the lock stay blocked
        /// until the handler returns. An exception thrown by a handler escapes the catch block and
        /// reaches the caller.
        /// </summary>
        protected void OnConfigIOError(ConfigIOErrorEventArgs args)
        {
            if (ConfigIOError != null)
                ConfigIOError(this, args);
        }

        #endregion

        #region members

        /// <summary>
        /// Taken by loading, saving and the changes of the devices, so none of them meets another
        /// half done.
        /// </summary>
        object _loadObject = new object();

        #endregion

        #region fields

        /// <summary>
        /// One deserialized configuration per location; loading replaces the whole object, while
        /// import, export and the logging members change the stored object in place.
        /// </summary>
        Dictionary<ConfigLocation, global::ELDAVANConfig.Configuration> configurations = new Dictionary<ConfigLocation, global::ELDAVANConfig.Configuration>();
        /// <summary>
        /// Paths recorded by LoadConfig, read by SaveConfig to know where to write; no other member
        /// adds to it.
        /// </summary>
        Dictionary<ConfigLocation, string> filePaths = new Dictionary<ConfigLocation, string>(); 

        #endregion

        #region auxiliary methods

        /// <summary>
        /// Exactly three spellings count for each answer. Any other value, such as a number outside
        /// the listed members, counts as inactive, the same as No.
        /// </summary>
        private static bool IsSoftwareActive(ELDAVANConfig.ApplicationParametersTypeApplicationActive value)
        {
            switch (value)
            {
                case ELDAVANConfig.ApplicationParametersTypeApplicationActive.Yes:
                case ELDAVANConfig.ApplicationParametersTypeApplicationActive.yes:
                case ELDAVANConfig.ApplicationParametersTypeApplicationActive.YES:
                    return true;
                case ELDAVANConfig.ApplicationParametersTypeApplicationActive.No:
                case ELDAVANConfig.ApplicationParametersTypeApplicationActive.no:
                case ELDAVANConfig.ApplicationParametersTypeApplicationActive.NO:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps the five config hardware kinds one to one, and anything else becomes Unspecified.
        /// No config value yields HSL.
        /// </summary>
        private static DeviceHardwareType ToDeviceHardwareType(ELDAVANConfig.VCITypeHardware hardware)
        {
            switch (hardware)
            {
                case ELDAVANConfig.VCITypeHardware.HSX:
                    return DeviceHardwareType.HSX;
                case ELDAVANConfig.VCITypeHardware.HSC:
                    return DeviceHardwareType.HSC;
                case ELDAVANConfig.VCITypeHardware.VINing_1000:
                    return DeviceHardwareType.VINing_1000;
                case ELDAVANConfig.VCITypeHardware.VINing_2000:
                    return DeviceHardwareType.VINing_2000;
                case ELDAVANConfig.VCITypeHardware.Virtual:
                    return DeviceHardwareType.Virtual;
                default:
                    return DeviceHardwareType.Unspecified;
            }
        }

        /// <summary>
        /// Returns false for HSL, Unspecified and unlisted kinds, meaning there is no hardware
        /// value to store.
        /// </summary>
        private static bool ToConfigHardwareType(DeviceHardwareType hardware, out ELDAVANConfig.VCITypeHardware? configHardware)
        {
            switch (hardware)
            {
                case DeviceHardwareType.HSL:
                    configHardware = null;
                    return false;
                case DeviceHardwareType.HSX:
                    configHardware = ELDAVANConfig.VCITypeHardware.HSX;
                    return true;
                case DeviceHardwareType.HSC:
                    configHardware = ELDAVANConfig.VCITypeHardware.HSC;
                    return true;
                case DeviceHardwareType.VINing_1000:
                    configHardware = ELDAVANConfig.VCITypeHardware.VINing_1000;
                    return true;
                case DeviceHardwareType.VINing_2000:
                    configHardware = ELDAVANConfig.VCITypeHardware.VINing_2000;
                    return true;
                case DeviceHardwareType.Virtual:
                    configHardware = ELDAVANConfig.VCITypeHardware.Virtual;
                    return true;
                case DeviceHardwareType.Unspecified:
                    configHardware = null;
                    return false;
                default:
                    configHardware = null;
                    return false;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Always replaces what the location held, even when the read fails, so unsaved in-memory
        /// edits to that location are lost on every call. Outcomes: a valid file gives its
        /// deserialized content; a missing file gives a new empty Configuration; a read or access
        /// error, invalid XML or any other error gives an empty one plus a ConfigIOError event.
        /// </summary>
        public void LoadConfig(ConfigLocation location, string configFile)
        {
            // Loading, saving and the changes of the devices share one lock, so none of them
            // overlaps another; the other members take no lock.
            lock (_loadObject)
            {
                try
                {
                    // The path is recorded before reading. SaveConfig then writes to it even if
                    // the file was missing or was not valid, but not where it could not be read.
                    filePaths[location] = configFile;

                    // File.Exists also returns false for a path it cannot check, such as a
                    // malformed or inaccessible one. Such a path therefore yields an empty
                    // configuration with the path kept, and raises no event.
                    if (File.Exists(configFile))
                    {
                        // The reader prohibits DTDs and resolves no external resources. A document
                        // containing a DTD makes the reader throw inside Deserialize, which
                        // reports it as InvalidOperationException, so it takes the
                        // InvalidConfigFile branch.
                        using (var fs = new FileStream(configFile, FileMode.Open, FileAccess.Read))
                        using (var reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                        {
                            // For a serializer built from a Type alone, .NET caches the generated
                            // serialization code, so building one per call does not regenerate it
                            // each time.
                            var xmlSerializer = new XmlSerializer(typeof(global::ELDAVANConfig.Configuration));
                            configurations[location] = (global::ELDAVANConfig.Configuration)xmlSerializer.Deserialize(reader);
                        }
                    }
                    else
                        configurations[location] = new global::ELDAVANConfig.Configuration();
                }
                catch (IOException ex)
                {
                    // FileNotFoundException, DirectoryNotFoundException and other read errors land
                    // here, since they derive from IOException. The event carries the operation
                    // name, the exception's type name and its message.
                    OnConfigIOError(new ConfigIOErrorEventArgs("LoadConfig", ex.GetType().Name, ex.Message));
                    // After any failure the location still holds an empty configuration. Lookups
                    // such as configurations[location] keep working. A file that could not be read
                    // is not overwritten with it by SaveConfig.
                    configurations[location] = new global::ELDAVANConfig.Configuration();
                    filePaths.Remove(location);
                }
                catch (UnauthorizedAccessException ex)
                {
                    // Access denied does not derive from IOException, so it needs its own branch;
                    // it is handled the same way, including forgetting the recorded path.
                    OnConfigIOError(new ConfigIOErrorEventArgs("LoadConfig", ex.GetType().Name, ex.Message));
                    configurations[location] = new global::ELDAVANConfig.Configuration();
                    filePaths.Remove(location);
                }
                catch (InvalidOperationException ex)
                {
                    // XmlSerializer wraps parse errors so that the outer message gives the
                    // position and the inner one says what was wrong; both are joined with a line
                    // break so handlers see both.
                    var message = ex.Message;
                    if (ex.InnerException != null)
                        message += "\n" + ex.InnerException.Message;
                    OnConfigIOError(new ConfigIOErrorEventArgs("LoadConfig", "InvalidConfigFile", message));
                    try
                    {
                        // Path.ChangeExtension swaps only the last extension, so configuration.xml
                        // is copied to configuration.err in the same folder, overwriting an
                        // earlier copy. Failures of the copy are swallowed, so the event stays the
                        // only report. The path stays in filePaths here, so a following SaveConfig
                        // writes the empty configuration over this file, while the .err copy keeps
                        // its old content.
                        File.Copy(configFile, Path.ChangeExtension(configFile, "err"), true);
                    }
                    catch (Exception) { }
                    configurations[location] = new global::ELDAVANConfig.Configuration();
                }
                catch (Exception ex)
                {
                    // Catches what the branches above do not, for example ArgumentException or
                    // NotSupportedException from FileStream for a malformed path. The error code
                    // is the fixed word Exception and the message reads "TypeName: message". As in
                    // the invalid-file branch, a .err copy is attempted and the path stays
                    // recorded.
                    OnConfigIOError(new ConfigIOErrorEventArgs("LoadConfig", "Exception", string.Format("{0}: {1}", ex.GetType().Name, ex.Message)));
                    try
                    {
                        File.Copy(configFile, Path.ChangeExtension(configFile, "err"), true);
                    }
                    catch (Exception) { }
                    configurations[location] = new global::ELDAVANConfig.Configuration();
                }
            }
        }

        /// <summary>
        /// Unlike LoadConfig, no save path is recorded. A missing or unreadable file leaves the
        /// previous Application configuration in place, so SaveConfig does not write to this file.
        /// </summary>
        public void LoadConfigFromUserDefinedFile(string configFile)
        {
            lock (_loadObject)
            {
                try
                {
                    // Only the Application location is ever written here, and only after a
                    // successful parse. A missing file returns without any event and without
                    // changing anything.
                    if (File.Exists(configFile))
                    {
                        using (var fs = new FileStream(configFile, FileMode.Open, FileAccess.Read))
                        using (var reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                        {
                            var xmlSerializer = new XmlSerializer(typeof(global::ELDAVANConfig.Configuration));
                            configurations[ConfigLocation.Application] = (global::ELDAVANConfig.Configuration)xmlSerializer.Deserialize(reader);
                        }
                    }
                }
                catch (IOException ex)
                {
                    // Errors are reported under the operation name LoadConfig, the same as
                    // LoadConfig itself, so handlers cannot tell the two callers apart by that
                    // name.
                    OnConfigIOError(new ConfigIOErrorEventArgs("LoadConfig", ex.GetType().Name, ex.Message));
                }
                catch (UnauthorizedAccessException ex)
                {
                    OnConfigIOError(new ConfigIOErrorEventArgs("LoadConfig", ex.GetType().Name, ex.Message));
                }
                catch (InvalidOperationException ex)
                {
                    var message = ex.Message;
                    if (ex.InnerException != null)
                        message += "\n" + ex.InnerException.Message;
                    OnConfigIOError(new ConfigIOErrorEventArgs("LoadConfig", "InvalidConfigFile", message));
                    try
                    {
                        // As in LoadConfig, a file that fails to parse is copied beside itself
                        // with the .err extension. The previous Application configuration is also
                        // kept here after a parse error or any other exception, because nothing is
                        // assigned in the catch blocks.
                        File.Copy(configFile, Path.ChangeExtension(configFile, "err"), true);
                    }
                    catch (Exception) { }
                }
                catch (Exception ex)
                {
                    OnConfigIOError(new ConfigIOErrorEventArgs("LoadConfig", "Exception", string.Format("{0}: {1}", ex.GetType().Name, ex.Message)));
                    try
                    {
                        File.Copy(configFile, Path.ChangeExtension(configFile, "err"), true);
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Task.Start queues the work on TaskScheduler.Current, which is the thread pool unless the
        /// call is made from a task running on another scheduler. LoadConfig catches the exceptions
        /// of the read itself, so the task normally completes even when loading failed. Failures
        /// show only through ConfigIOError, raised on the worker thread.
        /// </summary>
        public Task LoadConfigAsync(ConfigLocation location, string configFile)
        {
            var task = new Task(() =>
            {
                LoadConfig(location, configFile);
            });
            task.Start();
            return task;
        }

        /// <summary>
        /// Exceptions that SaveConfigTo does not catch fault the returned task instead of reaching
        /// the caller directly. Examples are serialization errors, and ArgumentOutOfRangeException
        /// for an unknown location.
        /// </summary>
        public Task SaveConfigAsync(ConfigLocation location)
        {
            var task = new Task(() =>
            {
                SaveConfig(location);
            });
            task.Start();
            return task;
        }

        /// <summary>
        /// Does nothing, and raises no event, when the location has no configuration yet. The path
        /// given here is not recorded, so SaveConfig keeps writing to the path LoadConfig stored.
        /// </summary>
        public void SaveConfigTo(ConfigLocation location, string configFile)
        {
            lock (_loadObject)
            {
                if (configurations.ContainsKey(location))
                {
                    // The directory created is the location's standard config directory, not the
                    // folder of configFile. A configFile in a folder that does not exist fails
                    // with DirectoryNotFoundException, which is reported through ConfigIOError.
                    // The directory lookup and CreateDirectory run outside the try, so their
                    // exceptions reach the caller.
                    var configPath = GetConfigDirectoryPath(location);
                    if (Directory.Exists(configPath) == false)
                        Directory.CreateDirectory(configPath);
                    try
                    {
                        // FileMode.Create truncates an existing file before anything is written.
                        // Only IOException and UnauthorizedAccessException are caught; the
                        // InvalidOperationException XmlSerializer throws for an object it cannot
                        // serialize propagates.
                        using (var fs = new FileStream(configFile, FileMode.Create))
                        {
                            var xmlSerializer = new XmlSerializer(typeof(global::ELDAVANConfig.Configuration));
                            xmlSerializer.Serialize(fs, configurations[location]);
                        }
                    }
                    catch (IOException ex)
                    {
                        OnConfigIOError(new ConfigIOErrorEventArgs("SaveConfig", ex.GetType().Name, ex.Message));
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        OnConfigIOError(new ConfigIOErrorEventArgs("SaveConfig", ex.GetType().Name, ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// The same task wrapper as SaveConfigAsync, for an explicit path.
        /// </summary>
        public Task SaveConfigToAsync(ConfigLocation location, string configFile)
        {
            var task = new Task(() =>
            {
                SaveConfigTo(location, configFile);
            });
            task.Start();
            return task;
        }

        /// <summary>
        /// Writes only to the path LoadConfig recorded, and does nothing otherwise. That covers a
        /// location never loaded with LoadConfig, one whose file could not be read, and one filled
        /// only by ExportDevices or LoadConfigFromUserDefinedFile. filePaths is read here without
        /// the lock, which SaveConfigTo takes itself.
        /// </summary>
        public void SaveConfig(ConfigLocation location)
        {
            if (filePaths.ContainsKey(location) && !string.IsNullOrEmpty(filePaths[location]))
                SaveConfigTo(location, filePaths[location]);
        }

        /// <summary>
        /// Unlike ImportConfigToDevices, a location without a configuration is skipped instead of
        /// throwing. The device must be a VCI whenever a matching entry exists, because the cast
        /// throws InvalidCastException otherwise.
        /// </summary>
        public void ImportConfigToDevice(ConfigLocation location, IDevice device)
        {
            if (configurations.ContainsKey(location))
            {
                var deviceConfig = FindConfigDevice(configurations[location], device);
                if (deviceConfig != null)
                    ImportConfigToDevice(deviceConfig, (VCI) device);
            }
        }

        /// <summary>
        /// A device with any Virtual connection matches only entries with the same serial number
        /// that have a Virtual connection whose IP equals one of the device's virtual IPs. Any
        /// other device matches the first entry with that serial number and no Virtual connection,
        /// which includes an entry with no connections. For example, serial 7 with a virtual
        /// connection at IP A finds the virtual entry for 7 at A, never the plain entry for 7.
        /// </summary>
        private ELDAVANConfig.VCIType FindConfigDevice(
            ELDAVANConfig.Configuration configuration,
            IDevice device)
        {
            if (device.Connections.Any(c => c.ConnectionType == DeviceConnectionType.Virtual))
            {
                var foundDevices = configuration.Devices
                                                .Where(
                                                    vci =>
                                                    vci.SerialNumber == device.SerialNumber && vci.Connection.Any(
                                                        c => c.ItemElementName ==
                                                             ELDAVANConfig.ItemChoiceType.Virtual));
                // SingleOrDefault returns null when no candidate has a matching virtual IP. It
                // throws InvalidOperationException when two entries with the same serial number
                // share a matching virtual IP.
                if (foundDevices.Any())
                    return foundDevices.Where(
                        vci => vci.Connection.Any(
                            vc => vc.ItemElementName == ELDAVANConfig.ItemChoiceType.Virtual &&
                                  device.Connections.Any(
                                      c => c.ConnectionType == DeviceConnectionType.Virtual &&
                                           ((VirtualConnection)c).IP == ((ELDAVANConfig.TCPType)vc.Item).IP))).SingleOrDefault();

                return null;
            }
            return configuration.Devices.FirstOrDefault(
                d => d.SerialNumber == device.SerialNumber && d.Connection.All(c => c.ItemElementName != ELDAVANConfig.ItemChoiceType.Virtual));
        }

        /// <summary>
        /// Applies every entry that has a serial number; entries without SerialNumberSpecified, and
        /// null entries, are skipped. A live device found by FindDevice is updated. Otherwise a new
        /// VCI is built, added to newImportedDevices and then updated as well. Devices passed in
        /// must be VCI because of the cast.
        /// </summary>
        public void ImportConfigToDevices(ConfigLocation location, IEnumerable<IDevice> devices,
                                          out List<IDevice> newImportedDevices)
        {
            newImportedDevices = new List<IDevice>();

            var configuration = configurations[location];
            if (configuration != null)
                foreach (var configDevice in configuration.Devices)
                {
                    if (configDevice == null || configDevice.SerialNumberSpecified == false)
                        continue;
                    VCI device = null;
                    // The devices sequence is enumerated by Count and again by the search for each
                    // entry, so a lazily computed sequence is recomputed each time. When it is
                    // empty, every entry becomes a new device.
                    if (devices.Count() > 0)
                        device = (VCI)FindDevice(devices, configDevice);
                    if (device == null)
                    {
                        // A new device passes through both CreateDeviceFromConfig and
                        // ImportConfigToDevice, so application settings and floating virtual data
                        // are applied twice. The second pass overwrites by key with the same
                        // values and also adds the SPA list and the visibility default.
                        device = CreateDeviceFromConfig(configDevice);
                        newImportedDevices.Add(device);
                    }
                    ImportConfigToDevice(configDevice, device);
                }
        }

        /// <summary>
        /// Builds fresh devices for every entry with a serial number, without matching them against
        /// existing devices and without SPA instance-creation data.
        /// </summary>
        public List<IDevice> ImportDevicesFromConfig(ConfigLocation location)
        {
            var devices = new List<IDevice>();
            var configuration = configurations[location];
            if (configuration != null)
            {
                foreach (var configDevice in configuration.Devices)
                {
                    if (configDevice == null || configDevice.SerialNumberSpecified == false)
                        continue;
                    // Defaulting visibility writes into the stored entry itself while
                    // IsVisibleSpecified stays false. The serializer therefore still omits the
                    // value on save, but later reads of IsVisible in memory see true.
                    if (configDevice.IsVisibleSpecified == false)
                        configDevice.IsVisible = true;
                    devices.Add(CreateDeviceFromConfig(configDevice));
                }
            }
            return devices;
        }

        /// <summary>
        /// New devices start unavailable, and every connection copied from the file is unavailable
        /// too, because AddConnectionToDevice gets setAvailable false. An unsupported connection
        /// kind or a USB serial mismatch throws NotSupportedException out of the whole import.
        /// </summary>
        private static VCI CreateDeviceFromConfig(ELDAVANConfig.VCIType configDevice)
        {
            var device = new VCI
                             {
                                 Available = false,
                                 Name = configDevice.Name,
                                 SerialNumber = (uint)configDevice.SerialNumber,
                                 IsVisible = configDevice.IsVisible,
                                 HardwareType = ToDeviceHardwareType(configDevice.Hardware),
                                 Connections = new System.Collections.ObjectModel.ObservableCollection<IDeviceConnection>()
                             };

            // No duplicate check is made here, so two config connections with the same IP give two
            // connection objects.
            foreach (var configConnection in configDevice.Connection)
                AddConnectionToDevice(configConnection, device, false, false);
            // Runs after all connections exist, so it can find the one matching the file's first
            // connection and make it the selected one.
            SetFirstConnectionInConfigAsSelected(configDevice, device);

            if (configDevice.ApplicationSettings != null)
            {
                foreach (var applicationSetting in configDevice.ApplicationSettings)
                {
                    if (applicationSetting.ActiveSpecified)
                    {
                        // ActiveApplications is created only on demand, so it stays null for a
                        // device whose entries never state Active; ExportDevices checks for null
                        // before writing flags.
                        if (device.ActiveApplications == null)
                            device.ActiveApplications =
                                new Dictionary<string, bool>();
                        device.ActiveApplications[applicationSetting.Name] = IsSoftwareActive(applicationSetting.Active);
                    }
                    Dictionary<string, string> appSettings;
                    // Parameters merge into any dictionary already stored under the application
                    // name, and a parameter repeated in the file keeps its last value.
                    var foundSetting = device.ApplicationSettings.TryGetValue(applicationSetting.Name,
                                                                               out appSettings);
                    if (!foundSetting)
                    {
                        appSettings = new Dictionary<string, string>();
                        device.ApplicationSettings[applicationSetting.Name] = appSettings;
                    }
                    if (applicationSetting.Parameter != null)
                    {
                        foreach (var applicationSettingParameter in applicationSetting.Parameter)
                        {
                            appSettings[applicationSettingParameter.Name] = applicationSettingParameter.Value;
                        }
                    }
                }
            }

            // FloatingVirtualInformation is only ever set here, never cleared; an entry without
            // Virtual leaves the property as it was.
            if (configDevice.Virtual != null)
            {
                device.FloatingVirtualInformation = new DeviceFloatingVirtualInformation
                                                        {
                                                            IPMask = configDevice.Virtual.IPMask,
                                                            VirtualId = configDevice.Virtual.VirtualId,
                                                            Port = configDevice.Virtual.Port,
                                                        };
            }
            return device;
        }

        /// <summary>
        /// With checkIfConnectionExists, a TCP or Virtual connection whose IP the device already
        /// has is skipped, and so is any USB connection once one exists. setAvailable becomes the
        /// new connection's IsAvailable. Item is cast according to the element name, so it must be
        /// a TCPType for TCP and Virtual, and a USBType for USB.
        /// </summary>
        private static void AddConnectionToDevice(ELDAVANConfig.ConnectionType configConnection, VCI device, bool checkIfConnectionExists, bool setAvailable)
        {
            switch (configConnection.ItemElementName)
            {
                case ELDAVANConfig.ItemChoiceType.TCP:
                    var configTcpConnection = (ELDAVANConfig.TCPType)configConnection.Item;
                    if (!checkIfConnectionExists || !device.Connections.Any(c => c.ConnectionType == DeviceConnectionType.TCP && ((TcpConnection)c).IP == configTcpConnection.IP))
                    {
                        var tcpConnection = new TcpConnection
                        {
                            IP = configTcpConnection.IP,
                            Port = configTcpConnection.Port,
                            IsAvailable = setAvailable,
                        };
                        device.Connections.Add(tcpConnection);
                    }
                    break;
                case ELDAVANConfig.ItemChoiceType.USB:
                    {
                        if (checkIfConnectionExists)
                        {
                            if (device.Connections.Any(c => c.ConnectionType == DeviceConnectionType.USB))
                                break;
                        }
                        var configUsbConnection = (ELDAVANConfig.USBType)configConnection.Item;
                        // A USB entry is accepted only when its serial number equals the device's.
                        // For example, device 1234 with a USB entry of 1235 throws
                        // NotSupportedException, which stops the caller's loop. The device serial
                        // is widened to long for the comparison.
                        if ((long)device.SerialNumber != configUsbConnection.SerialNumber)
                            throw new NotSupportedException("Usb serial number does not match device serial number");
                        device.Connections
                              .Add(new UsbConnection { IsAvailable = setAvailable });
                        break;
                    }
                case ELDAVANConfig.ItemChoiceType.Virtual:
                    var configVirtualConnection = (ELDAVANConfig.TCPType)configConnection.Item;
                    if (!checkIfConnectionExists || !device.Connections.Any(c => c.ConnectionType == DeviceConnectionType.Virtual && ((TcpConnection)c).IP == configVirtualConnection.IP))
                    {
                        var virtualConnection = new VirtualConnection
                        {
                            IP = configVirtualConnection.IP,
                            Port = configVirtualConnection.Port,
                            IsAvailable = setAvailable,
                        };
                        device.Connections.Add(virtualConnection);
                    }
                    break;
                default:
                    // Any element kind other than TCP, USB and Virtual throws, aborting the
                    // creation of that device and the import around it.
                    throw new NotSupportedException("Connection type not supported");
            }
        }

        /// <summary>
        /// For an entry with Virtual connections, FindVirtualDevice is called with the serial
        /// number and each virtual IP in turn until one returns a device. An entry without them is
        /// looked up with FindNonVirtualDevice by serial alone. Returns null when nothing is found.
        /// </summary>
        private static IDevice FindDevice(IEnumerable<IDevice> devices, ELDAVANConfig.VCIType configDevice)
        {
            var configVirtualConnections =
                configDevice.Connection.Where(c => c.ItemElementName == ELDAVANConfig.ItemChoiceType.Virtual);

            IDevice device = null;
            if (configVirtualConnections.Any())
            {
                foreach (var configVirtualConnection in configVirtualConnections)
                {
                    device = devices.FindVirtualDevice((uint)configDevice.SerialNumber,
                        ((ELDAVANConfig.TCPType)configVirtualConnection.Item)
                            .IP);
                    if (device != null)
                        break;
                }
            }
            else
            {
                device = devices.FindNonVirtualDevice((uint)configDevice.SerialNumber);
            }
            return device;
        }

        /// <summary>
        /// The counterpart of the other FindDevice, searching config entries for a live device by
        /// its virtual IPs or, without any, by serial alone. ExportDevices uses it to choose
        /// between updating an entry and appending a new one, while the public import uses
        /// FindConfigDevice.
        /// </summary>
        private static ELDAVANConfig.VCIType FindDevice(ELDAVANConfig.Configuration config, IDevice device)
        {
            var virtualConnections =
                device.Connections.Where(c => c.ConnectionType == DeviceConnectionType.Virtual);

            ELDAVANConfig.VCIType configDevice = null;
            if (virtualConnections.Any())
            {
                foreach (var virtualConnection in virtualConnections)
                {
                    configDevice = config.FindVirtualDevice(device.SerialNumber,
                                                        ((VirtualConnection) virtualConnection)
                                                            .IP);
                    if (configDevice != null)
                        break;
                }
            }
            else
            {
                configDevice = config.FindNonVirtualDevice(device.SerialNumber);
            }
            return configDevice;
        }

        /// <summary>
        /// Copies one entry onto an existing device. Name, visibility and the SPA list are
        /// replaced. Application settings and active flags merge by key. Floating virtual data and
        /// the selected connection change only when the entry provides them.
        /// </summary>
        private static void ImportConfigToDevice(ELDAVANConfig.VCIType configDevice, VCI device)
        {
            // Copied as is, so an entry without a name clears the device's name.
            device.Name = configDevice.Name;
            if (configDevice.IsVisibleSpecified)
            {
                device.IsVisible = configDevice.IsVisible;
            }
            else
            {
                device.IsVisible = true;
            }

            if (configDevice.ApplicationSettings != null)
            {
                foreach (var applicationSetting in configDevice.ApplicationSettings)
                {
                    if (applicationSetting.ActiveSpecified)
                    {
                        if (device.ActiveApplications == null)
                            device.ActiveApplications =
                                new Dictionary<string, bool>();
                        device.ActiveApplications[applicationSetting.Name] = IsSoftwareActive(applicationSetting.Active);
                    }
                    Dictionary<string, string> appSettings;
                    var foundSetting = device.ApplicationSettings.TryGetValue(applicationSetting.Name,
                                                                               out appSettings);
                    if (!foundSetting)
                    {
                        appSettings = new Dictionary<string, string>();
                        device.ApplicationSettings[applicationSetting.Name] = appSettings;
                    }
                    if (applicationSetting.Parameter != null)
                    {
                        foreach (var applicationSettingParameter in applicationSetting.Parameter)
                        {
                            appSettings[applicationSettingParameter.Name] = applicationSettingParameter.Value;
                        }
                    }
                }
            }

            if (configDevice.Virtual != null)
            {
                device.FloatingVirtualInformation = new DeviceFloatingVirtualInformation
                {
                    IPMask = configDevice.Virtual.IPMask,
                    VirtualId = configDevice.Virtual.VirtualId,
                    Port = configDevice.Virtual.Port,
                };
            }

            // Selection changes only when the device has a connection matching the file's first
            // one; no connections are added or removed here.
            SetFirstConnectionInConfigAsSelected(configDevice, device);

            // The SPA list is rebuilt from scratch, so items removed from the file disappear from
            // the device and repeated imports do not duplicate them.
            device.SpaInstanceCreation.Clear();
            if (configDevice.InstanceCreation != null)
            {
                foreach (var instanceCreation in configDevice.InstanceCreation)
                {
                    // Each element is tested against both types; an element of any other type is
                    // dropped.
                    var createFromSpa = instanceCreation as ELDAVANConfig.CreateFromSpaType;
                    if (createFromSpa != null)
                    {
                        // Optional booleans become null when the file leaves them out, keeping
                        // "not stated" apart from false; ExportDevices maps null back to Specified
                        // false.
                        var createFromSpaFile = new CreateFromSpaFile
                        {
                            File = createFromSpa.File,
                            StartBlocksequencer =
                                createFromSpa.StartBlocksequencerSpecified
                                    ? (bool?)createFromSpa.StartBlocksequencer
                                    : null,
                            StartMeasurement =
                                createFromSpa.StartMeasurementSpecified
                                    ? (bool?)createFromSpa.StartMeasurement
                                    : null,
                        };
                        device.SpaInstanceCreation.Add(createFromSpaFile);
                    }
                    var applySpa = instanceCreation as ELDAVANConfig.ApplySpaType;
                    if (applySpa != null)
                    {
                        // InstanceNumber is a comma-separated list parsed into a sorted set, so
                        // "5,2,5" becomes {2,5}. uint.Parse accepts surrounding spaces but throws
                        // FormatException on an empty piece such as "1,,2" and OverflowException
                        // on a negative or too large number; neither is caught here.
                        var applySpaFile = new ApplySpaFile
                        {
                            File = applySpa.File,
                            ApplyCounter =
                                applySpa.ApplyCounterSpecified
                                    ? (uint?)applySpa.ApplyCounter
                                    : null,
                            BusMatches =
                                applySpa.BusMatchesSpecified
                                    ? (bool?)applySpa.BusMatches
                                    : null,
                            ChannelMatches =
                                applySpa.ChannelMatchesSpecified
                                    ? (bool?)applySpa.ChannelMatches
                                    : null,
                            FunctionMatches =
                                applySpa.FunctionMatchesSpecified
                                    ? (bool?)applySpa.FunctionMatches
                                    : null,
                            ProtocolMatches =
                                applySpa.ProtocolMatchesSpecified
                                    ? (bool?)applySpa.ProtocolMatches
                                    : null,
                            InstanceNumbers = applySpa.InstanceNumber == null ? new SortedSet<uint>() : new SortedSet<uint>(applySpa.InstanceNumber.Split(',').Select(s => uint.Parse(s))),
                        };
                        device.SpaInstanceCreation.Add(applySpaFile);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the device connection that matches the file's first connection the only selected
        /// one. TCP and Virtual connections match by IP, USB by kind alone. If nothing matches, the
        /// current selection is left untouched. An empty connection list does nothing, and an
        /// unknown kind throws NotSupportedException.
        /// </summary>
        private static void SetFirstConnectionInConfigAsSelected(ELDAVANConfig.VCIType configDevice, VCI device)
        {
            var configConnection = configDevice.Connection.FirstOrDefault();
            if (configConnection != null)
            {
                switch (configConnection.ItemElementName)
                {
                    case ELDAVANConfig.ItemChoiceType.TCP:
                        var configTcpConnection = (ELDAVANConfig.TCPType)configConnection.Item;
                        var tcpConnection =
                            device.Connections.FirstOrDefault(
                                c =>
                                c.ConnectionType == DeviceConnectionType.TCP &&
                                ((TcpConnection)c).IP == configTcpConnection.IP);
                        if (tcpConnection != null)
                        {
                            // ToList copies the connections only to use List.ForEach. Every
                            // connection is cleared before the match is set, so exactly one ends
                            // up selected.
                            device.Connections.ToList().ForEach(c => c.IsSelected = false);
                            tcpConnection.IsSelected = true;
                        }
                        break;
                    case ELDAVANConfig.ItemChoiceType.USB:
                        var configUsbConnection =
                            (ELDAVANConfig.USBType)configConnection.Item;
                        var usbConnection = device.Connections.FirstOrDefault(
                            c => c.ConnectionType == DeviceConnectionType.USB);
                        if (usbConnection != null)
                        {
                            device.Connections.ToList().ForEach(c => c.IsSelected = false);
                            usbConnection.IsSelected = true;
                        }
                        break;
                    case ELDAVANConfig.ItemChoiceType.Virtual:
                        var configVirtualConnection = (ELDAVANConfig.TCPType)configConnection.Item;
                        var virtualConnection =
                            device.Connections.FirstOrDefault(
                                c =>
                                c.ConnectionType == DeviceConnectionType.Virtual &&
                                ((TcpConnection)c).IP == configVirtualConnection.IP);
                        if (virtualConnection != null)
                        {
                            device.Connections.ToList().ForEach(c => c.IsSelected = false);
                            virtualConnection.IsSelected = true;
                        }
                        break;
                    default:
                        throw new NotSupportedException("Connection type is not supported");
                }
            }
        }

        /// <summary>
        /// Changes only the in-memory configuration; SaveConfig or SaveConfigTo must follow for
        /// anything to reach disk. Each device updates its matching entry or appends a new one.
        /// Entries for devices not in the list are left as they are.
        /// </summary>
        public void ExportDevices(ConfigLocation location, IEnumerable<IDevice> devices)
        {
            lock (_loadObject)
            {
                if (!configurations.ContainsKey(location))
                    configurations[location] = new global::ELDAVANConfig.Configuration();

                var configuration = configurations[location];
                foreach (var device in devices)
                {
                    var configDevice = FindDevice(configuration, device);
                    if (configDevice == null)
                    {
                        configDevice = new ELDAVANConfig.VCIType();
                        configuration.AddDevice(configDevice);
                    }
                    // Connections are rebuilt from an empty array on every export. Selected
                    // connections come first, because OrderByDescending puts true before false and
                    // keeps the original order among equals. The next import selects by that first
                    // entry. For example, USB followed by a selected TCP is stored as TCP, USB.
                    configDevice.Connection = new ELDAVANConfig.ConnectionType[0];
                    foreach (var configConnection in device.Connections.OrderByDescending(c => c.IsSelected))
                    {
                        // Connection kinds with no case here are left out of the file without an
                        // error.
                        switch (configConnection.ConnectionType)
                        {
                            case DeviceConnectionType.USB:
                                // Stores the device's serial number, which AddConnectionToDevice
                                // requires to equal the device serial when the file is imported
                                // again.
                                var usbConnectionType = new ELDAVANConfig.ConnectionType
                                                            {Item = new ELDAVANConfig.USBType {SerialNumber = device.SerialNumber}, ItemElementName = ELDAVANConfig.ItemChoiceType.USB};
                                configDevice.AddConnection(usbConnectionType);
                                break;
                            case DeviceConnectionType.TCP:
                                string ipAddress;
                                // With UseDomainName, a host name built from the hardware kind and
                                // serial number is stored in place of the IP. For example, HSX with
                                // serial number 1234 gives "hsxe1234". For Unspecified hardware the IP
                                // is null. For any other kind not listed in GetDomainNameAddress,
                                // ArgumentOutOfRangeException stops the export.
                                if (((TcpConnection)configConnection).UseDomainName)
                                    ipAddress = GetDomainNameAddress(device);
                                else
                                    ipAddress = ((TcpConnection)configConnection).IP;
                                var tcpConnectionType = new ELDAVANConfig.ConnectionType
                                                            {Item = new ELDAVANConfig.TCPType { IP = ipAddress, Port = ((TcpConnection)configConnection).Port }, ItemElementName = ELDAVANConfig.ItemChoiceType.TCP};
                                configDevice.AddConnection(tcpConnectionType);
                                break;
                            case DeviceConnectionType.Virtual:
                                var virtualConnectionType = new ELDAVANConfig.ConnectionType
                                                                {
                                                                    Item =
                                                                        new ELDAVANConfig.TCPType
                                                                            {
                                                                                IP =
                                                                                    ((VirtualConnection)configConnection).IP,
                                                                                Port =
                                                                                    ((VirtualConnection)configConnection).Port,
                                                                            }
                                                                    ,
                                                                    ItemElementName = ELDAVANConfig.ItemChoiceType.Virtual
                                                                };
                                configDevice.AddConnection(virtualConnectionType);
                                break;
                        }
                    }
                    configDevice.SerialNumber = device.SerialNumber;
                    configDevice.SerialNumberSpecified = true;
                    // An empty name is stored as null, so XmlSerializer writes no Name at all
                    // rather than an empty one.
                    if (string.IsNullOrEmpty(device.Name))
                        configDevice.Name = null;
                    else
                        configDevice.Name = device.Name;

                    configDevice.IsVisible = device.IsVisible;
                    configDevice.IsVisibleSpecified = true;

                    ELDAVANConfig.VCITypeHardware? hardware;
                    // HSL and Unspecified hardware leave Hardware unchanged. An existing entry
                    // keeps its stored kind, and a new entry keeps the type's default.
                    if (ToConfigHardwareType(device.HardwareType, out hardware))
                        configDevice.Hardware = hardware.Value;

                    // Floating virtual data is replaced by a fresh object or removed, so the entry
                    // mirrors the device.
                    if (device.FloatingVirtualInformation != null)
                    {
                        var virtualInformation = new ELDAVANConfig.VirtualVCIType
                        {
                            VirtualId = device.FloatingVirtualInformation.VirtualId,
                            IPMask = device.FloatingVirtualInformation.IPMask,
                            Port = device.FloatingVirtualInformation.Port,
                        };
                        configDevice.Virtual = virtualInformation;
                    }
                    else
                    {
                        configDevice.Virtual = null;
                    }

                    // For each application on the device, an existing entry gets its parameters
                    // replaced by the device's dictionary, and a missing entry is added with them.
                    // Applications present only in the file keep theirs.
                    foreach (var appSettingName in device.ApplicationSettings.Keys)
                    {
                        var applicationSetting = configDevice.ApplicationSettings == null ? null :
                            configDevice.ApplicationSettings.FirstOrDefault(s => s.Name == appSettingName);
                        List<ELDAVANConfig.ApplicationParametersTypeApplicationParameter> applicationSettingParameters;
                        if (applicationSetting == null)
                        {
                            applicationSetting = new ELDAVANConfig.ApplicationParametersTypeApplication
                            {
                                Name = appSettingName,
                            };
                            configDevice.AddApplicationSetting(applicationSetting);
                            if (applicationSetting.Parameter != null)
                                applicationSettingParameters =
                                    new List<ELDAVANConfig.ApplicationParametersTypeApplicationParameter>(
                                        applicationSetting.Parameter);
                            else
                                applicationSettingParameters =
                                    new List<ELDAVANConfig.ApplicationParametersTypeApplicationParameter>();
                        }
                        else
                        {
                            // An existing entry starts from an empty list, so parameters removed
                            // on the device also disappear from the file.
                            applicationSettingParameters =
                                new List<ELDAVANConfig.ApplicationParametersTypeApplicationParameter>();
                        }

                        foreach (var parameter in device.ApplicationSettings[appSettingName])
                        {
                            applicationSettingParameters.Add(
                                new ELDAVANConfig.ApplicationParametersTypeApplicationParameter
                                {
                                    Name = parameter.Key,
                                    Value = parameter.Value,
                                });
                        }

                        applicationSetting.Parameter = applicationSettingParameters.ToArray();
                    }

                    // Active flags are only ever written, never cleared. An application missing
                    // from ActiveApplications keeps the Active state the file had, and a null
                    // dictionary changes none.
                    if (device.ActiveApplications != null)
                    {
                        foreach (var applicationActiveItem in device.ActiveApplications)
                        {
                            var applicationSetting = configDevice.ApplicationSettings == null
                                                         ? null
                                                         : configDevice.ApplicationSettings.FirstOrDefault(
                                                             s => s.Name == applicationActiveItem.Key);
                            if (applicationSetting == null)
                            {
                                applicationSetting = new ELDAVANConfig.ApplicationParametersTypeApplication
                                                         {Name = applicationActiveItem.Key};
                                configDevice.AddApplicationSetting(applicationSetting);
                            }
                            applicationSetting.ActiveSpecified = true;
                            // Only the capitalised Yes and No spellings are written;
                            // IsSoftwareActive reads these back along with the other spellings.
                            applicationSetting.Active = applicationActiveItem.Value
                                                            ? ELDAVANConfig.ApplicationParametersTypeApplicationActive.Yes
                                                            : ELDAVANConfig.ApplicationParametersTypeApplicationActive.No;
                        }
                    }

                    // An empty SPA list removes InstanceCreation from the entry. Otherwise the new
                    // list replaces it completely, in the device's order.
                    if (device.SpaInstanceCreation.Any())
                    {
                        var instanceCreationList = new List<object>();
                        foreach (var instanceCreation in device.SpaInstanceCreation)
                        {
                            var createFromSpaFile = instanceCreation as CreateFromSpaFile;
                            if (createFromSpaFile != null)
                            {
                                var createFromSpaType = new ELDAVANConfig.CreateFromSpaType
                                                            {
                                                                File = createFromSpaFile.File,
                                                            };
                                if (createFromSpaFile.StartBlocksequencer != null)
                                {
                                    createFromSpaType.StartBlocksequencer =
                                        createFromSpaFile.StartBlocksequencer.Value;
                                    createFromSpaType.StartBlocksequencerSpecified = true;
                                }
                                else
                                {
                                    createFromSpaType.StartBlocksequencerSpecified =
                                        false;
                                }
                                if (createFromSpaFile.StartMeasurement != null)
                                {
                                    createFromSpaType.StartMeasurement =
                                        createFromSpaFile.StartMeasurement.Value;
                                    createFromSpaType.StartMeasurementSpecified = true;
                                }
                                else
                                {
                                    createFromSpaType.StartMeasurementSpecified = false;
                                }
                                instanceCreationList.Add(createFromSpaType);
                            }
                            var applySpaFile = instanceCreation as ApplySpaFile;
                            if (applySpaFile != null)
                            {
                                // string.Join over the sorted set gives ascending numbers, so
                                // {2,5} becomes "2,5", which the import parses back to the same
                                // set. An empty set stores null, so no InstanceNumber is written.
                                var applySpaType = new ELDAVANConfig.ApplySpaType
                                                       {
                                                           File = applySpaFile.File,
                                                           InstanceNumber =
                                                               applySpaFile.InstanceNumbers.Any()
                                                                   ? string.Join(",", applySpaFile.InstanceNumbers)
                                                                   : null,
                                                       };
                                if (applySpaFile.ApplyCounter != null)
                                {
                                    applySpaType.ApplyCounter =
                                        applySpaFile.ApplyCounter.Value;
                                    applySpaType.ApplyCounterSpecified = true;
                                }
                                else
                                {
                                    applySpaType.ApplyCounterSpecified = false;
                                }
                                if (applySpaFile.BusMatches != null)
                                {
                                    applySpaType.BusMatches =
                                        applySpaFile.BusMatches.Value;
                                    applySpaType.BusMatchesSpecified = true;
                                }
                                else
                                {
                                    applySpaType.BusMatchesSpecified = false;
                                }
                                if (applySpaFile.ChannelMatches != null)
                                {
                                    applySpaType.ChannelMatches =
                                        applySpaFile.ChannelMatches.Value;
                                    applySpaType.ChannelMatchesSpecified = true;
                                }
                                else
                                {
                                    applySpaType.ChannelMatchesSpecified = false;
                                }
                                if (applySpaFile.FunctionMatches != null)
                                {
                                    applySpaType.FunctionMatches =
                                        applySpaFile.FunctionMatches.Value;
                                    applySpaType.FunctionMatchesSpecified = true;
                                }
                                else
                                {
                                    applySpaType.FunctionMatchesSpecified = false;
                                }
                                if (applySpaFile.ProtocolMatches != null)
                                {
                                    applySpaType.ProtocolMatches =
                                        applySpaFile.ProtocolMatches.Value;
                                    applySpaType.ProtocolMatchesSpecified = true;
                                }
                                else
                                {
                                    applySpaType.ProtocolMatchesSpecified = false;
                                }
                                instanceCreationList.Add(applySpaType);
                            }
                        }
                        configDevice.InstanceCreation = instanceCreationList.ToArray();
                    }
                    else
                    {
                        configDevice.InstanceCreation = null;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the entry with the device's serial number whose IsDeviceVirtual result equals
        /// whether the device has any Virtual connection. SingleOrDefault throws
        /// InvalidOperationException if two entries qualify, for example two virtual entries for
        /// one serial at different IPs.
        /// </summary>
        public void RemoveDevice(ConfigLocation location, IDevice device)
        {
            lock (_loadObject)
            {
                var configuration = configurations[location];
                if (configuration != null)
                {
                    var isVirtual = device.Connections.Any(d => d.ConnectionType == DeviceConnectionType.Virtual);
                    var configDevice = configuration.Devices.SingleOrDefault(d => d.SerialNumber == device.SerialNumber && isVirtual == d.IsDeviceVirtual());
                    if (configDevice != null)
                        configuration.RemoveDevice(configDevice);
                }
            }
        }

        /// <summary>
        /// Clears only the floating virtual data of the matching entry; the entry and its
        /// connections stay.
        /// </summary>
        public void RemoveVirtualInformation(ConfigLocation location, IDevice device)
        {
            lock (_loadObject)
            {
                var configuration = configurations[location];
                if (configuration != null)
                {
                    // The device's own entry, as FindConfigDevice tells it apart from an entry of the
                    // same serial number that is virtual (or not).
                    var configDevice = FindConfigDevice(configuration, device);
                    if (configDevice != null && configDevice.Virtual != null)
                    {
                        configDevice.Virtual = null;
                    }
                }
            }
        }

        /// <summary>
        /// The host name is a lowercase prefix, the letter e and the decimal serial number, so HSC
        /// with serial 42 gives "hsce42". The result replaces the IP only in the exported entry;
        /// the device's own IP is unchanged.
        /// </summary>
        private static string GetDomainNameAddress(IDevice device)
        {
            switch (device.HardwareType)
            {
                case DeviceHardwareType.HSL:
                    return "hsle" + device.SerialNumber;
                case DeviceHardwareType.HSX:
                    return "hsxe" + device.SerialNumber;
                case DeviceHardwareType.HSC:
                    return "hsce" + device.SerialNumber;
                case DeviceHardwareType.Unspecified:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #region Directory handling

        /// <summary>
        /// The file name is fixed, so each location has exactly one configuration.xml, inside the
        /// folder GetConfigDirectoryPath gives.
        /// </summary>
        public string GetConfigPath(ConfigLocation location)
        {
            return Path.Combine(GetConfigDirectoryPath(location), "configuration.xml");
        }

        /// <summary>
        /// Local maps to the subfolder "ca" and Application to "ELDAVAN", both under
        /// the common application data path. Any other location throws ArgumentOutOfRangeException.
        /// </summary>
        public string GetConfigDirectoryPath(ConfigLocation location)
        {
            switch (location)
            {
                case ConfigLocation.Local:
                    return Path.Combine(PriviNor.Utilities.Utilities.CommonAppDataPath, "ca");
                case ConfigLocation.Application:
                    return Path.Combine(PriviNor.Utilities.Utilities.CommonAppDataPath, "ELDAVAN");
                default:
                    throw new ArgumentOutOfRangeException("location");
            }
        }

        /// <summary>
        /// The same base path that both location directories are built on.
        /// </summary>
        public string GetCommonAppDataPath()
        {
            return PriviNor.Utilities.Utilities.CommonAppDataPath;
        }

        #endregion

        #region user configuration file


        /// <summary>
        /// Logging settings live only in the Application configuration, and only Logging[0] is ever
        /// read or written. Switching logging off removes the whole section, including logger,
        /// formatter and module levels.
        /// </summary>
        public void SetLoggingActive(bool active)
        {
            // Turning logging on keeps an existing non-empty section untouched, so earlier logger
            // and level settings survive an off-free repeat call. Only the off switch drops them.
            var config = configurations[ConfigLocation.Application];
            if (config != null)
            {
                if (active)
                {
                    if (config.Logging == null || config.Logging.Length == 0)
                    {
                        config.Logging = new global::ELDAVANConfig.LoggingType[1];
                        config.Logging[0] = new global::ELDAVANConfig.LoggingType();
                    }
                }
                if (!active && config.Logging != null)
                    config.Logging = null;
            }
        }

        /// <summary>
        /// Reports only whether the Logging array exists. A section created by
        /// SetLoggingActive(true) with nothing else set already counts as active.
        /// </summary>
        public bool GetLoggingActive()
        {
            var config = configurations[ConfigLocation.Application];
            var logging = false;
            if (config != null)
            {
                logging = config.Logging != null;
            }
            return logging;
        }

        /// <summary>
        /// The enum type whose values SetGeneralLogLevels casts the given levels to.
        /// </summary>
        public Type GetGeneralLogLevelType()
        {
            return typeof(ELDAVANConfig.GeneralLogLevelTypeLogLevel);
        }

        public void SetGeneralLogLevels(Enum[] logLevels)
        {
            var config = configurations[ConfigLocation.Application];
            if (config != null && config.Logging != null)
            {
                // Null or an empty array removes the general levels element instead of storing an
                // empty one.
                if (logLevels == null || logLevels.Any() == false)
                {
                    config.Logging[0].GeneralLogLevels = null;
                    return;
                }
                // The stored levels are replaced, not merged with the previous ones.
                config.Logging[0].GeneralLogLevels = new ELDAVANConfig.GeneralLogLevelType
                    {
                        Items = logLevels.Cast<ELDAVANConfig.GeneralLogLevelTypeLogLevel>()
                            .ToArray(),
                    };
            }
        }

        public Enum[] GetGeneralLogLevels()
        {
            var config = configurations[ConfigLocation.Application];
            // An empty array is the answer when nothing is set, whereas GetModuleLogLevels answers
            // null in that case.
            var logLevels = new Enum[0];
            if (config != null && config.Logging != null && config.Logging[0].GeneralLogLevels != null)
            {
                logLevels = config.Logging[0].GeneralLogLevels.Items.Cast<Enum>().ToArray();
            }
            return logLevels;
        }

        /// <summary>
        /// The types offered as logger items for SetLogger; GetLogger returns the item of whichever
        /// type was read or set.
        /// </summary>
        public Type[] GetLoggerTypes()
        {
            return new[] { typeof(ELDAVANConfig.ConsoleLoggerType), typeof(ELDAVANConfig.TCPLoggerType), typeof(ELDAVANConfig.FileLoggerType), typeof(ELDAVANConfig.MultiFileLoggerType), };
        }

        /// <summary>
        /// The types offered as formatter items for SetFormatters.
        /// </summary>
        public Type[] GetFormatterTypes()
        {
            return new[] {
                typeof(ELDAVANConfig.LogFormatterTypeCSVLogFormatter),
                typeof(ELDAVANConfig.LogFormatterTypePCAPLogFormatter),
                typeof(ELDAVANConfig.LogFormatterTypeTranslatedLogFormatter),
            };
        }

        /// <summary>
        /// Has no effect until SetLogger has created the Logger element, so setting the id first
        /// loses it.
        /// </summary>
        public void SetLoggerId(string id)
        {
            var config = configurations[ConfigLocation.Application];
            if (config != null && config.Logging != null)
            {
                if (config.Logging[0].Logger != null)
                    config.Logging[0].Logger.Id = id;
            }
        }

        public string GetLoggerId()
        {
            string id = null;
            var config = configurations[ConfigLocation.Application];
            if (config != null && config.Logging != null)
            {
                if (config.Logging[0].Logger != null)
                    id = config.Logging[0].Logger.Id;
            }
            return id;
        }

        /// <summary>
        /// Null removes the whole Logger element, including its Id and formatter. A non-null item
        /// replaces only Item, keeping the Id and formatter of an existing logger. Nothing happens
        /// while logging is off.
        /// </summary>
        public void SetLogger(object logger)
        {
            var config = configurations[ConfigLocation.Application];
            if (config != null && config.Logging != null)
            {
                if (logger == null)
                {
                    config.Logging[0].Logger = null;
                    return;
                }
                if (config.Logging[0].Logger == null)
                    config.Logging[0].Logger = new ELDAVANConfig.LoggerType();
                config.Logging[0].Logger.Item = logger;
            }
        }

        public object GetLogger()
        {
            var config = configurations[ConfigLocation.Application];
            object logger = null;
            if (config != null && config.Logging != null)
            {
                if (config.Logging[0].Logger != null)
                    logger = config.Logging[0].Logger.Item;
            }
            return logger;
        }

        /// <summary>
        /// Requires a logger; without one the formatter is dropped silently. Null removes the
        /// formatter element.
        /// </summary>
        public void SetFormatters(object formatter)
        {
            var config = configurations[ConfigLocation.Application];
            if (config != null && config.Logging != null)
            {
                if (config.Logging[0].Logger != null)
                {
                    if (formatter == null)
                    {
                        config.Logging[0].Logger.Formatter = null;
                        return;
                    }
                    if (config.Logging[0].Logger.Formatter == null)
                        config.Logging[0].Logger.Formatter = new ELDAVANConfig.LogFormatterType();
                    config.Logging[0].Logger.Formatter.Item = formatter;
                }
            }
        }

        public object GetFormatter()
        {
            var config = configurations[ConfigLocation.Application];
            object formatter = null;
            if (config != null && config.Logging != null)
            {
                if (config.Logging[0].Logger != null && config.Logging[0].Logger.Formatter != null)
                    formatter = config.Logging[0].Logger.Formatter.Item;
            }
            return formatter;
        }

        /// <summary>
        /// Module names are the type names of the ModulesType properties, leaving out object-typed
        /// ones. The module members look properties up by these names and build enum type names
        /// from them.
        /// </summary>
        public string[] GetModuleTypes()
        {
            return typeof(ELDAVANConfig.ModulesType).GetProperties().Where(p => p.PropertyType != typeof(object))
                .Select(p => p.PropertyType.Name).ToArray();
        }

        public Type GetModuleLogLevelsType(string module)
        {
            // The name is the config namespace, a dot, the module name and LogLevel, so module M
            // gives ELDAVANConfig.MLogLevel. Type.GetType without an assembly name searches only
            // the calling assembly and mscorlib, and returns null when the type is not found.
            return Type.GetType(typeof(ELDAVANConfig.Configuration).Namespace + "." + module + "LogLevel");
        }

        /// <summary>
        /// Returns null when logging is off, no module section exists, the module name matches no
        /// property, or the module has no value. Otherwise it returns the values of the module's
        /// Items property as Enum. SingleOrDefault throws if two properties of ModulesType have the
        /// named type.
        /// </summary>
        public Enum[] GetModuleLogLevels(string module)
        {
            Enum[] logLevels = null;
            var config = configurations[ConfigLocation.Application];
            if (config != null && config.Logging != null && config.Logging[0].Modules != null)
            {
                var propertyInfo =
                    config.Logging[0].Modules.GetType()
                          .GetProperties().SingleOrDefault(p => p.PropertyType.Name == module);
                if (propertyInfo != null)
                {
                    var propertyValue = propertyInfo.GetValue(config.Logging[0].Modules, null);
                    if (propertyValue != null)
                    {
                        var itemsPropInfo = propertyValue
                            .GetType().GetProperties().SingleOrDefault(p => p.Name == "Items");
                        if (itemsPropInfo != null)
                        {
                            logLevels = ((System.Collections.IEnumerable)itemsPropInfo.GetValue(propertyValue, null)).Cast<Enum>().ToArray();
                        }
                    }
                }
            }
            return logLevels;
        }

        public void SetModule(string module, Enum[] logLevels)
        {
            var config = configurations[ConfigLocation.Application];
            if (config != null && config.Logging != null)
            {
                // Creates the Modules element on first use. Each call then stores a new module
                // instance, so previous levels for that module are discarded, not merged.
                if (config.Logging[0].Modules == null)
                    config.Logging[0].Modules = new ELDAVANConfig.ModulesType();
                var propertyInfo =
                    config.Logging[0].Modules.GetType()
                          .GetProperties().SingleOrDefault(p => p.PropertyType.Name == module);
                if (propertyInfo != null)
                {
                    // The module type is resolved by name from the config namespace. If it is not
                    // found nothing is stored, though an empty Modules element may already have
                    // been created above.
                    var moduleInstanceType = Type.GetType(typeof(ELDAVANConfig.Configuration).Namespace + "." + module);
                    if (moduleInstanceType != null)
                    {
                        var moduleInstance = Activator.CreateInstance(moduleInstanceType);
                        var propertyInfo2 = moduleInstanceType.GetProperties().SingleOrDefault(p => p.Name == "Items");
                        // With null levels, the module is stored without Items set.
                        if (logLevels != null && propertyInfo2 != null)
                        {
                            // The array is typed with the module's level enum so the reflected
                            // Items setter accepts it. If GetModuleLogLevelsType returns null,
                            // Array.CreateInstance throws ArgumentNullException.
                            var logLevelValues = Array.CreateInstance(GetModuleLogLevelsType(module), logLevels.Length);
                            for (int i = 0; i < logLevels.Length; i++)
                            {
                                var logLevel = logLevels[i];
                                logLevelValues.SetValue(logLevel, i);
                            }
                            propertyInfo2.SetValue(moduleInstance, logLevelValues, null);
                        }
                        propertyInfo.SetValue(config.Logging[0].Modules, moduleInstance, null);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the named module. When every property of Modules is then null, including
        /// object-typed ones that GetModuleTypes leaves out, the Modules element itself is removed,
        /// so no empty element is written.
        /// </summary>
        public void RemoveModule(string module)
        {
            var config = configurations[ConfigLocation.Application];
            if (config != null && config.Logging != null)
            {
                if (config.Logging[0].Modules != null)
                {
                    var propertyInfo =
                        config.Logging[0].Modules.GetType()
                          .GetProperties().SingleOrDefault(p => p.PropertyType.Name == module);
                    if (propertyInfo != null)
                    {
                        propertyInfo.SetValue(config.Logging[0].Modules, null, null);
                    }
                    if (config.Logging[0].Modules.GetType()
                        .GetProperties().All(p => p.GetValue(config.Logging[0].Modules, null) == null))
                        config.Logging[0].Modules = null;
                }
            }
        }

        #region ApplicationSettings

        /// <summary>
        /// Replaces the whole global ApplicationSettings array with one entry per key, in
        /// dictionary order, and ActiveSpecified false so no Active value is written. Entries not
        /// in the dictionary are dropped, and an empty dictionary leaves an empty array.
        /// Device-level application settings are not touched.
        /// </summary>
        public void SetGlobalApplicationSettings(Dictionary<string, Dictionary<string, string>> settings)
        {
            var config = configurations[ConfigLocation.Application];
            if (config != null)
            {
                var applicationSettings = new List<ELDAVANConfig.ApplicationParametersTypeApplication>();
                foreach (var deviceName in settings.Keys)
                {
                    var application = new ELDAVANConfig.ApplicationParametersTypeApplication
                    {
                        ActiveSpecified = false,
                        Name = deviceName,
                    };
                    applicationSettings.Add(application);
                    var parameters = new List<ELDAVANConfig.ApplicationParametersTypeApplicationParameter>();
                    foreach (var parameter in settings[deviceName])
                    {
                        parameters.Add(new ELDAVANConfig.ApplicationParametersTypeApplicationParameter
                        {
                            Name = parameter.Key,
                            Value = parameter.Value,
                        });
                    }
                    application.Parameter = parameters.ToArray();
                }
                config.ApplicationSettings = applicationSettings.ToArray();
            }
        }

        /// <summary>
        /// Returns a new dictionary, with an empty inner dictionary for entries without parameters.
        /// For repeated names the later entry replaces the earlier one, and a repeated parameter
        /// name keeps its last value. Changing the result does not change the configuration.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetGlobalApplicationSettings()
        {
            var result = new Dictionary<string, Dictionary<string, string>>();
            var config = configurations[ConfigLocation.Application];
            if (config != null && config.ApplicationSettings != null)
            {
                foreach (var applicationSetting in config.ApplicationSettings)
                {
                    var settings = new Dictionary<string, string>();
                    result[applicationSetting.Name] = settings;
                    if (applicationSetting.Parameter == null)
                        continue;
                    foreach (var parameter in applicationSetting.Parameter)
                    {
                        settings[parameter.Name] = parameter.Value;
                    }
                }
            }
            return result;
        }

        #endregion

        #endregion

        #endregion
    }
}
