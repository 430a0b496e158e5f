using System;
using System.Diagnostics;
using System.IO;
using Calrito.PDUAPI.InstTest;
using Xunit;

namespace Tests
{
    public class InstTestTests
    {
        static readonly string BinDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));

        /// <summary>
        /// Starts a program of the build under Mono, as README starts it, and returns its exit code
        /// and what it printed.
        /// </summary>
        internal static int Run(string exe, string arguments, out string output)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(info))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void WithoutArgumentPrintsUsageAndEndsWith50()
        {
            string output;
            Assert.Equal(50, Run(Path.Combine(BinDir, "InstTest.exe"), "", out output));
            Assert.Contains("Example: InstTest", output);
        }

        [Fact]
        public void PerformTestWithoutPathOrModuleReturns50()
        {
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
                File.Copy(Path.Combine(BinDir, file), Path.Combine(dir, file));
            string output;
            int result = Run(Path.Combine(dir, "InstTest.exe"), "\"ModuleName='EDICblue'\"", out output);
            Directory.Delete(Path.GetDirectoryName(dir), true);
            Assert.Equal((int)eTestResult.FailedToLoadInterface, result);
            Assert.Contains("FailedToLoadDPduApi", output);
        }
    }
}
