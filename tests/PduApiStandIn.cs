using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Tests
{
    /// <summary>
    /// The D-PDU API stand-in of stubs/pduapi as the tests drive it: its path in the build, its
    /// settings, and the licence grant that only a test may give.
    /// </summary>
    internal static class PduApiStandIn
    {
        internal static readonly string BinDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
        internal static readonly string LibraryPath = Path.GetFullPath(Path.Combine(BinDir, "..", "VECOM", "PDUAPI_CalritoAG_StandIn.dll"));
        internal const string ModuleName = "VendorName='Calrito AG' ModuleName='EDICblue' SerialNumber='052700288'";

        [DllImport("libdl.so.2")]
        static extern IntPtr dlopen(string fileName, int flags);
        [DllImport("libdl.so.2")]
        static extern IntPtr dlsym(IntPtr handle, string symbol);

        delegate void GrantLicenceDelegate(int granted);

        // the test's own handle keeps the library, and the grant in it, loaded between runs
        static readonly IntPtr handle_ = dlopen(LibraryPath, 2);

        internal static void GrantLicence(bool granted)
        {
            GrantLicenceDelegate grant = (GrantLicenceDelegate)Marshal.GetDelegateForFunctionPointer(
                dlsym(handle_, "PDUStandIn_GrantLicence"), typeof(GrantLicenceDelegate));
            grant(granted ? 1 : 0);
        }

        /// <summary>
        /// Points the stand-in at a settings file with the one module, whose vehicle's ECU answers
        /// on the given resources ("protocol pin pin").
        /// </summary>
        internal static void UseSettings(params string[] ecuAnswersOn)
        {
            string path = Path.Combine(Path.GetTempPath(), "PDUAPI_StandIn_" + Guid.NewGuid() + ".ini");
            string text = "[Module]\nModuleTypeId=0x207\nVendorModuleName=" + ModuleName + "\nStatus=AVAIL\n";
            foreach (string resource in ecuAnswersOn)
                text += "EcuAnswersOn=" + resource + "\n";
            File.WriteAllText(path, text);
            Environment.SetEnvironmentVariable("PDUAPI_STANDIN_SETTINGS", path);
        }

        /// <summary>
        /// Back to the settings file beside the stand-in.
        /// </summary>
        internal static void UseDefaultSettings()
        {
            Environment.SetEnvironmentVariable("PDUAPI_STANDIN_SETTINGS", null);
        }
    }
}
