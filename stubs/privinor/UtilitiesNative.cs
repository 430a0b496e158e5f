// Stand-in (stubs/privinor): the native utilities of the ELDAVAN library: the shared data folder
// and the licence check, which the stand-in always refuses.
using System;
using System.IO;

namespace PriviNor.Utilities
{
    internal static class UtilitiesNativeExternal
    {
        /// <summary>
        /// CommonApplicationData/PriviNor, or the folder PRIVINOR_COMMONAPPDATA names.
        /// </summary>
        internal static string GetCommonAppDataPath()
        {
            string path = Environment.GetEnvironmentVariable("PRIVINOR_COMMONAPPDATA");
            return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PriviNor") : path;
        }

        /// <summary>
        /// No licence is available from the stand-in.
        /// </summary>
        internal static bool SetLicense()
        {
            return false;
        }
    }
}
