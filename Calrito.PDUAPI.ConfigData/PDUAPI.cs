using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;

using Calrito.PDUAPI.Interface;
using CalveVan;

namespace Calrito.PDUAPI.ConfigData
{
    /// <summary>
    /// Wraps one PDUAPI_IF instance. Init creates it and the log mode handler, LoadModules fills
    /// Modules, and Deinit or Dispose releases it. The Monitor* members read through
    /// logModeHandler_, so Init or LoadTraceMode must have run first.
    /// </summary>
    public class PDUAPI : IDisposable
    {
        /// <summary>name of the ini file to be used.</summary>
        public const string IniFileName = "d-pduapi.ini";

        #region attributes

        /// <summary>be able to react on multiple 'dispose'-calls</summary>
        protected bool disposed = false;

        /// <summary>The PDU API instance combining variables and functions.</summary>
        protected PDUAPI_IF pduapi_ = null;
        /// <summary>Path the the ini file.
        /// Only set by IniDirectory where is has a default value.</summary>
        protected string iniPath_ = null;
        /// <summary>Path the the log folder.
        /// Only set by LogDirectory property where is has a default value.</summary>
        protected string logPath_ = null;

        /// <summary>Path to the :ATTR:``PduApiPath`` variable. 
        /// Determined by searching in :PY:func:``PDUAPI.CreateLibraryPath``</summary>
        protected string libraryPath_ = string.Empty;
        /// <summary>storage of the found modules</summary>
        protected List<Module> modules_ = new List<Module>();

        /// <summary>handler object to manage log modes. The INI file is hided in the LogModeHandler</summary>
        private LogMode logModeHandler_ = null;

        protected PDUAPI_IF PDUAPI_Object
        {
            get { return pduapi_; }
        }

        public List<Module> Modules
        {
            get { return modules_; }
        }

        public string PduApiPath
        {
            get { return pduapi_.DllPath; }
        }
        public string ID
        {
            get { return "PDUAPI - To Change"; }
        }
        public bool IsCalritoDPDUAPI
        {
            get { return true; }
        }
        public eLogMode CurrentLogMode
        {
            // This is the only getter that creates the handler on demand. Resolving IniDirectory
            // may search for the library and read its version on first use.
            get
            {
                if (logModeHandler_ == null)
                {
                    logModeHandler_ = new LogMode(IniDirectory);
                }
                return logModeHandler_.CurrentLogMode;
            }
        }

        public PDUAPI_IF InterfaceInstance
        {
            get { return pduapi_; }
        }

        /// <summary>
        /// Unlike CurrentLogMode, this getter and the Monitor* getters below do not create the
        /// handler.
        /// </summary>
        public bool MonitoringIsConfigured
        {
            get { return logModeHandler_.BusMonitor.Configured; }
        }

        public string MonitorFullTracePath
        {
            // Joins two ini values. For example, TraceFilePath "C:\trace" and Filename "bus.log"
            // give "C:\trace\bus.log".
            get { return Path.Combine(MonitorTraceFilePath, MonitorFileName); }
        }

        public string MonitorTraceFilePath
        {
            get { return logModeHandler_.BusMonitor.GetValue("TraceFilePath"); }
        }

        public string MonitorMaxTraceFileSize
        {
            get { return logModeHandler_.BusMonitor.GetValue("MaxTraceFileSize"); }
        }

        public string MonitorFileName
        {
            get { return logModeHandler_.BusMonitor.GetValue("Filename"); }
        }

        public string MonitorModule
        {
            get { return logModeHandler_.BusMonitor.GetValue("MonitorModule"); }
        }

        public string MonitorBus
        {
            get { return logModeHandler_.BusMonitor.GetValue("MonitorBus"); }
        }
        public string MonitorPin1
        {
            get { return logModeHandler_.BusMonitor.GetValue("MonitorPin1"); }
        }
        public string MonitorPin2
        {
            get { return logModeHandler_.BusMonitor.GetValue("MonitorPin2"); }
        }

        public bool MonitoringIsActivated
        {
            // Only the exact text "1" counts as activated. Values such as "true" or " 1" read as
            // not activated.
            get { return logModeHandler_.BusMonitor.GetValue("Activate").Equals("1"); }
        }
        
