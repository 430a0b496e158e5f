/*
 * Runs one installation check. It loads and constructs the D-PDU API from a path, connects the
 * named module, and tries each OBD protocol in turn to see whether a vehicle answers. Failures
 * surface as InstTestException carrying an eInternalTestResult under Data["Result"], which Run
 * maps to the public eTestResult. progress_ records the last stage reached. shutdown runs both
 * before and after the test, so Run leaves the API destroyed.
 */
using Calrito.PDUAPI.Interface;
using CalveVan;
using System;
using System.Collections.Generic;
using System.IO;

namespace Calrito.PDUAPI.InstTest
{
    public sealed class InstTest
    {
        #region properties
        #region private
        private eTestProgress progress
        {
            get { return progress_; }
        }
        #endregion private
        #region internal
        /// <summary>
        /// Evaluated on first read and cached in two statics without a lock. ComLogicalLink reads
        /// it to choose between an infinite and a five-second wait.
        /// </summary>
        internal static bool IsDebugBuild
        {
            get
            {
                if (!evalBuildConf_)
                {
                    debugBuild_ = RunTimeTools.DebugModeOfCaller;
                    evalBuildConf_ = true;
                }
                return debugBuild_;
            }
        }
        #endregion internal
        #endregion properties
        #region construct / destruct
        /// <summary>
        /// A null or empty path makes CreateLibraryPath pick the library. The log records the
        /// argument as given, not the chosen path.
        /// </summary>
        public InstTest(string path, string VendorModuleName)
        {
            if (!string.IsNullOrEmpty(path))
                path_ = path;
            else
                path_ = CreateLibraryPath();
            vendorModuleName_ = VendorModuleName;
            log_ = new PDUAPI_LOG((PDUAPI_LOG.eLogLevel)0xFF);
            log_.Log("---------- Test Start ----------");
            log_.ParameterLog("Path", path);
            log_.ParameterLog("VendorModuleName", VendorModuleName);
        }
        #endregion construct / destruct
        #region methods
        #region public
        /// <summary>
        /// Any exception ends the run: an InstTestException supplies its own code, and other
        /// exceptions become SystemError. The finally shuts down before mapping and logging, so the
        /// result is returned after cleanup. An empty protocol list gives NoResponse without an
        /// exception.
        /// </summary>
        public eTestResult Run()
        {
            eTestResult result = eTestResult.Running;
            eInternalTestResult internalResult = eInternalTestResult.NoError;
            try
            {
                init();
                constructDPduApi();

                progress_ = eTestProgress.DPduApiConstructed;

                module_ = new Module(pdu_, vendorModuleName_);
                module_.connect();

                progress_ = eTestProgress.MvciModuleConnected;

                List<String> obd_prots = determineObdProtocol();
                if (0 < obd_prots.Count)
                {
                    log_.Log("The connected vehicle supports the following OBD protocols:");
                    foreach (String prot in obd_prots)
                    {
                        log_.Log("  * " + prot);
                    }
                    progress_ = eTestProgress.SuccessfullCommunication;
                }
                else
                {
                    internalResult = eInternalTestResult.NoResponse;
                }
            }
            catch (InstTestException ex)
            {
                internalResult = (eInternalTestResult)ex.Data["Result"];
                log_.Log("Test failed with error '" + internalResult.ToString() + "' (" + ex.Message + ")");
            }
            catch (Exception ex)
            {
                internalResult = eInternalTestResult.SystemError;
                log_.ExceptionLog(ex);
            }
            finally
            {
                end();
                result = MapInternalResult(internalResult);
                log_.Log("-----------------------------------");
                log_.Log("Test Result   : " + result.ToString());
                log_.Log("Extra Info    : " + internalResult.ToString());
                log_.Log("Test progress : " + progress_.ToString());
                log_.Log("-----------------------------------");
            }
            return result;
        }
        #endregion public
        #region private
        private InstTest()
        {
        }

        /// <summary>
        /// determineObdProtocol tries the names in this order and returns the ones that answer.
        /// </summary>
        private List<String> buildProtocolList()
        {
            List<String> l = new List<string>();
            l.Add("ISO_OBD_on_K_Line");
            l.Add("ISO_OBD_on_ISO_15765_4");
            l.Add("ISO_OBD_on_ISO_15765_4_on_Pin_1_2");
            return l;
        }

        /// <summary>
        /// The two stages fail with different codes, FailedToLoadDPduApi for loading and
        /// FailedToConstructDPduApi for construction, so the result shows which step failed.
        /// </summary>
        private void constructDPduApi()
        {
            // Load D-PDU-API
            try
            {
                log_.Log("Load D-PDU API from path '" + path_ + "'.");
                pdu_ = PDUAPI_IF.CreateLoadedPDUAPI(path_, (PDUAPI_LOG.eLogLevel)0xFF);
            }
            catch (PDUAPIException ex)
            {
                throw new InstTestException(
                    "Failed to construct D-PDU API",
                    eInternalTestResult.FailedToLoadDPduApi,
                    ex);
            }

            // Construct D-PDU-API
            try
            {
                log_.Log("Construct D-PDU API on D-PDU API object '" + pdu_.ToString() + "'.");
                pdu_.Construct(null);
            }
            catch (PDUAPIException ex)
            {
                throw new InstTestException(
                    "Failed to construct D-PDU API",
                    eInternalTestResult.FailedToConstructDPduApi,
                    ex);
            }
        }

