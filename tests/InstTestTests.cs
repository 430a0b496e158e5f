using System;
using System.Diagnostics;
using System.IO;
using Calrito.PDUAPI.InstTest;
using Xunit;

namespace Tests
{
    public class InstTestTests
    {
        /// <summary>
        /// BinDir is the parent of the test assembly's folder, so the program is taken from the
        /// build output beside the tests.
        /// </summary>
        static readonly string InstTestExe = Path.Combine(PduApiStandIn.BinDir, "InstTest.exe");

        /// <summary>
        /// Starts a program of the build under Mono, as README starts it, and returns its exit code
        /// and what it printed.
        /// </summary>
        internal static int Run(string exe, string arguments, out string output)
        {
            // Only the executable path is quoted here; callers quote their own arguments, since
            // module strings contain spaces.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments);
            // Redirecting standard output requires UseShellExecute to be false.
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            // Mono's IO mapping lets the program resolve paths whose case or separators differ
            // from the files on disk.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // An in-process test may have set this through UseSettings; removing it keeps the
            // child on the default settings file.
            info.EnvironmentVariables.Remove("PDUAPI_STANDIN_SETTINGS");
            using (Process process = Process.Start(info))
            {
                // The output is read to the end before waiting, because a child that fills the
                // pipe would block forever if WaitForExit came first.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// PerformTest against the stand-in with the licence granted, capturing the trace.
        /// </summary>
        static int PerformLicensedTest(string moduleName, out string output)
        {
            TextWriter console = Console.Out;
            StringWriter trace = new StringWriter();
            // The capture is wrapped as synchronized so concurrent writes cannot interleave inside
            // the StringWriter.
            Console.SetOut(TextWriter.Synchronized(trace));
            PduApiStandIn.GrantLicence(true);
            try
            {
                // The first element is the library path and the second is the module selection
                // string.
                return Program.PerformTest(new[] { PduApiStandIn.LibraryPath, moduleName });
            }
            finally
            {
                // This runs even if PerformTest throws. The console is restored before the trace
                // is read, so output is assigned on both return and exception.
                PduApiStandIn.UseDefaultSettings();
                PduApiStandIn.GrantLicence(false);
                Console.SetOut(console);
                output = trace.ToString();
            }
        }

        [Fact]
        public void WithoutArgumentPrintsUsageAndEndsWith50()
        {
            string output;
            // An empty argument list prints the usage text and ends with 50.
            Assert.Equal(50, Run(InstTestExe, "", out output));
            Assert.Contains("Example: InstTest", output);
        }

        [Fact]
        public void PerformTestWithoutPathOrModuleReturns50()
        {
            // A missing module argument, or an empty library path, returns 50 before any library
            // is loaded.
            Assert.Equal(50, Program.PerformTest(new[] { "lib.dll" }));
            Assert.Equal(50, Program.PerformTest(new[] { "", "ModuleName='EDICblue'" }));
        }

        [Fact]
        public void WithoutLibraryInReachEndsWithFailedToLoadInterface()
        {
            // a copy of the program in a folder with no VECOM folder beside it
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Release");
            Directory.CreateDirectory(dir);
            foreach (string file in new[] { "InstTest.exe", "Calrito.PDUAPI.Interface.dll", "CalveVan.dll" })
                File.Copy(Path.Combine(PduApiStandIn.BinDir, file), Path.Combine(dir, file));
            string output;
            int result = Run(Path.Combine(dir, "InstTest.exe"), "\"ModuleName='EDICblue'\"", out output);
            // The GUID parent is deleted, not only Release, and this happens before the asserts so
            // the folder goes even when one fails.
            Directory.Delete(Path.GetDirectoryName(dir), true);
            Assert.Equal((int)eTestResult.FailedToLoadInterface, result);
            Assert.Contains("FailedToLoadDPduApi", output);
        }

        [Fact]
        public void StandInRefusesTheLicenceOnTheCommandLine()
        {
            string output;
            // The grant exists only in the test process, so the child is refused when it creates
            // the logical link, and its trace shows that call.
            Assert.Equal((int)eTestResult.NoLicenceAvailable, Run(InstTestExe, "\"" + PduApiStandIn.ModuleName + "\"", out output));
            Assert.Contains("-> PDUCreateComLogicalLink", output);
            Assert.Contains("No licence available for ComLogicalLink", output);
        }

        [Fact]
        public void ModuleTheApiDoesNotReportIsNotAvailable()
        {
            string output;
            // The settings only list EDICblue, so asking for EDICusb finds no protocol module.
            Assert.Equal((int)eTestResult.ModuleNotAvailable, Run(InstTestExe, "\"VendorName='Calrito AG' ModuleName='EDICusb'\"", out output));
            Assert.Contains("ProtocolModuleNotFound", output);
        }

        [Fact]
        public void IsoCanRunEndsWithoutErrorWhereTheEcuAnswers()
        {
            // "protocol pin pin": the ECU answers on ISO 15765-4 using pins 6 and 14.
            PduApiStandIn.UseSettings("ISO_OBD_on_ISO_15765_4 6 14");
            string output;
            Assert.Equal((int)eTestResult.NoError, PerformLicensedTest(PduApiStandIn.ModuleName, out output));
            // Carriage returns are removed so the check holds whichever line ending the program
            // writes.
            Assert.Contains("  * ISO_OBD_on_ISO_15765_4\n", output.Replace("\r", ""));
            Assert.Contains("Response from ECU with ID 0x7E8 detected", output);
            Assert.DoesNotContain("  * ISO_OBD_on_K_Line", output);
        }

        [Fact]
        public void KLineRunEndsWithoutErrorWhereTheEcuAnswers()
        {
            PduApiStandIn.UseSettings("ISO_OBD_on_K_Line 7 15");
            string output;
            Assert.Equal((int)eTestResult.NoError, PerformLicensedTest(PduApiStandIn.ModuleName, out output));
            Assert.Contains("  * ISO_OBD_on_K_Line", output);
            Assert.Contains("-> ECU address 0x10", output);
        }

        [Fact]
        public void RunsEndWithNoResponseWhereNoEcuAnswers()
        {
            // With no resources listed, no ECU answers and the receive times out.
            PduApiStandIn.UseSettings();
            string output;
            Assert.Equal((int)eTestResult.NoResponse, PerformLicensedTest(PduApiStandIn.ModuleName, out output));
            Assert.Contains("PDU_ERR_EVT_RX_TIMEOUT", output);
        }
    }
}