        public string LogDirectory
        {
            // Resolved once and cached in logPath_, so later calls never repeat the search.
            get
            {
                if (!string.IsNullOrEmpty(logPath_)) 
                { return logPath_; }

                // PduApiPath reads pduapi_.DllPath, so the first call needs a created interface
                // instance.
                string path = Path.GetDirectoryName(PduApiPath);
                // The path is lower-cased so the folder test ignores casing. GetDirectoryName
                // drops the trailing separator and the pattern ends with one, so
                // "C:\x\apimw\dlls\v1" matches but "C:\x\apimw\dlls" does not.
                string pathLower = path.ToLower();
                string inApimw = String.Concat(  Path.DirectorySeparatorChar
                                               , "apimw"
                                               , Path.DirectorySeparatorChar
                                               , "dlls"
                                               , Path.DirectorySeparatorChar );

                if (pathLower.Contains(inApimw))
                {
                    // Inside such an installation, logs go next to the library itself.
                    logPath_ = path;
                    return path;
                }

                try
                {
                    // GetVersion catches its own failures. An invalid version string, or a folder
                    // that can't be created, falls back to the temp directory.
                    string version = GetVersion();
                    path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    path = Path.Combine(path, "Calrito");
                    path = Path.Combine(path, "D-PDU API");
                    path = Path.Combine(path, version);
                    Directory.CreateDirectory(path);
                    logPath_ = path;
                }
                catch (Exception)
                {
                    // use temp directory instead
                    path = Path.GetTempPath();
                    logPath_ = path;
                }

                return path;
            }
        }

        public string LibraryPath
        {
            get
            {
                // A null or empty cache triggers a new search, which throws PDUAPIAccessException
                // when no library is found.
                if (string.IsNullOrEmpty(libraryPath_)) { libraryPath_ = CreateLibraryPath(); }
                return libraryPath_;
            }
            set
            {
                // Only an existing file with a ".dll" extension, in any casing, is accepted.
                // Anything else throws and keeps the previous value.
                if (File.Exists(value) && Path.GetExtension(value).ToLower().Equals(".dll"))
                {
                    libraryPath_ = value;
                } else
                {
                    throw new ArgumentException("File not available");
                }
            }
        }

        #endregion // attributes

