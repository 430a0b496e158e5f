using System;
using System.Windows.Forms;

using System.Diagnostics;
using System.Reflection;

namespace Calrito.PDUAPI.ConfigMan
{
    /// <summary>
    /// The main class starting the UI
    /// </summary>
    static class Program
    {
        /// <summary>
        /// User may use a debug version in release mode - check it only once and provide a flag interface
        /// </summary>
        private static bool debugEvaluated_ = false;
        /// <summary>
        /// Cached flag for repeated access to DebugMode interface
        /// </summary>
        private static bool debugMode_ = false;
        /// <summary>
        /// The main program
        /// </summary>
        [STAThreadAttribute]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before the first window is created, which is why it comes before the
            // form is constructed.
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the form closes. The form's constructor runs before the message loop
            // starts.
            Application.Run(new PDUAPIConfigMan());
        }
        /// <summary>
        /// Provide debug flag access by this global method
        /// </summary>
        /// <returns>Indicates whether this is a debug version</returns>
        internal static bool DebugMode()
        {
            if (!debugEvaluated_)
            {
                // Only the exact, case-sensitive configuration name "Debug" counts as debug mode.
                debugMode_ = (((AssemblyConfigurationAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyConfigurationAttribute))).Configuration == "Debug" ? true : false);
            }
            return debugMode_;
        }
    }
}