        /// <summary>
        /// Example: with a start directory ending in bin, the method first looks in the VECOM
        /// folder beside it and returns the first file matching PDUAPI_CalritoAG_* whose name ends
        /// in .dll (a case-sensitive check). Otherwise it returns PDUAPI.DLL from the DEBUG or
        /// RELEASE folder beside bin, chosen by the running configuration. If neither exists, the
        /// result is an empty string.
        /// </summary>
        private static string CreateLibraryPath()
        {
            string libPath = RunTimeTools.ApplicationStartDirectory;

            // prefer a vendor library in the VECOM folder beside the start directory
            if (Directory.Exists(Path.Combine(libPath, "..\\VECOM")))
            {
                string vecomDir = Path.Combine(Path.GetDirectoryName(libPath), "VECOM");
                foreach (string file in Directory.GetFiles(vecomDir, "PDUAPI_CalritoAG_*"))
                {
                    if (file.EndsWith(".dll"))
                        return Path.GetFullPath(file);
                }
            }

            // otherwise use the library of the matching build configuration
            string configDir = RunTimeTools.DebugMode ? "DEBUG" : "RELEASE";
            if (!File.Exists(Path.Combine(libPath, "..\\" + configDir + "\\PDUAPI.DLL")))
                return string.Empty;

            libPath = Path.Combine(Path.GetDirectoryName(libPath), configDir + "\\PDUAPI.DLL");
            if (!File.Exists(libPath))
                libPath = string.Empty;
            return libPath;
        }

        /// <summary>
        /// Errors below NoLicenceAvailable only skip that protocol, keeping the lowest code seen
        /// and its exception; NoLicenceAvailable and higher codes are rethrown at once. A success
        /// resets the stored code to NoError, so after that the stored exception is replaced only
        /// by a code below NoError. If no protocol answered, the stored exception is thrown; if
        /// none was stored, an empty list is returned.
        /// </summary>
        private List<string> determineObdProtocol()
        {
            InstTestException lastError = null;
            List<string> result = new List<String>();
            List<string> prots = buildProtocolList();
            // set highest error and assume module problems
            eInternalTestResult internalResult = eInternalTestResult.NoLicenceAvailable;
            // exception with highest level error for module steup case
            InstTestException resultException = null;
            foreach (string prot in prots)
            {
                try
                {
                    lastError = null;
                    log_.Log("*******************************************************");
                    log_.Log("Check connection on Protocol '" + prot + "' on MVCI module '" + module_.Name + ":" + module_.SerialNumber + "'");

                    // using disposes the protocol and its link before the next name is tried.
                    using (Protocol p = Protocol.Create(module_, prot))
                    {
                        if (p.CheckConnection())
                        {
                            internalResult = eInternalTestResult.NoError;
                            resultException = null;
                            result.Add(prot);
                        }
                    }
                }
                catch (InstTestException ex)
                {
                    lastError = ex;
                    eInternalTestResult errorCode = (eInternalTestResult)lastError.Data["Result"];
                    if (errorCode < internalResult)
                    {
                        // store new highest error and exception
                        internalResult = errorCode;
                        resultException = lastError;
                    }

                    if (eInternalTestResult.NoLicenceAvailable <= errorCode) // module, level errors
                        throw;
                    log_.Log(string.Format("Aborted handling for one protocol: Info := '{0}'", ex.Message));
                }
            }
            if ((0 == result.Count) && (null != resultException))
                throw resultException;
            return result;
        }

        private void end()
        {
            shutdown();
        }

        /// <summary>
        /// Shutting down first lets Run be called again on the same object.
        /// </summary>
        private void init()
        {
            shutdown();   // prepare reconstruction
            progress_ = eTestProgress.TestRunNotStarted;
        }

        /// <summary>
        /// The thresholds are checked from the top down, and the first one the value reaches
        /// decides the result; this relies on the enum's numeric order. Anything below NoResponse
        /// maps to NoError.
        /// </summary>
        internal static eTestResult MapInternalResult(eInternalTestResult internalResult)
        {
            if (eInternalTestResult.FailedToCreateLogicalLink <= internalResult) // system/unknown/unexpected error
                return eTestResult.SystemError;
            else if (eInternalTestResult.FailedToConstructDPduApi <= internalResult) // API, module error/not available) 
                return eTestResult.FailedToLoadInterface;
            else if (eInternalTestResult.ProtocolModuleNotAvailable <= internalResult) // module error/not available
                return eTestResult.ModuleNotAvailable;
            else if (eInternalTestResult.ProtocolModuleInUseAlready <= internalResult) // module error/not available
                return eTestResult.ModuleInUseAlready;
            else if (eInternalTestResult.NoLicenceAvailable <= internalResult)
                return eTestResult.NoLicenceAvailable;
            else if (eInternalTestResult.BusError <= internalResult)
                return eTestResult.BusError;
            else if (eInternalTestResult.NoResponse <= internalResult)
                return eTestResult.NoResponse;
            else
                return eTestResult.NoError;
        }

        /// <summary>
        /// The module is disposed before the API is destructed. Errors are logged, not rethrown, so
        /// Run's finally still maps and logs the result.
        /// </summary>
        private void shutdown()
        {
            try
            {
                if (null != pdu_)
                {
                    if (null != module_)
                        module_.Dispose();

                    pdu_.Destruct();
                    pdu_.Dispose();
                }
                pdu_ = null;
            }
            catch (Exception lexc)
            {
                log_.Log("Caugth exeception during test shutdown!");
                log_.ExceptionLog(lexc);
            }
        }
        #endregion private
        #endregion methods
        #region members
        #region private
        eTestProgress progress_;
        PDUAPI_IF pdu_;
        Module module_;
        PDUAPI_LOG log_ = null;
        string path_ = "";
        string vendorModuleName_ = "";
        #endregion private
        #region internal
        static private bool evalBuildConf_ = false;
        static private bool debugBuild_ = false;
        #endregion internal
        #endregion members
    }
}