        /// <summary>finds key folders and files of the D-PDU API following a specific constellation.
        /// The search is activities for the folders - and thus files - with the following priority according to the installation structure</summary>
        /// <remarks>
        /// In order to support the (compressed) packaging for developers, zipped packets or an xcopy-support the search is done in the following order
        /// <list type="number">
        ///     <item>Check if a Packet/(Sub)Project collection can be found. Search for "PDUAPI_CalritoAG_*"</item>
        ///     <item>Check if in Debug mode files are available in \DEBUG</item>
        ///     <item>Check if in Realease mode files are available in \RELEASE</item>
        ///     <item>Fallbock to AppStartDirectory</item>
        /// </list>
        /// 
        /// Additionally the availability of all used files are tested.
        /// </remarks>
        /// 
        /// <returns>
        ///     Path string to the pduapi.dll if found.
        /// </returns>
        /// 
        /// <exception cref="Calrito.PDUAPI.Interface.PDUAPIAccessException">
        /// Error description available at exception.
        /// </exception>        
        protected static string CreateLibraryPath()
        {
            // Each case below pairs an existence check on "..\X" with a path rebuilt via
            // GetDirectoryName, so both must name the same sibling folder of this one.
            string pathToDll = CalveVan.RunTimeTools.ApplicationStartDirectory;
            string fileNameFilter = "PDUAPI_CalritoAG_*" ;

            // Case 1 - check for Packet/(Sub)Project collections --------------
            if (Directory.Exists(Path.Combine(pathToDll, @"..\VECOM")))
            {
                // A sibling VECOM folder wins. Only that folder is searched, and finding no dll
                // there throws without trying DEBUG or RELEASE.
                pathToDll = Path.GetDirectoryName(pathToDll);
                pathToDll = Path.Combine(pathToDll, "VECOM");
                bool foundPduApiDll = false;
                // The filter also matches files with other extensions. The first returned name
                // ending in ".dll" is used, and GetFiles gives no ordering guarantee.
                foreach (String pathFile in Directory.GetFiles(pathToDll, fileNameFilter))
                {
                    // EndsWith is case-sensitive here, so a name ending in ".DLL" is skipped.
                    if (pathFile.EndsWith(".dll"))
                    {
                        foundPduApiDll = true;
                        pathToDll = Path.GetFullPath(pathFile);
                        break;
                    }
                }

                if (foundPduApiDll)
                { return pathToDll; }

                // if nothing was found before, raise error and return
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("PDUAPI.CreateLibraryPath: couldn't find D-PDU API dll:")
                    .AppendLine(String.Format("FileNameFilter: '{0}'", fileNameFilter))
                    .AppendLine("SearchPath    :")
                    .AppendLine(String.Format("'{0}'", pathToDll));
                throw (new PDUAPIAccessException(sb.ToString()));
            }

            // Case 2 - getting the files in DEBUG mode ------------------------
            if (RunTimeTools.DebugMode &&
                File.Exists((System.IO.Path.Combine(pathToDll, @"..\DEBUG\PDUAPI.DLL"))))
            {
                // The build mode picks the folder: debug builds use DEBUG\PDUAPI.DLL and release
                // builds use RELEASE\PDUAPI.DLL.
                pathToDll = Path.GetDirectoryName(pathToDll);
                pathToDll = Path.Combine(pathToDll, @"DEBUG\PDUAPI.DLL");

                // The rebuilt path is tested again and throws if it no longer names an existing
                // file.
                if (!File.Exists(pathToDll))
                {
                    throw (new PDUAPIAccessException(String.Format(
                         "PDUAPI.CreateLibraryPath: DebugMode, but no D-PDU API dll found in folder: '{0}'"
                        , pathToDll)));
                }
            }
            // Case 3 - getting the files in RELEASE mode ----------------------
            else if (!RunTimeTools.DebugMode &&
                File.Exists((Path.Combine(pathToDll, @"..\RELEASE\PDUAPI.DLL"))))
            {
                pathToDll = Path.GetDirectoryName(pathToDll);
                pathToDll = Path.Combine(pathToDll, @"RELEASE\PDUAPI.DLL");


                if (!File.Exists(pathToDll))
                {
                    throw (new PDUAPIAccessException(String.Format(
                         "PDUAPI.CreateLibraryPath: ReleaseMode, but no D-PDU API dll found in folder: '{0}'"
                        , pathToDll)));
                }
            }
            // Case 4 - fallback as in original CreateLibraryPath ---------------
            else
            {
                // No known layout matched, so this branch always throws. It reports the sibling
                // VECOM folder as the search path.
                pathToDll = CalveVan.RunTimeTools.ApplicationStartDirectory;
                pathToDll = Path.GetDirectoryName(pathToDll);
                pathToDll = Path.Combine(pathToDll, @"VECOM");

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("PDUAPI.CreateLibraryPath: couldn't find D-PDU API dll:")
                    .AppendLine(String.Format("FileNameFilter: '{0}'", fileNameFilter))
                    .AppendLine("SearchPath    :")
                    .AppendLine(String.Format("'{0}'", pathToDll));
                throw (new PDUAPIAccessException(sb.ToString()));
            }


            // Reached only from the DEBUG or RELEASE case.
            return pathToDll;
        }

