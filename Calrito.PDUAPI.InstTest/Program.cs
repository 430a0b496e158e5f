using System;
using System.Reflection;
using System.Threading;
using System.IO;

// PDU Library namespaces
using Calrito.PDUAPI;

namespace Calrito.PDUAPI.InstTest
{
    public sealed class Program
    {
        /// <summary>
        /// categoryPath for testcases taken from testdefinition!
        /// </summary>
        static string path_ = "";
        static string vendorModuleName_ = "";

        static bool evalBuildConf_ = false;    // tells if we've called isDebugBuild()
        static bool debugBuild_ = false;   // cache the config info.

        /// <summary>
        /// Returns SystemError (50) when no module is given, otherwise the eTestResult of the test as
        /// an int.
        /// </summary>
        public static int Main(string[] args)
        {
            isDebugBuild();
            if (!handleCmdLine())
                return (int)eTestResult.SystemError;   // not enough arguments :-(

            // The command-line entry always runs with an empty category path. Only PerformTest
            // supplies one.
            InstTest run = new InstTest(string.Empty, vendorModuleName_);
            eTestResult retVal = run.Run();  // do it!

            return (int) retVal;
        }


        static internal bool DebugBuild
        {
            get { return debugBuild_; }
        }

        /// <summary>
        /// Entry for callers that pass a path and a module. It returns SystemError (50) on bad
        /// arguments, like Main.
        /// </summary>
        public static int PerformTest(string[] args)
        {
            isDebugBuild();
            if (!handleArgs(args))
                return (int)eTestResult.SystemError;   // not enough arguments :-(

            InstTest run = new InstTest(path_, vendorModuleName_);
            eTestResult retVal = run.Run();  // do it!

            return (int) retVal;
        }

        /// <summary>
        /// handle the command line arguments
        /// </summary>
        /// <param name="args">path vendormodule</param>
        /// <returns></returns>
        private static bool handleArgs(string[] args)
        {
            // Both the path and the module name must be present and non-empty. A third or later
            // element is ignored.
            if (2 > args.Length)
                return false;

            if (string.IsNullOrEmpty(args[0]) || string.IsNullOrEmpty(args[1]))
                return false;

            path_ = args[0];
            vendorModuleName_ = args[1];

            return true;
        }

        ///
        /// Is it a release or a debug build?
        internal static bool isDebugBuild()
        {
            // The attribute lookup runs once. Later calls return the cached flag.
            if (!evalBuildConf_)
            {
                // obviously it hasn't been yet evaluated, so lets do it! :-)
                // AssemblyConfigurationAttributes checks that: Release or Debug
                AssemblyConfigurationAttribute aca = (AssemblyConfigurationAttribute)System.Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(AssemblyConfigurationAttribute));
                // Only the exact configuration text "Debug" counts as a debug build. Any other
                // value means release.
                debugBuild_ = ("Debug" == aca.Configuration);
                evalBuildConf_ = true;
            }//if evalBuil..

            return debugBuild_;
        }

        /// <summary>
        /// Takes the vendor module name from the first command line argument.
        /// </summary>
        /// <returns></returns>
        private static bool handleCmdLine()
        {
            String[] cmds = System.Environment.GetCommandLineArgs();

            // GetCommandLineArgs puts the executable path at index 0, so a module name needs at
            // least two entries. Anything after the first argument is ignored.
            if (2 > cmds.Length)
            {
                printUsage();
                return false; // nothing we can do good
            }

            // The whole first argument is the module identifier, so a quoted string with spaces
            // stays one value.
            vendorModuleName_ = cmds[1];

            return true; // it should be the case
        }

        private static void printUsage()
        {
            String exeName = "InstTest.exe";    // default

            String[] cmds = System.Environment.GetCommandLineArgs();
            // Falls back to the default name when the runtime reports no arguments at all.
            if (0 != cmds.Length)
                exeName = Path.GetFileName(cmds[0]);

            Console.Write("\n" +
            "Installation Test for Calrito D-PDU API\n" +
            "----------------------------------------------------------------------\n" +
            exeName + ":         " + Assembly.GetExecutingAssembly().GetName().Version + "\n" +
            "Test application to verify the installation of a Calrito D-PDU API.\n" +
            "Provide the VendorModuleName of a MVCI protocol module reachable\n" +
            "through this D-PDU API.\n" +
            "Example: InstTest \"VendorName='Calrito AG' ModuleName='EDICblue' SerialNumber='052700288'\" \n" +
            "\n" +
            "Thank you for checking this installation!\n" +
            "(c) 2011, Calrito Automotive Electronics GmbH (www.calrito.example)\n");
            // Pauses five seconds so the help text stays readable if the console window closes on
            // exit.
            System.Threading.Thread.Sleep(5000);
        }
    }
}
