/*
 * Checks that ELDAVANConfigImporter keeps its Local and Application stores under a fresh temporary
 * folder, which the constructor puts into the common data environment variable and Dispose clears.
 * Most tests load a store, change it through the importer, and then pass it to Reload, which saves
 * it and loads the file into a second importer, so the assertions check what survived the file
 * round trip. The tests cover store paths and missing, broken and locked files, which are reported
 * through ConfigIOError. They also cover device export and import with SPA instance creation,
 * logging settings and global application settings. xUnit builds a new instance for each test, so
 * each test gets its own folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using InterfaceCommunications;
using InterfaceCommunications.Configuration;
using InterfaceCommunications.ELDAVAN;
using InterfaceCommunications.ELDAVAN.Configuration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The ELDAVAN configuration store, its two stores in a temporary data folder.
    /// </summary>
    public class ConfigImporterTests : IDisposable
    {
        /// <summary>
        /// A new GUID folder for each test instance, so a store saved by one test never appears in
        /// another; this line only names the folder and does not create it.
        /// </summary>
        readonly string dataFolder_ = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        readonly ELDAVANConfigImporter importer_ = new ELDAVANConfigImporter();

        public ConfigImporterTests()
        {
            // Field initializers run before this body, so importer_ already exists here; the path
            // test expects GetCommonAppDataPath to equal dataFolder_, so the importer must read
            // this variable when a path is asked for, not when it is built.
            Environment.SetEnvironmentVariable("PRIVINOR_COMMONAPPDATA", dataFolder_);
        }

        public void Dispose()
        {
            // Clearing the variable keeps this folder from reaching test classes that run later in
            // the same process; the folder and its files stay on disk.
            Environment.SetEnvironmentVariable("PRIVINOR_COMMONAPPDATA", null);
        }

        /// <summary>
        /// Saves the store and loads it into a new importer.
        /// </summary>
        static ELDAVANConfigImporter Reload(ELDAVANConfigImporter importer, ConfigLocation location)
        {
            // Saving writes the file at GetConfigPath(location), which the new importer then
            // reads, so anything the first importer holds only in memory is missing from the
            // result.
            importer.SaveConfig(location);
            ELDAVANConfigImporter reloaded = new ELDAVANConfigImporter();
            reloaded.LoadConfig(location, importer.GetConfigPath(location));
            return reloaded;
        }

        /// <summary>
        /// Builds a device with non-default values for nearly every stored property: hidden, a
        /// floating virtual address, two application switches with one off, a USB connection and a
        /// selected TCP connection, per-application settings and two SPA entries, so that the
        /// round-trip test can compare each one.
        /// </summary>
        static VCI Hsx()
        {
            VCI device = new VCI
            {
                Name = "Workshop HSX",
                SerialNumber = 1000101,
                HardwareType = DeviceHardwareType.HSX,
                IsVisible = false,
                FloatingVirtualInformation = new DeviceFloatingVirtualInformation { VirtualId = "HSX1000101", IPMask = "127.0.0.1", Port = 7600 },
                ActiveApplications = new Dictionary<string, bool> { { "ELDAVAN", true }, { "PDUAPI_SELTAVAN", false } },
                Connections = new ObservableCollection<IDeviceConnection>
                {
                    new UsbConnection(),
                    new TcpConnection { IP = "127.0.0.1", Port = 7500, IsSelected = true },
                },
            };
            // ApplicationSettings and SpaInstanceCreation are added to rather than assigned in the
            // initializer, so a new VCI must already hold both collections.
            device.ApplicationSettings["ELDAVAN"] = new Dictionary<string, string> { { "Timeout", "500" } };
            device.SpaInstanceCreation.Add(new CreateFromSpaFile { File = "measure.spa", StartMeasurement = true });
            // The test expects InstanceNumbers {1, 3} back as the sequence 1, 3 and BusMatches
            // false as a non-null false, while the unset ChannelMatches stays null.
            device.SpaInstanceCreation.Add(new ApplySpaFile { File = "apply.spa", ApplyCounter = 2, BusMatches = false, InstanceNumbers = new SortedSet<uint> { 1, 3 } });
            return device;
        }

        [Fact]
        public void StoresAreNamedInTheCommonDataFolder()
        {
            Assert.Equal(dataFolder_, importer_.GetCommonAppDataPath());
            // The Local store lives in the folder "ca" under the data folder, and the Application
            // store is the file ELDAVAN/configuration.xml under it.
            Assert.Equal(Path.Combine(dataFolder_, "ca"), importer_.GetConfigDirectoryPath(ConfigLocation.Local));
            Assert.Equal(Path.Combine(dataFolder_, "ELDAVAN", "configuration.xml"), importer_.GetConfigPath(ConfigLocation.Application));
        }

        [Fact]
        public void MissingFileIsAnEmptyConfigurationAndBrokenOneIsReportedAndKept()
        {
            // Nothing has been written yet, so this loads a missing file, which must give an empty
            // store with no devices.
            importer_.LoadConfig(ConfigLocation.Local, importer_.GetConfigPath(ConfigLocation.Local));
            Assert.Empty(importer_.ImportDevicesFromConfig(ConfigLocation.Local));

            string path = importer_.GetConfigPath(ConfigLocation.Application);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The XML is never closed, so it cannot be parsed; the load must raise exactly one
            // ConfigIOError with ShortMessage "InvalidConfigFile" and leave a file with the
            // extension "err" beside it.
            File.WriteAllText(path, "<Configuration><VCI SerialNumber='x'/>");
            List<ConfigIOErrorEventArgs> errors = new List<ConfigIOErrorEventArgs>();
            // The handler is attached after the first load, so the list only counts events from
            // the broken and locked files.
            importer_.ConfigIOError += (sender, e) => errors.Add(e);
            importer_.LoadConfig(ConfigLocation.Application, path);
            Assert.Equal("InvalidConfigFile", errors.Single().ShortMessage);
            Assert.True(File.Exists(Path.ChangeExtension(path, "err")));
            // After the failed load, the Application store reports logging as inactive.
            Assert.False(importer_.GetLoggingActive());

            // a store that another program holds is reported, and saving doesn't overwrite it
            importer_.ExportDevices(ConfigLocation.Local, new IDevice[] { Hsx() });
            importer_.SaveConfig(ConfigLocation.Local);
            string local = importer_.GetConfigPath(ConfigLocation.Local);
            // FileShare.None holds the file exclusively, so the load inside this block cannot read
            // it and raises a second error, which brings the count to 2.
            using (new FileStream(local, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                importer_.LoadConfig(ConfigLocation.Local, local);
            }
            Assert.Equal(2, errors.Count);
            // The Local store still holds the device exported before the locked load, so saving
            // now and reloading finds exactly that one device.
            importer_.SaveConfig(ConfigLocation.Local);
            Assert.Single(Reload(importer_, ConfigLocation.Local).ImportDevicesFromConfig(ConfigLocation.Local));
        }

        [Fact]
        public void ExportedDevicesComeBackFromTheSavedStore()
        {
            importer_.LoadConfig(ConfigLocation.Local, importer_.GetConfigPath(ConfigLocation.Local));
            VCI virtualDevice = new VCI { SerialNumber = 1000101, HardwareType = DeviceHardwareType.HSX, Name = "Floating" };
            virtualDevice.Connections.Add(new VirtualConnection { IP = "127.0.0.1", Port = 7600 });
            // Both devices have serial number 1000101. The one with a VirtualConnection is found
            // by FindVirtualDevice with serial and IP, and Hsx is found by FindNonVirtualDevice.
            importer_.ExportDevices(ConfigLocation.Local, new IDevice[] { Hsx(), virtualDevice });
            ELDAVANConfigImporter reloaded = Reload(importer_, ConfigLocation.Local);

            List<IDevice> devices = reloaded.ImportDevicesFromConfig(ConfigLocation.Local);
            Assert.Equal(2, devices.Count);
            IDevice device = devices.FindNonVirtualDevice(1000101);
            Assert.Equal("Workshop HSX", device.Name);
            Assert.Equal(DeviceHardwareType.HSX, device.HardwareType);
            Assert.False(device.IsVisible);
            // Available comes back false from the store, whatever the device was.
            Assert.False(device.Available);
            // Hsx added USB before TCP, but the connections come back as TCP then USB, so index 0
            // is the TCP connection, which keeps its selection flag.
            Assert.Equal(new List<DeviceConnectionType> { DeviceConnectionType.TCP, DeviceConnectionType.USB }, device.Connections.Select(c => c.ConnectionType).ToList());
            Assert.True(device.Connections[0].IsSelected);
            Assert.Equal("127.0.0.1", ((TcpConnection)device.Connections[0]).IP);
            Assert.Equal(new Dictionary<string, bool> { { "ELDAVAN", true }, { "PDUAPI_SELTAVAN", false } }, device.ActiveApplications);
            Assert.Equal("500", device.ApplicationSettings["ELDAVAN"]["Timeout"]);
            Assert.Equal((ushort)7600, device.FloatingVirtualInformation.Port);
            Assert.Equal("Floating", devices.FindVirtualDevice(1000101, "127.0.0.1").Name);

            // an existing device takes the stored settings, SPA instance creation among them
            VCI scanned = new VCI { SerialNumber = 1000101, HardwareType = DeviceHardwareType.HSX };
            scanned.Connections.Add(new TcpConnection { IP = "127.0.0.1", Port = 7500 });
            List<IDevice> imported;
            // The stored settings are written into the scanned device, and imported receives the
            // stored devices that matched none of the given ones, which here is only the virtual
            // device named Floating.
            reloaded.ImportConfigToDevices(ConfigLocation.Local, new IDevice[] { scanned }, out imported);
            Assert.Equal("Workshop HSX", scanned.Name);
            Assert.Equal("Floating", imported.Single().Name);
            CreateFromSpaFile create = (CreateFromSpaFile)scanned.SpaInstanceCreation[0];
            Assert.True(create.StartMeasurement.Value);
            // StartBlocksequencer was never set in Hsx and stays null, so a nullable flag keeps
            // "unset" apart from false.
            Assert.Null(create.StartBlocksequencer);
            ApplySpaFile apply = (ApplySpaFile)scanned.SpaInstanceCreation[1];
            Assert.Equal(new uint[] { 1, 3 }, apply.InstanceNumbers);
            Assert.Equal(2u, apply.ApplyCounter);
            Assert.False(apply.BusMatches.Value);
            Assert.Null(apply.ChannelMatches);

            // A freshly built Hsx() identifies the stored device, whose floating virtual
            // information is then cleared.
            reloaded.RemoveVirtualInformation(ConfigLocation.Local, Hsx());
            Assert.Null(reloaded.ImportDevicesFromConfig(ConfigLocation.Local).FindNonVirtualDevice(1000101).FloatingVirtualInformation);
            // Once the virtual device is removed, only the non-virtual device with serial 1000101
            // is left.
            reloaded.RemoveDevice(ConfigLocation.Local, virtualDevice);
            Assert.Equal(1000101u, reloaded.ImportDevicesFromConfig(ConfigLocation.Local).Single().SerialNumber);
        }

        [Fact]
        public void LoggingSettingsAreSavedAndReadBack()
        {
            importer_.LoadConfig(ConfigLocation.Application, importer_.GetConfigPath(ConfigLocation.Application));
            importer_.SetLoggingActive(true);
            // Levels are passed as Enum arrays, so one method signature serves the level enum of
            // any module.
            importer_.SetGeneralLogLevels(new Enum[] { ELDAVANConfig.GeneralLogLevelTypeLogLevel.__ELDAVAN_LOG_LVL_ERROR });
            importer_.SetLogger(new ELDAVANConfig.FileLoggerType { FilePath = "trace.pcap", Binary = true, BinarySpecified = true });
            importer_.SetLoggerId("main");
            importer_.SetFormatters(new ELDAVANConfig.LogFormatterTypePCAPLogFormatter());
            Assert.Contains("ConnectionHandlingType", importer_.GetModuleTypes());
            // GetModuleLogLevelsType maps a module name to its level enum type, so Enum.Parse can
            // turn a level name into a value of that type.
            Type levels = importer_.GetModuleLogLevelsType("ConnectionHandlingType");
            importer_.SetModule("ConnectionHandlingType", new[] { (Enum)Enum.Parse(levels, "__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_TCP") });
            importer_.SetModule("PduApiType", new Enum[] { ELDAVANConfig.PduApiTypeLogLevel.__PDUAPI_LOG_LEVEL_LOG_BASE });
            // PduApiType is set and then removed, so after reload GetModuleLogLevels returns null
            // for it, not an empty array.
            importer_.RemoveModule("PduApiType");

            ELDAVANConfigImporter reloaded = Reload(importer_, ConfigLocation.Application);
            Assert.True(reloaded.GetLoggingActive());
            Assert.Equal(new Enum[] { ELDAVANConfig.GeneralLogLevelTypeLogLevel.__ELDAVAN_LOG_LVL_ERROR }, reloaded.GetGeneralLogLevels());
            Assert.Equal("main", reloaded.GetLoggerId());
            Assert.Equal("trace.pcap", ((ELDAVANConfig.FileLoggerType)reloaded.GetLogger()).FilePath);
            Assert.IsType<ELDAVANConfig.LogFormatterTypePCAPLogFormatter>(reloaded.GetFormatter());
            Assert.Equal("__CONNECTIONHANDLING_LOG_LEVEL_CONNECTION_TCP", reloaded.GetModuleLogLevels("ConnectionHandlingType").Single().ToString());
            Assert.Null(reloaded.GetModuleLogLevels("PduApiType"));

            // Switching logging off and saving again must store false, not only true.
            reloaded.SetLoggingActive(false);
            Assert.False(Reload(reloaded, ConfigLocation.Application).GetLoggingActive());
        }

        [Fact]
        public void GlobalApplicationSettingsAreSavedAndReadBack()
        {
            importer_.LoadConfig(ConfigLocation.Application, importer_.GetConfigPath(ConfigLocation.Application));
            importer_.SetGlobalApplicationSettings(new Dictionary<string, Dictionary<string, string>>
            {
                { "PDUAPI_SELTAVAN", new Dictionary<string, string> { { "Port", "7500" }, { "Trace", "on" } } },
            });
            Dictionary<string, Dictionary<string, string>> settings = Reload(importer_, ConfigLocation.Application).GetGlobalApplicationSettings();
            Assert.Equal("on", settings["PDUAPI_SELTAVAN"]["Trace"]);
            // A count of 2 shows that the two given entries come back with no defaults added.
            Assert.Equal(2, settings["PDUAPI_SELTAVAN"].Count);
        }
    }
}