        /// <summary>
        /// Constructor which creates the PDU API instance based on the given dll path.
        /// Also the :PY:class:``LogMode`` object is created as base for log mode handling.
        /// </summary>
        /// <param name="DllPath">Absolute path to the Calrito D-PDU API dll. </param>
        /// <returns>- <c>true</c> an object of the d-pduapi.dll was created.</returns>
        public bool Init(string DllPath)
        {
            bool success = true;

            // Only PDUAPIAccessException is turned into a message box and a false result. Other
            // exceptions propagate to the caller.
            try
            {
                pduapi_ = PDUAPI_IF.CreatePDUAPI(DllPath);
            }
            catch (PDUAPIAccessException exc)
            {
                MessageBox.Show(exc.Message, Application.ProductName,
                                         MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                success = false;
            }

            if (success)
            {
                // Created only after success, because IniDirectory may read pduapi_.DllPath, which
                // needs pduapi_ set.
                logModeHandler_ = new LogMode(IniDirectory);
            }

            return success;
        }

        /// <summary>
        /// Combination of :PY:meth:``LoadTraceMode`` and :PY:meth:``LoadModules``. 
        /// </summary>
        /// 
        /// <returns>- <c>true</c> all methods were finished without errors.</returns>
        public bool ReloadData()
        {
            // The non-short-circuit & makes LoadModules run even when LoadTraceMode returns false.
            return (this.LoadTraceMode() & this.LoadModules());
        }

        /// <summary>
        /// Loads or creates the log mode handler object. Contains mainly the 
        /// log file details.
        /// </summary>
        /// 
        /// <returns>- <c>true</c> mode could be loaded</returns>
        public bool LoadTraceMode()
        {
            // Replaces the handler, so the ini file is read again and earlier handler state is
            // dropped.
            logModeHandler_ = new LogMode(IniDirectory);
            return true;
        }


        /// <summary>
        /// loads all physical modules from the D-PDU API folder.
        /// </summary>
        /// 
        /// <returns>- <c>true</c> since no errors can occur. more a kind of remark of last execution</returns>
        public bool LoadModules()
        {
            // Clearing first keeps repeated calls from duplicating modules.
            if (0 < modules_.Count)
            { modules_.Clear(); }
            

            /* Start */
            pduapi_.DLLLoadInterface();

            // The library is loaded and constructed only for the duration of this scan, then
            // destructed and unloaded in reverse order. An exception in the loop skips both of
            // those steps.
            pduapi_.Construct(null); 
            // Retrieve the list of module IDs eg. from PDUGetModuleIds
            foreach (ModuleData modId in pduapi_.GetModuleIds())
            {
                // Modules are queried while the library is constructed. A module that reports no
                // bus is dropped.
                Module actModule = new Module(pduapi_, modId);

                // on of the above access failed, most times due physical component is not available
                //  => throw away the module
                if (0 < actModule.AvailableBusses.Count)
                { modules_.Add(actModule); }
            }

            pduapi_.Destruct();
            pduapi_.DLLUnloadInterface();

            return true;
        }

        /// returns the path to the ini file, which is the log folder.
        /// property having only a getter.
        public string IniDirectory
        {
            get
            {
                // Cached separately from logPath_, but both end up holding the same folder.
                if (string.IsNullOrEmpty(iniPath_)) { iniPath_ = LogDirectory; }
                return iniPath_; 
            }
        }

        /// <summary>
        /// Never throws. Any failure keeps the value set so far, which starts as "1.0.0". The
        /// library's ProductVersion is preferred, and the entry assembly's folder layout is the
        /// fallback.
        /// </summary>
        public static string GetVersion()
        {
            string version = "1.0.0";
            try
            {
                // GetEntryAssembly returns null under an unmanaged host. The resulting exception
                // is caught, leaving the default.
                string aPath = Assembly.GetEntryAssembly().Location;
                string libraryPath = CreateLibraryPath();
                if (File.Exists(libraryPath))
                {
                    // A library without a version resource keeps the default.
                    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(libraryPath);
                    if (!string.IsNullOrEmpty(versionInfo.ProductVersion))
                    {
                        version = versionInfo.ProductVersion;
                    }
                    return version;
                }

                string[] folders = Path.GetDirectoryName(aPath).Split(Path.DirectorySeparatorChar);

                // This takes the parent folder of the entry assembly's folder. For
                // "C:\a\VECOM\bin" it yields "VECOM", which becomes the version string unless it
                // is "dlls". A root folder gives too few parts, and the resulting exception is
                // caught.
                string vecomPath = folders[folders.Length - 2];
                if (vecomPath.Equals("dlls"))
                {
                    //  debug tag
                    if (File.Exists(Path.Combine(Path.GetDirectoryName(aPath), @"..\debug\PDUAPI.dll")))
                    {
                        version = FileVersionInfo.GetVersionInfo(Path.Combine(Path.GetDirectoryName(aPath), @"..\debug\pduapi.dll")).ProductVersion + " - debug";
                    }
                    //  release tag
                    else if (File.Exists(Path.Combine(Path.GetDirectoryName(aPath), @"..\release\PDUAPI.dll")) && File.Exists(Path.Combine(Path.GetDirectoryName(aPath), @"..\release\PDUAPI.dll")))
                    {
                        version = FileVersionInfo.GetVersionInfo(Path.Combine(Path.GetDirectoryName(aPath), @"..\release\pduapi.dll")).ProductVersion + " - release";
                    }
                }
                else
                {
                    version = vecomPath;
                }
            }
#pragma warning disable 168
            catch (Exception exp)
#pragma warning restore 168
            {
            }
            return version;
        }
        
        public void Deinit()
        {
            // The null check makes repeated calls, and calls after a failed Init, do nothing.
            if (pduapi_ == null) return;
            pduapi_.Dispose();
            pduapi_ = null;
        }

        /// <summary>
        /// Fills the table at uridTable in place with one entry that holds one UNUM32 parameter for
        /// pShortName. uridTable must already point to a block at least as large as
        /// PDU_UNIQUE_RESP_ID_TABLE_ITEM. Every block allocated here belongs to the caller and must
        /// be freed with FreeHGlobal, innermost first.
        /// </summary>
        public void allocUniqueRespIdTable(
              ref System.IntPtr uridTable
            , Calrito.PDUAPI.Interface.T_PDU_PC paramClass
            , string pShortName)
        {
            // Reading the block first keeps any field not assigned below at the value the block
            // already held.
            Calrito.PDUAPI.Interface.PDU_UNIQUE_RESP_ID_TABLE_ITEM tableItem = (Calrito.PDUAPI.Interface.PDU_UNIQUE_RESP_ID_TABLE_ITEM)Marshal.PtrToStructure(uridTable, typeof(Calrito.PDUAPI.Interface.PDU_UNIQUE_RESP_ID_TABLE_ITEM));
            tableItem.ItemType = Calrito.PDUAPI.Interface.T_PDU_IT.PDU_IT_UNIQUE_RESP_ID_TABLE;
            tableItem.NumEntries = 1;
            tableItem.pUniqueData = IntPtr.Zero;
            // AllocHGlobal does not zero memory, so fields read back from this block and not
            // assigned below hold arbitrary values.
            tableItem.pUniqueData = Marshal.AllocHGlobal((int)tableItem.NumEntries * Marshal.SizeOf(typeof(Calrito.PDUAPI.Interface.PDU_ECU_UNIQUE_RESP_DATA)));

            Calrito.PDUAPI.Interface.PDU_ECU_UNIQUE_RESP_DATA[] array = new Calrito.PDUAPI.Interface.PDU_ECU_UNIQUE_RESP_DATA[tableItem.NumEntries];
            Calrito.PDUAPI.Interface.PDU_PARAM_ITEM[] param = null;
            
            for (int index = 0; index < (uint)tableItem.NumEntries; ++index)
            {
                // Entry addresses are base plus index times the struct size. With a size of 12,
                // entry 1 starts 12 bytes after base.
                array[index] = (Calrito.PDUAPI.Interface.PDU_ECU_UNIQUE_RESP_DATA)Marshal.PtrToStructure(
                      new IntPtr((tableItem.pUniqueData.ToInt64() + index * Marshal.SizeOf(typeof(Calrito.PDUAPI.Interface.PDU_ECU_UNIQUE_RESP_DATA))))
                    , typeof(Calrito.PDUAPI.Interface.PDU_ECU_UNIQUE_RESP_DATA));
                
                array[index].NumParamItems = 1;
                array[index].UniqueRespIdentifier = 1;
                array[index].pParams = IntPtr.Zero;
                array[index].pParams = Marshal.AllocHGlobal((int)array[index].NumParamItems * Marshal.SizeOf(typeof(Calrito.PDUAPI.Interface.PDU_PARAM_ITEM)));

                param = new Calrito.PDUAPI.Interface.PDU_PARAM_ITEM[array[index].NumParamItems];
                for (int j = 0; j < (uint)array[index].NumParamItems; ++j)
                {
                    param[j] = (Calrito.PDUAPI.Interface.PDU_PARAM_ITEM)Marshal.PtrToStructure(
                          new IntPtr((array[index].pParams.ToInt64() + j * Marshal.SizeOf(typeof(Calrito.PDUAPI.Interface.PDU_PARAM_ITEM))))
                        , typeof(Calrito.PDUAPI.Interface.PDU_PARAM_ITEM));

                    uint reqId = pduapi_.GetObjectId(Calrito.PDUAPI.Interface.T_PDU_OBJT.PDU_OBJT_COMPARAM, pShortName);
                    param[j].ComParamId = reqId;
                    param[j].ComParamClass = paramClass;
                    param[j].ItemType = Calrito.PDUAPI.Interface.T_PDU_IT.PDU_IT_PARAM;
                    param[j].ComParamDataType = Calrito.PDUAPI.Interface.T_PDU_PT.PDU_PT_UNUM32;
                    param[j].pComParamData = IntPtr.Zero;
                    // Four bytes, matching the PDU_PT_UNUM32 type set above. The same fixed value
                    // is written on every call.
                    param[j].pComParamData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)));
                    Marshal.WriteInt32(param[j].pComParamData, 0x32);

                    // fDeleteOld is false because the target block is freshly allocated. Passing
                    // true would try to free pointers read from uninitialized memory.
                    Marshal.StructureToPtr(param[j], new IntPtr((array[index].pParams.ToInt64() + j * Marshal.SizeOf(typeof(Calrito.PDUAPI.Interface.PDU_PARAM_ITEM)))), false);
                }
                // Written after the inner loop so that the stored copy already carries pParams.
                Marshal.StructureToPtr(array[index], new IntPtr((tableItem.pUniqueData.ToInt64() + index * Marshal.SizeOf(typeof(Calrito.PDUAPI.Interface.PDU_ECU_UNIQUE_RESP_DATA)))), false);
            }
            // The managed structs are copies, so nothing reaches the caller's block until this
            // final write.
            Marshal.StructureToPtr(tableItem, uridTable, false);
        }



        /// <summary>
        /// Allocates two blocks, the 4-byte payload and the PDU_DATA_ITEM. Any previous value of
        /// inputData is overwritten without being freed. The caller frees pData first, then
        /// inputData.
        /// </summary>
        public void allocDataItem(ref System.IntPtr inputData, Calrito.PDUAPI.Interface.T_PDU_IT itemType, int data)
        {
            Calrito.PDUAPI.Interface.PDU_DATA_ITEM di;
            // The struct is assigned field by field without new, so the compiler requires every
            // field to be set before StructureToPtr.
            di.ItemType = itemType;
            di.pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(UInt32)));
            Marshal.WriteInt32(di.pData, data);
            inputData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Calrito.PDUAPI.Interface.PDU_DATA_ITEM)));
            Marshal.StructureToPtr(di, inputData, false);
        }

        public void allocParam(ref System.IntPtr param,
                                      Calrito.PDUAPI.Interface.T_PDU_IT itemType, 
                                      Calrito.PDUAPI.Interface.T_PDU_PC comParamClass, 
                                      Calrito.PDUAPI.Interface.T_PDU_PT comParamDataType, 
                                      UInt32 comParamId,
                                      int comParamData)
        {
            Calrito.PDUAPI.Interface.PDU_PARAM_ITEM pi;
            pi.ItemType = itemType;
            pi.ComParamClass = comParamClass;
            pi.ComParamDataType = comParamDataType;
            pi.ComParamId = comParamId;
            int nrBytes = 0;
            // The buffer is always 4 bytes whatever comParamDataType says. Marshal.SizeOf on the
            // boxed int gives 4, and WriteInt32 fills all of it.
            getNrBytes_PDU_PT(Calrito.PDUAPI.Interface.T_PDU_PT.PDU_PT_UNUM32, ref nrBytes);
            pi.pComParamData = Marshal.AllocHGlobal(Marshal.SizeOf(nrBytes));
            Marshal.WriteInt32(pi.pComParamData, comParamData);
            param = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Calrito.PDUAPI.Interface.PDU_PARAM_ITEM)));
            Marshal.StructureToPtr(pi, param, false);
        }

        /// <summary>
        /// Frees a single block. Nested blocks must be freed before the block that points to them.
        /// </summary>
        public void deAllocMemory(System.IntPtr memory)
        {
            Marshal.FreeHGlobal(memory);
        }

        /// <summary>
        /// Any type not listed leaves nrBytes unchanged, so callers preset it, for example to 0.
        /// </summary>
        public static void getNrBytes_PDU_PT(Calrito.PDUAPI.Interface.T_PDU_PT t_PDU_PT, ref int nrBytes)
        {
            switch (t_PDU_PT)
            {
                case Calrito.PDUAPI.Interface.T_PDU_PT.PDU_PT_UNUM8: nrBytes = 1; break;
                case Calrito.PDUAPI.Interface.T_PDU_PT.PDU_PT_SNUM8: nrBytes = 1; break;
                case Calrito.PDUAPI.Interface.T_PDU_PT.PDU_PT_UNUM16: nrBytes = 2; break;
                case Calrito.PDUAPI.Interface.T_PDU_PT.PDU_PT_SNUM16: nrBytes = 2; break;
                case Calrito.PDUAPI.Interface.T_PDU_PT.PDU_PT_UNUM32: nrBytes = 4; break;
                case Calrito.PDUAPI.Interface.T_PDU_PT.PDU_PT_SNUM32: nrBytes = 4; break;
                default: break;
            }
        }

        public bool HasFirmwareLogEnabled(eLogMode LogModeParam)
        {
            return LogMode.HasFirmwareLogEnabled(LogModeParam);
        }

        public eLogMode LogModeWithoutFirmware(eLogMode logMode)
        {
            return LogMode.ModeWithoutFirmware(logMode);
        }


        /// <summary>
        /// Set a logging mode to the framework ini file.
        /// </summary>
        /// 
        /// <param name="mode">The logging mode that should be set in ini file.</param>
        /// <returns>True if INI file was updated successfully. False otherwise.</returns>
        /// 
        public bool SaveLogMode(eLogMode mode)
        {
            // Writes through the handler created by Init or LoadTraceMode.
            return logModeHandler_.PrepareLogMode(mode);
        }

        /// <summary>
        /// Writes in three steps. &amp;= lets every step run even after a failure, and the result
        /// is false if any step failed.
        /// </summary>
        public bool SetBusMonitoring(string TraceFilePath,
                                            uint MaxTraceFileSize,
                                            string TraceFileName,
                                            Module MonitorModule,
                                            BusInfo MonitorBus,
                                             bool Activate)
        {
            UInt32 Numerator = 1;
            bool fRet = true;

            // A separate BusMonitor on the same ini file as the handler.
            BusMonitor mon = new BusMonitor(logModeHandler_.IniFile);
            fRet &= mon.SetMonitoring(TraceFilePath, MaxTraceFileSize);

            string monMood = "";
            // A null module or bus is stored as empty strings.
            if (MonitorModule != null)
            {
                monMood = MonitorModule.VendorModuleName;
            }

            string monBus = "";
            string monPin1 = "";
            string monPin2 = "";

            if (MonitorBus != null)
            {
                monBus = MonitorBus.BusType;
                monPin1 = MonitorBus.Pin1;
                monPin2 = MonitorBus.Pin2;
            }
            fRet &= mon.SetMonitorParamters(Numerator, TraceFileName, monMood, monBus, monPin1, monPin2, Activate);

            fRet &= mon.SetParameter();
            return fRet;
        }
        /// <summary>Dispose this libraries resources.</summary>
        ///
        /// <remarks>
        /// This method is used to implement the :PY:class:``IDisposable`` interface and to allow the 
        /// behavior specified using the keyword 'using'.
        /// </remarks>
        ///
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ///<summary>Dispose this libraries resources.</summary>
        private void Dispose(bool disposing)
        {
            // Deinit runs at most once per object. The disposing flag does not change what is
            // released.
            if (this.disposed == false)
            {
                this.Deinit();
            }
            this.disposed = true;
        }
    }
}
