using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ConnectionAssistant.ApplicationConfigViewModels;
using ConnectionAssistant.CommonViewModels;
using ConnectionAssistant.CommonViewModels.Helpers;
using ConnectionAssistant.InterfaceParametersViewModels;
using ConnectionAssistant.LoggingConfigViewModels;
using ConnectionAssistant.ViewModels;
using InterfaceCommunications;
using InterfaceCommunications.Configuration;
using InterfaceCommunications.ELDAVAN;
using InterfaceCommunications.ELDAVAN.Configuration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ConnectionAssistant's view models that run without WPF: the device parameters, described by
    /// the shipped mitarixMsg.xml, of the HSX of the VCI stand-in through PriviNor2, and the
    /// application parameters.
    /// </summary>
    public class ConnectionAssistantViewModelsTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance, so settings, stores and templates from one test do
        /// not reach another.
        /// </summary>
        readonly string dataFolder_ = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        readonly PriviNor2 communication_ = new PriviNor2();

        public ConnectionAssistantViewModelsTests()
        {
            // the catalogue where the program looks first: <CommonAppData>/firmware
            Directory.CreateDirectory(Path.Combine(dataFolder_, "firmware"));
            // The catalogue is copied before the variable is set and before any view model reads
            // it.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mitarixMsg.xml"), Path.Combine(dataFolder_, "firmware", "mitarixMsg.xml"));
            Environment.SetEnvironmentVariable("PRIVINOR_COMMONAPPDATA", dataFolder_);
        }

        public void Dispose()
        {
            // The connection is closed here whether or not the test called Read.
            communication_.CloseConnection();
            Environment.SetEnvironmentVariable("PRIVINOR_COMMONAPPDATA", null);
        }

        /// <summary>
        /// The parameters of the group "PC interface", read as MainViewModel reads them.
        /// </summary>
        List<ParameterViewModel> Read(bool ignoreReadonlyParameters = false)
        {
            // The connection is opened only on the first Read, so a later Read in the same test
            // sees values written through the same connection.
            if (!communication_.IsConnected)
            {
                VCI hsx = new VCI { SerialNumber = 1000101, HardwareType = DeviceHardwareType.HSX };
                hsx.Connections.Add(new TcpConnection { IP = "127.0.0.1", Port = 7500, IsSelected = true });
                Assert.True(communication_.OpenConnection(hsx));
            }
            // With IgnoreReadonlyParameters true the reader leaves out read-only parameters, which
            // the second read in the first test checks with DoesNotContain.
            ConfigVariables configVariables = new ConfigVariables(dataFolder_) { Language = "English", IgnoreReadonlyParameters = ignoreReadonlyParameters };
            InterfaceParametersViewModel reader = new InterfaceParametersViewModel(DeviceHardwareType.HSX, communication_, configVariables, null);
            // Only this group is read; its parameters come back under "PC interface/General" and
            // three WLAN subgroups.
            reader.AllowedGroupNames.Add("PC interface");
            return new List<ParameterViewModel>(reader.ReadInterfaceParameters());
        }

        static ParameterViewModel Find(List<ParameterViewModel> parameters, uint id)
        {
            // Single throws if the id is missing or appears twice, so every lookup also checks
            // that the id is unique.
            return parameters.Single(p => p.MitarixPara_Id == id);
        }

        [Fact]
        public void ParametersAreReadDescribedEditedAndWritten()
        {
            List<ParameterViewModel> parameters = Read();
            Assert.Equal(new List<string> { "PC interface/General", "PC interface/WLAN/Access point", "PC interface/WLAN/Client", "PC interface/WLAN/Module" },
                parameters.Select(p => p.GroupName).Distinct().ToList());
            ParameterViewModel channel = Find(parameters, 1300310);
            Assert.Equal("Channel", channel.Name);
            Assert.Equal("Access point", channel.GroupLevel3);
            Assert.Equal(new List<string> { "1", "6", "11" }, channel.Values[0].PossibleDisplayValues);
            ParameterViewModel encryption = Find(parameters, 1300020);
            Assert.Equal(new List<string> { "None", "WEP", "WPA2" }, encryption.Values[0].PossibleDisplayValues);
            ParameterViewModel address = Find(parameters, 1300070);
            Assert.Equal("192.168.1.1", address.Values[0].Value);
            Assert.True(Find(parameters, 1000030).ReadOnly);
            ParameterViewModel wepKey = Find(parameters, 1300330);
            // The WEP key reads as an empty string, and it is written back unchanged below, so
            // WriteParameter must also succeed for an empty value.
            Assert.Equal("", wepKey.Values[0].Value);

            channel.Values[0].Value = "11";
            encryption.Values[0].Value = "WEP";
            address.Values[0].Value = "10.0.0.7";
            foreach (ParameterViewModel parameter in new[] { channel, encryption, address, wepKey })
            {
                // toDeviceParameter turns the edited display value into the parameter that is sent
                // to the device.
                Assert.True(communication_.WriteParameter(parameter.MitarixPara_Id, parameter.toDeviceParameter()));
            }
            List<ParameterViewModel> again = Read(true);
            Assert.Equal("11", Find(again, 1300310).Values[0].Value);
            Assert.Equal("WEP", Find(again, 1300020).Values[0].Value);
            Assert.Equal("10.0.0.7", Find(again, 1300070).Values[0].Value);
            Assert.DoesNotContain(again, p => p.ReadOnly);
        }

        [Fact]
        public void FixedAddressIsShownOnlyWithoutDhcp()
        {
            List<ParameterViewModel> parameters = Read();
            ParameterViewModel dhcp = Find(parameters, 1300050);
            ParameterViewModel address = Find(parameters, 1300070);
            // "Yes" for DHCP hides the fixed address and "No" shows it, so the dependent value
            // follows the other parameter's value.
            dhcp.Values[0].Value = "Yes";
            Assert.False(address.Values[0].ShowValue);
            dhcp.Values[0].Value = "No";
            Assert.True(address.Values[0].ShowValue);
            // A copy made with the ParameterViewModel copy constructor keeps the shown state of
            // its source.
            Assert.True(new ParameterViewModel(address).Values[0].ShowValue);
            // Reset puts DHCP back to the value read from the device, which hides the address
            // again.
            dhcp.ResetCommand.Execute(null);
            Assert.False(address.Values[0].ShowValue);
        }

        [Fact]
        public void ValueCopiesKeepFormatNamesAndPath()
        {
            List<ValueViewModelBase> copies = new List<ValueViewModelBase>();
            // The printf-style format "0x%04X" shows 255 as "0x00FF"; the copy parses the entry
            // "0x10" as 16 and shows it as "0x0010".
            UInt16ValueViewModel hex = new UInt16ValueViewModel(0, (ushort)255, 0, 0, new object[0]) { Format = "0x%04X", ReadOnly = true };
            // copyToList appends to the list, so the index of each copy follows the order of the
            // calls.
            hex.copyToList(copies);
            Assert.Equal("0x00FF", copies[0].Value);
            Assert.True(copies[0].ReadOnly);
            copies[0].Value = "0x10";
            Assert.Equal("0x0010", copies[0].Value);

            BoolValueViewModel dhcp = new BoolValueViewModel(false, true, 0, 0, new object[0]);
            // The copy offers the custom names "Yes" and "No" instead of the plain boolean values,
            // and shows true as "Yes".
            dhcp.SetBooleanTrueName("Yes");
            dhcp.SetBooleanFalseName("No");
            dhcp.copyToList(copies);
            Assert.Equal(new List<string> { "Yes", "No" }, copies[1].PossibleDisplayValues);
            Assert.Equal("Yes", copies[1].Value);

            // Value hides the "/userfs/" prefix and shows "certs/ca.pem", while TypedValue keeps
            // the full path, in the copy as well.
            EAPStringValueViewModel certificate = new EAPStringValueViewModel("", "/userfs/certs/ca.pem", 0, 0, new object[0]);
            Assert.Equal("certs/ca.pem", certificate.Value);
            certificate.copyToList(copies);
            Assert.Equal("/userfs/certs/ca.pem", certificate.TypedValue);
            Assert.Equal("/userfs/certs/ca.pem", copies[2].TypedValue);

            // An enum value shows the name that the dictionary gives its number, here "One" for 1.
            Assert.Equal("One", new EnumValueViewModel(1u, 1u, 0, 0, null, new Dictionary<uint, string> { { 1, "One" } }).Value);
        }

        [Fact]
        public void SettingsAreReadInAnyCultureAndAFailedWriteIsReported()
        {
            // as the program writes them
            File.WriteAllText(Path.Combine(dataFolder_, "config.xml"), "<ConfigVariables><WindowWidth>1024.5</WindowWidth></ConfigVariables>");
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture uses a comma as the decimal separator, so the test expects Load to
            // read "1024.5" as 1024.5 regardless of the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                ConfigVariables settings = new ConfigVariables(dataFolder_);
                Assert.True(settings.Load());
                Assert.Equal(1024.5, settings.WindowWidth);
            }
            finally
            {
                // Restoring the culture in finally keeps a failed assertion from leaving German
                // culture on the thread for later tests.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            // a folder that can't be made, where a file stands
            Assert.ThrowsAny<IOException>(() => new XmlDoc(new XElement("Settings")).Save(Path.Combine(dataFolder_, "config.xml", "sub", "settings.xml")));
        }

        [Fact]
        public void SpaConfigurationIsKeptWhileAnEntryLacksItsFile()
        {
            VCI vci = new VCI();
            vci.SpaInstanceCreation.Add(new ApplySpaFile { File = "apply.spa" });
            SpaConfigViewModel spa = new SpaConfigViewModel(vci);
            // The added CreateFromSpaFile entry has no file, so saving shows the missing-file
            // message and leaves the VCI with only its original ApplySpaFile entry.
            spa.AddCreateFromSpaFileCommand.Execute(null);
            spa.SaveAndCloseSpaConfigCommand.Execute(null);
            Assert.True(spa.FileMissingMessageVisible);
            Assert.Equal("apply.spa", vci.SpaInstanceCreation.Single().File);
        }

        [Fact]
        public void ClosedInterfaceHasNoFileBrowser()
        {
            InterfaceConfigurationViewModel configuration = new InterfaceConfigurationViewModel(new DesignMainViewModel(), null);
            // After CloseInterface the configuration has no file browser.
            configuration.CloseInterface();
            Assert.Null(configuration.FileBrowser);
        }

        [Fact]
        public void ApplicationParameterTakesTheDeviceOrElseTheGlobalSetting()
        {
            // the parameters of the shipped ApplicationConfiguration.xml: global, and for the HSX
            XDocument applications = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationConfiguration.xml"));
            UsedApplication pduApi = new UsedApplication("PDUAPI_SELTAVAN", "D-PDU API", false);
            VCI device = new VCI { HardwareType = DeviceHardwareType.HSX };
            // A null device selects the global parameter element, and the HSX device selects a
            // different element with the same IdName.
            XElement globalParameter = ApplicationParametersViewModel.GetElementParameters(pduApi, applications, null).Single().Elements("Parameter").Single(p => (string)p.Attribute("IdName") == "MaxNumLogFiles");
            XElement parameter = ApplicationParametersViewModel.GetElementParameters(pduApi, applications, device).Single().Elements("Parameter").Single(p => (string)p.Attribute("IdName") == "MaxNumLogFiles");
            Assert.NotSame(globalParameter, parameter);
            ELDAVANConfigImporter importer = new ELDAVANConfigImporter();
            importer.LoadConfig(ConfigLocation.Application, importer.GetConfigPath(ConfigLocation.Application));
            // LanguageString is static, so it is set before any ApplicationParameterViewModel is
            // built and stays set for later tests.
            ApplicationParameterViewModel.LanguageString = "English";

            ApplicationParameterViewModel global = new ApplicationParameterViewModel(globalParameter, "PDUAPI_SELTAVAN", null, importer);
            Assert.Equal("Number of log files", global.Name);
            // With no stored setting, the value is the default from the XML, "10".
            Assert.Equal("10", global.ValueString);
            Assert.True(global.Values[0].ShowValue);
            importer.SetGlobalApplicationSettings(new Dictionary<string, Dictionary<string, string>> { { "PDUAPI_SELTAVAN", new Dictionary<string, string> { { "MaxNumLogFiles", "4" } } } });
            // A global setting of 4 replaces the default in a view model built afterwards.
            Assert.Equal("4", new ApplicationParameterViewModel(globalParameter, "PDUAPI_SELTAVAN", null, importer).ValueString);

            device.ApplicationSettings["PDUAPI_SELTAVAN"] = new Dictionary<string, string> { { "MaxNumLogFiles", "7" } };
            // A device setting of 7 wins over the global 4.
            Assert.Equal("7", new ApplicationParameterViewModel(parameter, "PDUAPI_SELTAVAN", device, importer).ValueString);

            parameter.SetAttributeValue("Default", "ten");
            // A default that is not a number makes the constructor throw FormatException, here
            // under the application name "ELDAVAN".
            Assert.Throws<FormatException>(() => new ApplicationParameterViewModel(parameter, "ELDAVAN", device, importer));
        }

        [Fact]
        public void ShippedLoggingTemplateIsOpenedAndSaved()
        {
            ELDAVANConfigImporter importer = new ELDAVANConfigImporter();
            importer.LoadConfig(ConfigLocation.Application, importer.GetConfigPath(ConfigLocation.Application));
            // the templates where the logging configuration looks for them
            string templates = Path.Combine(importer.GetConfigDirectoryPath(ConfigLocation.Application), "LoggingTemplates");
            // The shipped templates are copied into LoggingTemplates under the Application store
            // directory.
            Directory.CreateDirectory(templates);
            foreach (string template in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LoggingTemplates")))
            {
                File.Copy(template, Path.Combine(templates, Path.GetFileName(template)));
            }
            ConfigVariables configVariables = new ConfigVariables(dataFolder_);
            LoggingConfigViewModel logging = new LoggingConfigViewModel(importer, null, configVariables);

            // The command takes the template's file name, loads that template, and turns logging
            // on.
            logging.OpenLoggingConfigFileCommand.Execute("pduapi.xml");
            Assert.True(logging.LoggingActive);
            // the loaded logger comes back when it is chosen again
            logging.Logger = "ConsoleLoggerType";
            // Switching to another logger and back restores the file path that was loaded,
            // "pduapi.log".
            logging.Logger = "FileLoggerType";
            Assert.Equal("pduapi.log", logging.FilePath);
            // The opened file is recorded at the front of the semicolon-separated list of recent
            // logging files.
            Assert.Equal("pduapi.xml;normal.xml;commands.xml", configVariables.LastLoggingConfigFiles);
            // Saving writes the Application store, which a new importer then reads back with the
            // template's logger and levels.
            logging.SaveAndCloseLoggingConfigCommand.Execute(null);

            ELDAVANConfigImporter reloaded = new ELDAVANConfigImporter();
            reloaded.LoadConfig(ConfigLocation.Application, importer.GetConfigPath(ConfigLocation.Application));
            Assert.Equal("pduapi.log", ((ELDAVANConfig.FileLoggerType)reloaded.GetLogger()).FilePath);
            Assert.Contains(ELDAVANConfig.PduApiTypeLogLevel.__PDUAPI_LOG_LEVEL_LOG_COM_PRIMITIVES, reloaded.GetModuleLogLevels("PduApiType").Cast<ELDAVANConfig.PduApiTypeLogLevel>());
            // The null check allows for a module with no entry at all, which GetModuleLogLevels
            // reports as null; either way, CommandProcessorType must have no levels.
            Assert.Empty(reloaded.GetModuleLogLevels("CommandProcessorType") ?? new Enum[0]);
        }
    }
}
