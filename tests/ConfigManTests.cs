/*
 * Runs the ConfigMan program through ConfigManWindow, each test on a new installation from
 * Install, whose returned folder holds the D-PDU API library and its d-pduapi.ini. Tests set
 * controls by name, click buttons and read d-pduapi.ini back, so they check what the window
 * writes: trace mode and firmware trace level, bus monitoring sections, and that closing without
 * Apply writes nothing. Other tests check the module list, the versions shown after connecting,
 * and what Reset brings back from the ini. Each window sits in a using block, so Dispose ends the
 * program if a test left it open.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class ConfigManTests
    {
        /// <summary>
        /// Carriage returns are dropped so the expected text can use "\n" however the program ends
        /// its lines.
        /// </summary>
        static string Ini(string apiDir)
        {
            return File.ReadAllText(Path.Combine(apiDir, "d-pduapi.ini")).Replace("\r", "");
        }

        [Fact]
        public void StartListsTheModulesOfTheLibraryBesideIt()
        {
            // A plain installation lists one module, EDICblue with serial 052700288, as available.
            string api = ConfigManWindow.Install();
            // a second module, which the API reports not available
            File.AppendAllText(Path.Combine(api, "PDUAPI_StandIn.ini"), "[Module]\nVendorModuleName=VendorName='Calrito AG' ModuleName='EDICblue' SerialNumber='052700289'\nStatus=NOT_AVAIL\n");
            using (ConfigManWindow window = new ConfigManWindow(api))
            {
                Assert.Equal("Calrito D-PDU API Configuration Manager - V1.0.0", window.Title);
                // Items joins the sub-item texts of each ListView row with '|', so one row reads
                // "name <serial>|status|bus...".
                string[] modules = window.Items("ModulesLv");
                Assert.Equal(2, modules.Length);
                Assert.StartsWith("EDICblue <052700288>|available|CAN HS (Pins 6 & 14)", modules[0]);
                Assert.StartsWith("EDICblue <052700289>|not available|", modules[1]);
            }
        }

        [Fact]
        public void TraceModeIsWrittenFromTheTemplatesAndShownOnReopening()
        {
            string api = ConfigManWindow.Install();
            using (ConfigManWindow window = new ConfigManWindow(api))
            {
                // a missing d-pduapi.ini is made from its template, in Basic mode
                Assert.True(window.Checked("BasicRb"));
                // Apply stays disabled until a control changes, and it is disabled again after
                // Apply.
                Assert.False(window.Enabled("ApplyBtn"));
                window.Set("FullRb", "Checked", true);
                window.Set("FirmwareCb", "Checked", true);
                Assert.True(window.Enabled("ApplyBtn"));
                window.Click("ApplyBtn");
                // Full mode writes TraceMode=full under [PDUAPI], and a checked firmware box
                // writes TraceLevel=0x1F under [ProtDebug].
                Assert.Contains("[PDUAPI]\nTraceMode=full\n", Ini(api));
                Assert.Contains("[ProtDebug]\nTraceLevel=0x1F\n", Ini(api));
                // Apply keeps the previous ini as d-pduapi.old.ini, which here still holds basic
                // mode from the template.
                Assert.Contains("TraceMode=basic", File.ReadAllText(Path.Combine(api, "d-pduapi.old.ini")));
                Assert.False(window.Enabled("ApplyBtn"));

                window.Set("AdvancedRb", "Checked", true);
                window.Set("FirmwareCb", "Checked", false);
                // Finish writes the pending changes and closes: the ini then holds advanced mode,
                // and with firmware unchecked the TraceLevel line is kept but commented out with
                // ';'.
                window.Click("FinishBtn");
                Assert.True(window.Closed);
            }
            Assert.Contains("TraceMode=advanced\n", Ini(api));
            Assert.Contains(";TraceLevel=0x1F\n", Ini(api));
            using (ConfigManWindow window = new ConfigManWindow(api))
            {
                // Reopening reads mode and firmware flag back from the ini, so a TraceLevel line
                // commented out with ';' reads as firmware off.
                Assert.True(window.Checked("AdvancedRb"));
                Assert.False(window.Checked("FirmwareCb"));
            }
        }

        [Fact]
        public void IniOfItsOwnKeepsItsEntriesAndTakesTheTemplatesEntries()
        {
            string api = ConfigManWindow.Install();
            // This ini puts [ProtDebug] first and [PDUAPI] last, and [PDUAPI] has TraceModeFile
            // but no TraceMode entry.
            File.WriteAllText(Path.Combine(api, "d-pduapi.ini"), "[ProtDebug]\nTraceLevel=0\n\n[PDUAPI]\nTraceModeFile=trace.txt\n");
            using (ConfigManWindow window = new ConfigManWindow(api))
            {
                // a trace level of 0 is no firmware trace
                Assert.True(window.Checked("BasicRb"));
                Assert.False(window.Checked("FirmwareCb"));
                window.Set("FullRb", "Checked", true);
                window.Set("FirmwareCb", "Checked", true);
                // Apply rewrites the trace level of 0 as 0x1F in place and adds the missing
                // TraceMode entry.
                window.Click("ApplyBtn");
            }
            // the entry that the last section lacks is added to it, and one of a longer name kept
            Assert.Contains("[ProtDebug]\nTraceLevel=0x1F\n", Ini(api));
            // TraceModeFile begins with "TraceMode" but is not taken for it; the new TraceMode
            // entry goes to the end of the file because [PDUAPI] is the last section.
            Assert.Contains("[PDUAPI]\nTraceModeFile=trace.txt\n", Ini(api));
            Assert.EndsWith("TraceMode=full\n", Ini(api));
        }

        [Fact]
        public void ConnectingToAModuleShowsItsVersionsAndEnablesReset()
        {
            using (ConfigManWindow window = new ConfigManWindow(ConfigManWindow.Install()))
            {
                // Reset stays disabled until a module is connected.
                Assert.False(window.Enabled("ResetBtn"));
                window.Click("VersionsBtn");
                // Connecting fills the list in the background; WaitForItems polls every 100 ms, up
                // to 300 times, until the list is not empty.
                string versions = string.Join("\n", window.WaitForItems("VersionsLst"));
                Assert.Contains("HardwareName             : EDICblue", versions);
                Assert.Contains("HardwareVersion          : 1. 2.  3", versions);
                Assert.Contains("FirmwareVersion          : 2. 5.  1", versions);
                Assert.Contains("PDUApiSoftwareVersion    : 1. 0.  0", versions);
                Assert.StartsWith("EDICblue <052700288>|connected|", window.Items("ModulesLv")[0]);
                Assert.True(window.Enabled("ResetBtn"));
            }
        }

        [Fact]
        public void BusMonitoringIsWrittenToTheIniAndShownAgainAfterReset()
        {
            string api = ConfigManWindow.Install();
            // Appends a second module of another type, which ModuleCb lists at index 1.
            File.AppendAllText(Path.Combine(api, "PDUAPI_StandIn.ini"), "[Module]\nModuleTypeId=0x20e\nVendorModuleName=VendorName='Calrito AG' ModuleName='CANusb' SerialNumber='1'\nStatus=AVAIL\n");
            using (ConfigManWindow window = new ConfigManWindow(api))
            {
                window.Set("TracePathTb", "Text", "/var/trace");
                window.Set("MaxSizeTb", "Text", "1000000");
                window.Set("FileNameTb", "Text", "bus.trc");
                window.Set("ModuleCb", "SelectedIndex", 0);
                // With module index 0 chosen, the first bus offered is the high-speed CAN on pins
                // 6 and 14.
                Assert.Equal("CAN HS (Pins 6 & 14)", window.Items("BusCb")[0]);
                window.Set("BusCb", "SelectedIndex", 0);
                window.Set("ActivateCb", "Checked", true);
                // A max size that is not a number disables Apply, and putting a number back
                // enables it again.
                window.Set("MaxSizeTb", "Text", "a lot");
                Assert.False(window.Enabled("ApplyBtn"));
                window.Set("MaxSizeTb", "Text", "1000000");
                window.Click("ApplyBtn");
                Assert.Contains("[Monitoring]\nTraceFilePath=/var/trace\nMaxTraceFileSize=1000000\n", Ini(api));
                // The first monitor section holds the file name and the module identity, and the
                // chosen bus is written as MonitorBus=ISO_11898_2_DWCAN with pins 6 and 14.
                Assert.Contains("[01MonitorParameters]\nFilename=bus.trc\nMonitorModule=VendorName='Calrito AG' ModuleName='EDICblue' SerialNumber='052700288'\n"
                                + "MonitorBus=ISO_11898_2_DWCAN\nMonitorPin1=6\nMonitorPin2=14\nActivate=1", Ini(api));

                // Reset, which a module connection enables, shows what the ini holds
                window.Set("FileNameTb", "Text", "other.trc");
                window.Set("ActivateCb", "Checked", false);
                // Reset is only enabled after a connection, so the test connects first and waits
                // for the versions list.
                window.Click("VersionsBtn");
                window.WaitForItems("VersionsLst");
                window.Click("ResetBtn");
                // The file name and the activate flag were changed without Apply, and Reset brings
                // back the values stored in the ini.
                Assert.Equal("bus.trc", window.Text("FileNameTb"));
                Assert.True(window.Checked("ActivateCb"));
                Assert.Equal("CAN HS (Pins 6 & 14)", window.Text("BusCb"));
                Assert.Equal("/var/trace", window.Text("TracePathTb"));

                // the low-speed CAN of a CAN interface of another maker
                window.Set("ModuleCb", "SelectedIndex", 1);
                // For the second module, bus index 1 is written as MonitorBus=ISO_11898_3_DWFTCAN.
                window.Set("BusCb", "SelectedIndex", 1);
                window.Click("ApplyBtn");
                Assert.Contains("MonitorBus=ISO_11898_3_DWFTCAN\n", Ini(api));
            }
        }

        [Fact]
        public void CloseAndEscCloseWithoutApplying()
        {
            string api = ConfigManWindow.Install();
            using (ConfigManWindow window = new ConfigManWindow(api))
            {
                // CancelCloseBtn closes the window without writing None, and in the second window
                // Escape likewise drops the change to Full, so the ini keeps basic mode.
                window.Set("NoneRb", "Checked", true);
                window.Click("CancelCloseBtn");
                Assert.True(window.Closed);
            }
            using (ConfigManWindow window = new ConfigManWindow(api))
            {
                Assert.True(window.Checked("BasicRb"));
                window.Set("FullRb", "Checked", true);
                window.PressEscape();
                Assert.True(window.Closed);
            }
            Assert.Contains("TraceMode=basic", Ini(api));
        }
    }
}
