namespace CalveVan
{
    using System;
    using System.Reflection;

    public class RunTimeTools
    {
        /* be aware to add references to these system assemblies 
         * note that "using System.Windows.Forms;" is not suitable to use "Application.StartupPath" to avoid dependency to an UI
         * so assamblies are used 
         */
        public static string ApplicationStartDirectory
        {
            get
            {
                // GetEntryAssembly returns null when no managed entry assembly exists, such as for
                // a host started from unmanaged code, and this line then throws.
                return System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            }
        }

        public static string ApplicationPath
        {
            get
            {
                return Assembly.GetEntryAssembly().Location;
            }
        }
        
        #region DebugMode property, static attributes

        /// <summary>
        /// The two fields cache the result, so the attribute is read at most once per process.
        /// </summary>
        private static bool debugEvaluated_;
        private static bool debugMode_;

        public static bool DebugMode
        {
            get
            {
                if (!debugEvaluated_)
                {
                    try
                    {
                        // The cast throws when the entry assembly has no AssemblyConfiguration
                        // attribute or there is no entry assembly at all; the catch then reports
                        // debug mode.
                        debugMode_ = ((System.Reflection.AssemblyConfigurationAttribute) Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(System.Reflection.AssemblyConfigurationAttribute))).Configuration == "Debug";
                    }
                    catch (Exception)
                    {
                        // Any failure to read the attribute is treated as a debug build.
                        debugMode_ = true;
                    }
                    debugEvaluated_ = true;
                }
                return debugMode_;
            }
        }

        /// <summary>
        /// this is to test debugging of unmanaged run time library
        /// </summary>
        public static bool DebugModeOfCaller
        {
            get
            {                
                // Unlike DebugMode, this is not cached and has no catch, so a calling assembly
                // without the attribute throws here.
                return ((System.Reflection.AssemblyConfigurationAttribute)Attribute.GetCustomAttribute(Assembly.GetCallingAssembly(), typeof(System.Reflection.AssemblyConfigurationAttribute))).Configuration == "Debug";
            }
        }
        #endregion                               
    }
}
