/*
 * Picks the platform's loader once per process and forwards library loading, export lookup and
 * unloading to it: kernel32 on Windows, libdl everywhere else. The handle returned by
 * LoadLibraryEx is what callers pass to the other two methods.
 */
using System;
using System.Runtime.InteropServices;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Loads the D-PDU API library and resolves its exports: through kernel32 on Windows, through
    /// libdl (dlopen, dlsym, dlclose) elsewhere.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Only Win32NT counts as Windows; any other platform value, such as Unix, takes the libdl
        /// path.
        /// </summary>
        private static readonly bool isWindows_ = (PlatformID.Win32NT == Environment.OSVersion.Platform);

        // dlopen mode: resolve every symbol at load time
        private const int RTLD_NOW = 2;

        /// <summary>
        /// On the libdl path hFile and flags are ignored, and the library is always opened with
        /// RTLD_NOW.
        /// </summary>
        public static IntPtr LoadLibraryEx(string path, IntPtr hFile, uint flags)
        {
            return isWindows_ ? Kernel32.LoadLibraryEx(path, hFile, flags) : Dl.dlopen(path, RTLD_NOW);
        }

        public static IntPtr GetProcAddress(IntPtr hModule, string name)
        {
            return isWindows_ ? Kernel32.GetProcAddress(hModule, name) : Dl.dlsym(hModule, name);
        }

        /// <summary>
        /// dlclose returns zero on success, so its result is compared with zero to match
        /// FreeLibrary's true on success.
        /// </summary>
        public static bool FreeLibrary(IntPtr hModule)
        {
            return isWindows_ ? Kernel32.FreeLibrary(hModule) : (0 == Dl.dlclose(hModule));
        }

        private static class Kernel32
        {
            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hFile, uint dwFlags);

            /// <summary>
            /// ExactSpelling with Ansi looks up the export name as given, as a narrow string,
            /// without trying an A or W suffix.
            /// </summary>
            [DllImport("kernel32.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
            public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

            [DllImport("kernel32.dll", SetLastError = true)]
            public static extern bool FreeLibrary(IntPtr hModule);
        }

        private static class Dl
        {
            [DllImport("libdl.so.2")]
            public static extern IntPtr dlopen(string fileName, int flags);

            [DllImport("libdl.so.2")]
            public static extern IntPtr dlsym(IntPtr handle, string symbol);

            [DllImport("libdl.so.2")]
            public static extern int dlclose(IntPtr handle);
        }
    }
}
