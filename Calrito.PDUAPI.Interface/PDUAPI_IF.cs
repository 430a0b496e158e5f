/* -*- tab-width: 4; Mode: C++; indent-tabs-mode: nil -*- */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Wraps a native diagnostic protocol library that is loaded at run time. LoadInterface maps
    /// the library with LoadLibraryEx and binds each export to one of the protected delegate fields
    /// below. Each public wrapper logs its call, marshals managed arguments into unmanaged memory,
    /// invokes the delegate and turns a non-success T_PDU_ERROR into an exception. Every wrapper
    /// depends on LoadInterface having succeeded, because the delegate fields stay null until then.
    /// </summary>
    public class PDUAPI_IF : IDisposable
    {
        // flag: Has Dispose already been called?
        protected bool disposed = false;

        // initialize log with default loglevel:  No logging
        protected PDUAPI_LOG log_;

        // store the path to be used to load the dll later
        protected IntPtr pDll_ = IntPtr.Zero;
        /// <summary>
        /// Set only by StorePath, and only after the file was found on disk; LoadInterface reads it
        /// as the path to load. It is empty until StorePath runs.
        /// </summary>
        protected string dllPath_ = String.Empty;

        public string isCorrectIniData = "correct";

        // Is the library loaded?
        protected bool interfaceIsLoaded_ = false;

        // argument types for the callback function
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void CallBackFunctionDelegate( T_PDU_EVT_DATA EventType,
                                            uint hMod,
                                            uint hCLL,
                                            IntPtr pCllTag,
                                            IntPtr pAPITag);
        //
        // the functions to be imported form the dll
        //
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUCancelComPrimitiveDelegate( uint hMod,
                                                           uint hCLL,
                                                           uint phCoP);
        /// <summary>
        /// Each delegate field has the same name as the export it is bound to. It stays null until
        /// LoadInterface binds it, and UnloadInterface sets it back to null. A wrapper called while
        /// the library is unloaded therefore fails on a null Invoke, which most wrappers catch and
        /// rethrow as PDUAPIException.
        /// </summary>
        protected PDUCancelComPrimitiveDelegate PDUCancelComPrimitive = null;

        /// <summary>
        /// Every native function returns T_PDU_ERROR and takes the module handle hMod and link
        /// handle hCLL as plain 32-bit values. The StdCall convention on each delegate must match
        /// how the library exports the function, or the stack is left unbalanced after every call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUConnectDelegate ( uint hMod,
                                                 uint hCLL);
        protected PDUConnectDelegate PDUConnect = null;

        /// <summary>
        /// OptionStr is marshalled as a null-terminated ANSI string, so a null managed string
        /// reaches native code as a null pointer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUConstructDelegate ([MarshalAs(UnmanagedType.LPStr)] string OptionStr,
                                                  IntPtr pAPITag);
        protected PDUConstructDelegate PDUConstruct = null;


        /// <summary>
        /// pRscData and CllCreateFlag are raw pointers to blocks that CreateComLogicalLink builds,
        /// and either may be IntPtr.Zero. The new link handle comes back through phCLL.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUCreateComLogicalLinkDelegate ( uint hMod,
                                                              IntPtr pRscData,
                                                              uint resourceId,
                                                              IntPtr pCllTag,
                                                              ref uint phCLL,
                                                              IntPtr CllCreateFlag);
        /// <summary>
        /// Bound to the export named PDUCreateComLogicalLink. CreateComLogicalLink is the only
        /// caller, and it frees every block it passes in right after this call returns.
        /// </summary>
        protected PDUCreateComLogicalLinkDelegate PDUCreateComLogicalLink = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUDestroyComLogicalLinkDelegate ( uint hMod,
                                                               uint hCLL);
        protected PDUDestroyComLogicalLinkDelegate PDUDestroyComLogicalLink = null;

        /// <summary>
        /// Releases items that the library handed out. GetModuleIds, GetResourceIds, GetComParam,
        /// GetEventItem and GetUniqueRespIdTable call it in their finally blocks after their
        /// managed results have been built from the item.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUDestroyItemDelegate (IntPtr pItem);
        protected PDUDestroyItemDelegate PDUDestroyItem = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUDestructDelegate ();
        /// <summary>
        /// Takes no arguments and is called by Destruct, which logs the result but never throws on
        /// it.
        /// </summary>
        protected PDUDestructDelegate PDUDestruct = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUDisconnectDelegate ( uint hMod,
                                                    uint hCLL);
        protected PDUDisconnectDelegate PDUDisconnect = null;

        /// <summary>
        /// The library writes the address of a parameter item it allocated into pParamItem. That
        /// item must be returned through PDUDestroyItem, not freed with FreeHGlobal.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUGetComParamDelegate ( uint hMod,
                                                     uint hCLL,
                                                     uint ParamId,
                                                     ref IntPtr pParamItem);
        protected PDUGetComParamDelegate PDUGetComParam = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUGetConflictingResourcesDelegate (uint resourceId,
                                                                IntPtr pInputModuleList,
                                                                ref IntPtr pOutputConflictList);
        protected PDUGetConflictingResourcesDelegate PDUGetConflictingResources = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUGetEventItemDelegate (uint hMod,
                                                     uint hCLL,
                                                     ref IntPtr pEventItem);
        /// <summary>
        /// pEventItem is in/out: GetEventItem passes in zero and receives the address of the
        /// library's event item, or keeps zero when the queue is empty.
        /// </summary>
        protected PDUGetEventItemDelegate PDUGetEventItem = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUGetLastErrorDelegate ( uint hMod,
                                                      uint hCLL,
                                                      ref T_PDU_ERR_EVT pErrorCode,
                                                      ref uint phCoP,
                                                      ref uint pTimeStamp,
                                                      ref uint pExtraErrorInfo);
        protected PDUGetLastErrorDelegate PDUGetLastError = null;

        /// <summary>
        /// The module list arrives through an out pointer to a library-allocated PDU_MODULE_ITEM.
        /// GetModuleIds reads it and then destroys it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUGetModuleIdsDelegate (out IntPtr pModuleIdList);
        protected PDUGetModuleIdsDelegate PDUGetModuleIds = null;

        /// <summary>
        /// The short name is sent as an ANSI string, and the numeric id comes back through
        /// pPduObjectId.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUGetObjectIdDelegate (T_PDU_OBJT pduObjectType,
                                                    [MarshalAs(UnmanagedType.LPStr)] string pShortName,
                                                    out uint pPduObjectId);
        protected PDUGetObjectIdDelegate PDUGetObjectId = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUGetResourceIdsDelegate (uint hMod,
                                                       IntPtr pResourceIdData,
                                                       ref IntPtr pResourceIdList);
        /// <summary>
        /// pResourceIdData points to a caller-built PDU_RSC_DATA block. The matching resource list
        /// is allocated by the library and returned through pResourceIdList.
        /// </summary>
        protected PDUGetResourceIdsDelegate PDUGetResourceIds = null;

        /// <summary>
        /// Takes a single pointer to a status item, and the library fills the status fields of the
        /// entries it points to. This is why GetResourceStatus reads its results back from the same
        /// buffer it wrote.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUGetResourceStatusDelegate (IntPtr rscStatus);
        protected PDUGetResourceStatusDelegate PDUGetResourceStatus = null;

        /// <summary>
        /// The status code, timestamp and extra info are plain out values, so no unmanaged item has
        /// to be released afterwards.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUGetStatusDelegate ( uint hMod,
                                                   uint hCLL,
                                                   uint hCoP,
                                                   out T_PDU_STATUS pStatusCode,
                                                   out uint pTimeStamp,
                                                   out uint pExtraInfo);
        protected PDUGetStatusDelegate PDUGetStatus = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUGetTimestampDelegate ( uint hMod,
                                                      ref uint pTimeStamp);
        protected PDUGetTimestampDelegate PDUGetTimestamp = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUGetUniqueRespIdTableDelegate ( uint hMod,
                                                              uint hCLL,
                                                              ref IntPtr pUniqueRespIdTable);
        /// <summary>
        /// The returned table is library-allocated, which is why GetUniqueRespIdTable passes it to
        /// PDUDestroyItem in its finally block.
        /// </summary>
        protected PDUGetUniqueRespIdTableDelegate PDUGetUniqueRespIdTable = null;

        /// <summary>
        /// pVersionData points to a PDU_VERSION_DATA block that the caller allocates and the
        /// library fills. GetVersion allocates that block and frees it again.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUGetVersionDelegate ( uint hMod,
                                                    IntPtr pVersionData);
        protected PDUGetVersionDelegate PDUGetVersion = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUIoCtlDelegate ( uint hMod,
                                               uint hCLL,
                                               uint IoCtlCommandId,
                                               IntPtr pInputData,
                                               ref IntPtr pOutputData);
        protected PDUIoCtlDelegate PDUIoCtl = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDULockResourceDelegate ( uint hMod,
                                                      uint hCLL,
                                                      uint lockMask);
        protected PDULockResourceDelegate PDULockResource = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUModuleConnectDelegate (uint hMod);
        protected PDUModuleConnectDelegate PDUModuleConnect = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUModuleDisconnectDelegate (uint hMod);
        protected PDUModuleDisconnectDelegate PDUModuleDisconnect = null;

        /// <summary>
        /// The callback travels as a raw function pointer. This signature does nothing to keep the
        /// managed delegate behind that pointer alive.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDURegisterEventCallbackDelegate ( uint hMod,
                                                               uint hCLL,
                                                               IntPtr EventCallbackFunction);
        protected PDURegisterEventCallbackDelegate PDURegisterEventCallback = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUSetComParamDelegate ( uint hMod,
                                                     uint hCLL,
                                                     IntPtr pParamItem);
        protected PDUSetComParamDelegate PDUSetComParam = null;

        /// <summary>
        /// Expects a header item that points to a contiguous array of entries, which is the layout
        /// SetUniqueRespIdTable builds in a single allocation.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUSetUniqueRespIdTableDelegate ( uint hMod,
                                                              uint hCLL,
                                                              IntPtr pUniqueRespIdTable);
        protected PDUSetUniqueRespIdTableDelegate PDUSetUniqueRespIdTable = null;

        /// <summary>
        /// CoPDataSize is the byte count of the buffer at pCoPData. The handle of the started
        /// primitive comes back through phCoP.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUStartComPrimitiveDelegate ( uint hMod,
                                                           uint hCLL,
                                                           T_PDU_COPT CoPType,
                                                           uint CoPDataSize,
                                                           IntPtr pCoPData,
                                                           IntPtr pCopCtrlData,
                                                           IntPtr pCoPTag,
                                                           ref uint phCoP);
        protected PDUStartComPrimitiveDelegate PDUStartComPrimitive = null;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate T_PDU_ERROR PDUUnlockResourceDelegate ( uint hMod,
                                                        uint hCLL,
                                                        uint lockMask);
        protected PDUUnlockResourceDelegate PDUUnlockResource = null;

        /*
         * constructor(s)
         */

        public PDUAPI_IF()
        {
            // create log object
            log_ = new PDUAPI_LOG();
        }

        /// <summary>
        /// Like the default constructor, but sets the log level. Neither constructor touches the
        /// library, so a new instance has no stored path and no bound delegates.
        /// </summary>
        public PDUAPI_IF(PDUAPI_LOG.eLogLevel LogLevel)
        {
            // create log object
            log_ = new PDUAPI_LOG(LogLevel);
        }

        /// <summary>
        /// Returns the log object that every wrapper writes through. It is created in the
        /// constructor and never replaced in this class.
        /// </summary>
        public PDUAPI_LOG Log
        {
            // allow to access the log from external
            get { return log_; }
        }


        public string DllPath
        {
            get { return dllPath_; }
        }

        /// <summary>
        /// True only between a LoadInterface that bound every export and the next UnloadInterface.
        /// </summary>
        public bool InterfaceIsLoaded
        {
            get { return interfaceIsLoaded_; }
        }

        /*
         * static functions
         */
        public static PDUAPI_IF CreatePDUAPI(String dllPath, PDUAPI_LOG.eLogLevel logLevel)
        {
            // create instance of PDUAPI object
            PDUAPI_IF pduAPI = new PDUAPI_IF(logLevel);
            // StorePath throws PDUAPIAccessException if the file is missing. Otherwise the
            // instance is returned unloaded, and DLLLoadInterface must run before any wrapper is
            // called.
            pduAPI.StorePath(dllPath);
            return pduAPI;
        }
        /// <summary>
        /// Same as the two-argument factory, with logging set to None.
        /// </summary>
        public static PDUAPI_IF CreatePDUAPI(String dllPath)
        {
            return PDUAPI_IF.CreatePDUAPI(dllPath, PDUAPI_LOG.eLogLevel.None);
        }

        /// <summary>
        /// Checks the path and binds every export in one step, so the returned instance is ready
        /// for Construct.
        /// </summary>
        public static PDUAPI_IF CreateLoadedPDUAPI(String dllPath, PDUAPI_LOG.eLogLevel logLevel)
        {
            // create instance of PDUAPI object
            PDUAPI_IF pduAPI = new PDUAPI_IF(logLevel);
            // load the interface via LoadLibrary() WinAPI
            pduAPI.StorePath(dllPath);
            // StorePath above runs outside the try because nothing is loaded yet when it fails. A
            // load failure here disposes the instance before rethrowing the original exception;
            // UnloadInterface checks the module handle, so unloading a second time after
            // LoadInterface's own cleanup does nothing.
            try
            {
                pduAPI.LoadInterface();
            }
            catch (Exception)
            {
                pduAPI.Dispose();
                throw;
            };
            return pduAPI;
        }
        /// <summary>
        /// Loaded variant with logging set to None.
        /// </summary>
        public static PDUAPI_IF CreateLoadedPDUAPI(String dllPath)
        {
            return PDUAPI_IF.CreateLoadedPDUAPI(dllPath, PDUAPI_LOG.eLogLevel.None);
        }

        /*
         * dispose
         */
        public void DLLLoadInterface()
        {
            // Loads the library for an instance created with CreatePDUAPI. On failure the instance
            // is disposed, which sets its disposed flag, and the exception from LoadInterface is
            // rethrown unchanged.
            try
            {
                LoadInterface();
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Unloading is the same as disposing: the delegates are cleared and the library is freed.
        /// A later DLLLoadInterface can bind it again because LoadInterface resets the disposed
        /// flag.
        /// </summary>
        public void DLLUnloadInterface()
        {
            Dispose();
        }

        /*
         * wrapper to interface functions (PDUAPI)
         */

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_Construct (IN char const* OptionStr, IN void *pAPITag)
        public void Construct( String OptionStr)
        {
            // Passes a zero API tag. The protected overload does the logging, the native call, the
            // result check and the sharing-violation special case.
            this.Construct( OptionStr, IntPtr.Zero);
        }

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_Connect ( IN uint32_t   hMod,
        //                                        IN uint32_t   hCLL)
        public void Connect(UInt32 hMod, UInt32 hCLL)
        {
            // Both handles are logged before the native call, so they appear in the log even when
            // the call throws.
            this.log_.FunctionCallLog("PDU_Connect");
            this.log_.ParameterLog("hMod", hMod.ToString());
            this.log_.ParameterLog("hCLL", hCLL.ToString());

            T_PDU_ERROR result;
            try
            {
                // A managed exception from the call, including a null delegate when the library is
                // not loaded, is logged and wrapped in PDUAPIException. A native error code is
                // instead logged and then reported as PDUAPIResultException.
                result = this.PDUConnect.Invoke(hMod, hCLL);
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDUConnect() failed with exception", e);
            }
            this.log_.FunctionResultLog("PDU_Connect", result);
            if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
            {
                throw new PDUAPIResultException("PDUConnect()", result);
            }
        }

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_ModuleConnect (IN uint32_t   hMod)
        public void ModuleConnect (UInt32   hMod)
        {
            // The initial success value only satisfies definite assignment. The catch always
            // throws, so the check below only ever sees a value returned by the library.
            T_PDU_ERROR result = T_PDU_ERROR.PDU_STATUS_NOERROR;

            try
            {
                this.log_.FunctionCallLog("PDU_ModuleConnect");
                this.log_.ParameterLog("hMod", hMod.ToString());
                // Logging happens inside the try here, so an exception raised by the log object is
                // wrapped in PDUAPIException as well.
                result = this.PDUModuleConnect.Invoke(hMod);
                this.log_.FunctionResultLog("PDU_ModuleConnect", result);
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDUAPI_IF.ModuleConnect( ) failed with exception.", e);
            }
            if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
            {
                throw new PDUAPIResultException("PDU_ModuleConnect", result);
            }
        }

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_ModuleDisconnect (IN uint32_t   hMod)
        public void ModuleDisconnect (UInt32 hMod)
        {
            T_PDU_ERROR result = T_PDU_ERROR.PDU_STATUS_NOERROR;

            try
            {
                this.log_.FunctionCallLog("PDU_ModuleDisconnect");
                this.log_.ParameterLog("hMod", hMod.ToString());
                // Same pattern as ModuleConnect: any exception from logging or from the call
                // becomes PDUAPIException, and a failure code becomes PDUAPIResultException.
                result = this.PDUModuleDisconnect.Invoke(hMod);
                this.log_.FunctionResultLog("PDU_ModuleDisconnect", result);
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDU_ModuleDisconnect( ) failed with exception.", e);
            }
            if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
            {
                throw new PDUAPIResultException("PDU_ModuleDisconnect", result);
            }
        }


        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_GetModuleIds ( OUT PDU_MODULE_ITEM*   pModuleIdList)
        public List<ModuleData> GetModuleIds()
        {
            // the return value
            List<ModuleData> pModuleIdList = new List<ModuleData>();

            // Success is a placeholder; every path that reads the result assigns it first.
            T_PDU_ERROR result = T_PDU_ERROR.PDU_STATUS_NOERROR;
            // Stays zero if the native call throws, which the finally block tests before
            // destroying anything.
            IntPtr pDummyModuleItem = IntPtr.Zero;
            // Get the PDU Module IDs
            this.log_.FunctionCallLog("PDUGetModuleIds");

            try
            {
                // Below statement gets all the Modules which are physically connected (via USB)
                // to the system irrespective of any module application running ( i.e online or offline)
                result = this.PDUGetModuleIds.Invoke(out pDummyModuleItem);
                this.log_.FunctionResultLog("GetModuleIds.PDUGetModuleIds", result);

                // This failure is caught below and wrapped in a new PDUAPIException, because its
                // runtime type is not exactly PDUAPIException.
                if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
                {
                    throw new PDUAPIResultException("PDUGetModuleIds", result);
                }
                // The header holds the entry count and a pointer to a packed array of
                // PDU_MODULE_DATA records. The header is copied first, then each record in turn.
                PDU_MODULE_ITEM moduleItem = (PDU_MODULE_ITEM)Marshal.PtrToStructure(pDummyModuleItem, typeof(PDU_MODULE_ITEM));
                // Entry nI starts at pModuleData plus nI times the marshalled record size. For
                // example, with a record size of 16, entry 2 is read 32 bytes into the array.
                // NumEntries 0 leaves the list empty.
                for (int nI = 0; nI < moduleItem.NumEntries; nI++)
                {
                    PDU_MODULE_DATA itemData = (PDU_MODULE_DATA)Marshal.PtrToStructure(
                            new IntPtr(((IntPtr)moduleItem.pModuleData).ToInt64() + nI * Marshal.SizeOf(typeof(PDU_MODULE_DATA))),
                            typeof(PDU_MODULE_DATA)
                            );
                    // log module data
                    this.log_.dataLog("ModuleItem.ModuleData", nI);
                    this.log_.memberLog("ModuleData", nI, "hMod", itemData.hMod.ToString());
                    this.log_.memberLog("ModuleData", nI, "ModuleTypeId", itemData.ModuleTypeId.ToString());
                    this.log_.memberLog("ModuleData", nI, "ModuleVendorName", itemData.pVendorModuleName);
                    this.log_.memberLog("ModuleData", nI, "VendorAdditionalInfo", itemData.pVendorAdditionalInfo);

                    //
                    // add module data element to output-array
                    //
                    ModuleData module = new ModuleData(itemData);
                    // Each ModuleData is built from the struct copied above, before the finally
                    // block destroys the native item.
                    pModuleIdList.Add(module);
                }
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                // Only an exception whose runtime type is exactly PDUAPIException is rethrown
                // unchanged. Every other type, including derived types, is wrapped.
                if (typeof(PDUAPIException) != e.GetType())
                {
                    throw new PDUAPIException("PDUAPI_IF.GetModuleIds( ) failed with exception.", e);
                }
                else
                {
                    throw e;
                }
            }
            finally
            {
                // Runs on both success and failure, and releases the item only if the library
                // actually returned one.
                if (IntPtr.Zero != pDummyModuleItem)
                {
                    this.PDUDestroyItem(pDummyModuleItem);
                }
            }

            // Log
            this.log_.Info(pModuleIdList.ToString());
            // Failures never get here, because every path through the catch throws. An empty list
            // therefore means the library reported zero modules.
            return pModuleIdList;
        }

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_DestroyItem ( IN PDU_ITEM*   pItem)
        // -> not supported: 
        // a) can't provide correctly marshalled (as PDU_ITEM has a generic header and
        // an item specific body) pointer.
        // b) can't destroy the item (invalid pointer)
        // c) we don't support generic items, but only marshalled ones

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_GetObjectId ( IN T_PDU_OBJT   pduObjectType,
        //                                             IN char const*   pShortName,
        //                                             OUT uint32_t*   pPduObjectId )
        public UInt32 GetObjectId(T_PDU_OBJT ObjectType, String Shortname)
        {
            // Starts as PDU_ID_UNDEF. On a failure code or an exception the method throws, so the
            // undefined id is never returned.
            UInt32 objectId = PDU_ID_UNDEF;

            this.log_.FunctionCallLog("PDUGetObjectId");
            this.log_.ParameterLog("ObjectType", ObjectType.ToString());
            this.log_.ParameterLog("ShortName", Shortname);

            T_PDU_ERROR result;
            try
            {
                // The short name is converted to ANSI by the marshaller, and a null string is
                // passed as a null pointer.
                result = this.PDUGetObjectId.Invoke(ObjectType, Shortname, out objectId);
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDUGetObjectId() failed with exception.", e);
            }

            this.log_.FunctionResultLog("ObjectId", result);
            if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
            {
                throw new PDUAPIResultException("PDUGetObjectId", result);
            }
            return objectId;
        }


        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_GetResourceIds ( IN uint32_t   hMod,
        //                                                IN PDU_RSC_DATA*   pResourceIdData,
        //                                                OUT PDU_RSC_ID_ITEM* *   pResourceIdList)
        public List<ResourceIdData> GetResourceIds(UInt32 hMod, ResourceData ResourceData)
        {
            // the return value
            List<ResourceIdData> pResourceList = new List<ResourceIdData>();

            T_PDU_ERROR result = T_PDU_ERROR.PDU_STATUS_NOERROR;

            // log
            this.log_.FunctionCallLog("PDUGetResourceIds");
            this.log_.ParameterLog("ResourceData", ResourceData.ToString());

            // The sizes come from the marshalled layouts, which is what the pointer arithmetic
            // below needs to match the native arrays.
            int pResourceIdDataSize = Marshal.SizeOf(typeof(PDU_RSC_DATA));
            int pPinDataSize = Marshal.SizeOf(typeof(PDU_PIN_DATA));
            int pResourceIdItemSize = Marshal.SizeOf(typeof(PDU_RSC_ID_ITEM_DATA));

            PDU_RSC_DATA pResourceIdData = new PDU_RSC_DATA();
            IntPtr pRD = IntPtr.Zero;
            IntPtr ptrResourceIdList = IntPtr.Zero;

            try
            {
                // Copies the managed description into the marshallable struct. NumPinData decides
                // how many pins are read from DLCPinData, so an array shorter than that count
                // throws IndexOutOfRangeException, which is logged and wrapped below.
                pResourceIdData.BusTypeId = (UInt32)ResourceData.BusTypeId;
                pResourceIdData.ProtocolId = (UInt32)ResourceData.ProtocolId;
                pResourceIdData.NumPinData = (UInt32)ResourceData.NumPinData;
                PDU_PIN_DATA[] pins = ResourceData.DLCPinData;
                    
                // allocate memory for the PinData array
                pResourceIdData.pDLCPinData = Marshal.AllocHGlobal((int)(pResourceIdData.NumPinData * pPinDataSize));
                // copy the array data into a continuous block in memory using pointer arithmetics
                Int64 pPinData = ((IntPtr)pResourceIdData.pDLCPinData).ToInt64();
                // Pins are written back to back. With a marshalled pin size of 8 and NumPinData 3,
                // the block is 24 bytes and the pins land at offsets 0, 8 and 16.
                for (long i = 0; i < pResourceIdData.NumPinData; i++)
                {
                    Marshal.StructureToPtr(pins[i], new IntPtr(pPinData + i * pPinDataSize), false);
                }
                // allocate memory for the PDU_RSC_DATA structure
                pRD = Marshal.AllocHGlobal(pResourceIdDataSize);
                // copy the data (including the field pResourceIdData.pDLCPinData -> pPinData) in there
                Marshal.StructureToPtr(pResourceIdData, pRD, false);

                // pRD holds a copy of the header whose pDLCPinData points at the pin block, so
                // both allocations must stay alive until the call returns. They are freed only in
                // finally.
                result = this.PDUGetResourceIds.Invoke(hMod, pRD, ref ptrResourceIdList);
                this.log_.FunctionResultLog("PDU GetResourceIds", result);

                if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
                {
                    throw new PDUAPIResultException("PDU_GetResourceIds", result);
                }

                // The returned item holds NumModules and a pointer to an array of
                // PDU_RSC_ID_ITEM_DATA records, which the loop walks with the marshalled record
                // size.
                PDU_RSC_ID_ITEM csdItem =
                    (PDU_RSC_ID_ITEM)Marshal.PtrToStructure(ptrResourceIdList, typeof(PDU_RSC_ID_ITEM));

                Int64 pResourceIdItemArray = ((IntPtr)csdItem.pResourceIdDataArray).ToInt64();

                for (int i = 0; i < csdItem.NumModules; i++)
                {
                    // Record i is read at the array base plus i times the record size. With a
                    // record size of 12, record 3 starts 36 bytes in.
                    PDU_RSC_ID_ITEM_DATA itemData = (PDU_RSC_ID_ITEM_DATA)Marshal.PtrToStructure(new IntPtr((long)(pResourceIdItemArray) + i * pResourceIdItemSize), typeof(PDU_RSC_ID_ITEM_DATA));
                    pResourceList.Add(new ResourceIdData(itemData));
                }
            }
            catch (PDUAPIResultException)
            {
                // Result failures pass through without being logged or wrapped. Every other
                // exception is logged and wrapped.
                throw;
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDUGetObjectId() failed with exception.", e);
            }
            finally
            {
                // Each block is checked against zero because an exception can occur before any
                // allocation was made. The managed struct still holds the pin block address after
                // StructureToPtr copied it.
                if (IntPtr.Zero != pResourceIdData.pDLCPinData)
                {
                    Marshal.FreeHGlobal(pResourceIdData.pDLCPinData);
                }
                if (IntPtr.Zero != pRD)
                {
                    Marshal.FreeHGlobal(pRD);
                }
                // free the PDU_ITEM
                if (IntPtr.Zero != ptrResourceIdList)
                {
                    // The native result list goes back to the library instead of being freed with
                    // FreeHGlobal, because the library allocated it.
                    this.PDUDestroyItem(ptrResourceIdList);
                }
            }
            return pResourceList;
        }


        /// <summary>
        /// The caller's list is both input and output. Each entry's ModuleHandle and ResourceId are
        /// sent to the library, and its Status is overwritten in place when the library reports a
        /// value that eResourceStatus defines.
        /// </summary>
        public void GetResourceStatus( ref List<ResourceStatus> ResourceStatusList)
        {
            this.log_.FunctionCallLog("PDUGetResourceStatus");
            this.log_.ParameterLog("ResourceStatusList", ResourceStatusList.ToString());

            T_PDU_ERROR result;
            PDU_RSC_STATUS_ITEM pRscStatusItem = new PDU_RSC_STATUS_ITEM();
            pRscStatusItem.ItemType = T_PDU_IT.PDU_IT_RSC_STATUS;
            // NumEntries equals the list count. The data array and the header live in two separate
            // unmanaged blocks.
            pRscStatusItem.NumEntries = (uint)ResourceStatusList.Count;
            int pRscStatusDataSize = Marshal.SizeOf(typeof(PDU_RSC_STATUS_DATA));
            int pRscStatusItemSize = Marshal.SizeOf(typeof(PDU_RSC_STATUS_ITEM));
            int pRscStatusDataElements = ResourceStatusList.Count;
            IntPtr ptrRscStatusItem = IntPtr.Zero;
            try
            {
                //allocate memory for the input ResourceStatusData array
                pRscStatusItem.pResourceStatusData = Marshal.AllocHGlobal(pRscStatusDataElements * pRscStatusDataSize);
                // copy the input data into the array
                long pRscStatusDataArray = ((IntPtr)pRscStatusItem.pResourceStatusData).ToInt64();
                // Entry i goes to the base plus i times the record size. For three entries with a
                // record size of 12, that means offsets 0, 12 and 24 in a 36-byte block.
                for (int i = 0; i < pRscStatusDataElements; i++)
                {
                    PDU_RSC_STATUS_DATA itemData = new PDU_RSC_STATUS_DATA();
                    itemData.IhMod = ResourceStatusList[i].ModuleHandle;
                    itemData.ResourceId = ResourceStatusList[i].ResourceId;
                    // Status is cleared to 0 before the call, so an entry the library leaves
                    // untouched reads back as 0. That value is copied out only if eResourceStatus
                    // defines it.
                    itemData.ResourceStatus = 0;

                    Marshal.StructureToPtr(itemData, new IntPtr(pRscStatusDataArray + i * pRscStatusDataSize),false);
                }
                
                //allocate memory for the PDU_RSC_STATUS_ITEM structure
                ptrRscStatusItem = Marshal.AllocHGlobal(pRscStatusItemSize);
                //copy the item into the structure
                Marshal.StructureToPtr(pRscStatusItem, ptrRscStatusItem, true);
                // The header points at the same array written above, so the library's status
                // values are read back from those same addresses after the call.
                result = this.PDUGetResourceStatus.Invoke(ptrRscStatusItem);
                this.log_.FunctionResultLog("PDUGetResourceStatus", result);
                // A failure code here becomes a plain Exception, which the catch below wraps in
                // another plain Exception rather than a PDUAPI exception type.
                if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
                {
                    throw new Exception("PDUGetResourceStatus");
                }
                //get the PDU_RSC_STATUS_ITEM pointer into pRscStatusItem structure
                pRscStatusItem = (PDU_RSC_STATUS_ITEM)Marshal.PtrToStructure(ptrRscStatusItem, typeof(PDU_RSC_STATUS_ITEM));
                //assign PDU_RSC_STATUS_DATA converted to ResourceStatusList
                for (int i = 0; i < pRscStatusDataElements; i++)
                {
                    PDU_RSC_STATUS_DATA itemData = (PDU_RSC_STATUS_DATA)Marshal.PtrToStructure(new IntPtr(pRscStatusDataArray + i * pRscStatusDataSize), typeof(PDU_RSC_STATUS_DATA));
                    // Values outside eResourceStatus are skipped, and that entry keeps its
                    // previous Status.
                    if (Enum.IsDefined(typeof(eResourceStatus), itemData.ResourceStatus))
                    {
                        ResourceStatusList[i].Status = (eResourceStatus)itemData.ResourceStatus;
                    }
                }
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new Exception("PDUAPI_IF.GetResourceStatus( ) failed with exception.", e);
            }
            finally
            {
                // Both blocks are freed in every case. FreeHGlobal does nothing for IntPtr.Zero,
                // so this also holds when an allocation never happened.
                Marshal.FreeHGlobal(pRscStatusItem.pResourceStatusData);
                Marshal.FreeHGlobal(ptrRscStatusItem);
            }

            //log the outcome Resource Status List
            this.log_.ParameterLog("ResourceStatusList", ResourceStatusList.ToString());
        }




        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_CreateComLogicalLink ( IN uint32_t   hMod,
        //                                                    IN PDU_RSC_DATA*   pRscData,
        //                                                    IN uint32_t   resourceId,
        //                                                    IN void*   pCllTag,
        //                                                    OUT uint32_t*   phCLL,
        //                                                    IN PDU_FLAG_DATA*   pCllCreateFlag)
        public UInt32 CreateComLogicalLink(
                UInt32 hMod,
                ResourceData pRscData,
                UInt32 resourceId,
                UInt32 pCllTag,
                Byte[] pCllCreateFlags)
        {
            // the return value
            UInt32 phCLL = PDU_HANDLE_UNDEF;

            T_PDU_ERROR result = T_PDU_ERROR.PDU_STATUS_NOERROR;

            // log
            this.log_.FunctionCallLog("PDUCreateComLogicalLink");
            // The resource can be chosen by a ResourceData description or by resourceId. The log
            // shows PDU_ID_UNDEF by name and a null description as NULL.
            String pRscData_str = pRscData != null ? pRscData.ToString() : "NULL";
            String pResourceId_str = PDU_ID_UNDEF != resourceId ? resourceId.ToString() : "PDU_ID_UNDEF";
            this.log_.ParameterLog("hMod", hMod.ToString());
            this.log_.ParameterLog("pRscData", pRscData_str);
            this.log_.ParameterLog("resourceId", pResourceId_str);
            this.log_.ParameterLog("cllTag", pCllTag.ToString());
            this.log_.ParameterLog("ucllCreateFlags", pCllCreateFlags != null ? pCllCreateFlags.ToString() : "NULL");

            // These locals keep their zero or default values when the matching argument is null.
            // That is what the native call receives, and what finally tests before freeing.
            PDU_RSC_DATA pResourceIdData = new PDU_RSC_DATA();
            IntPtr pRD = IntPtr.Zero;
            PDU_FLAG_DATA pCllCreateFlagsData = new PDU_FLAG_DATA();
            IntPtr pCF = IntPtr.Zero;

            // The resource description is marshalled the same way as in GetResourceIds: a packed
            // pin array plus a header copy that points to it.
            if ( pRscData != null)
            {

                int pResourceIdDataSize = Marshal.SizeOf(typeof(PDU_RSC_DATA));
                int pPinDataSize = Marshal.SizeOf(typeof(PDU_PIN_DATA));
                int pResourceIdItemSize = Marshal.SizeOf(typeof(PDU_RSC_ID_ITEM_DATA));

                pResourceIdData.BusTypeId = pRscData.BusTypeId;
                pResourceIdData.ProtocolId = pRscData.ProtocolId;
                pResourceIdData.NumPinData = pRscData.NumPinData;
                PDU_PIN_DATA[] pins = pRscData.DLCPinData;
                // allocate memory for the PinData array
                pResourceIdData.pDLCPinData = Marshal.AllocHGlobal((int)(pResourceIdData.NumPinData * pPinDataSize));
                // copy the array data into a continuous block in memory using pointer arithmetics
                Int64 pPinData = ((IntPtr)pResourceIdData.pDLCPinData).ToInt64();
                for (long i = 0; i < pResourceIdData.NumPinData; i++)
                {
                    Marshal.StructureToPtr(pins[i], new IntPtr(pPinData + i * pPinDataSize), false);
                }
                // allocate memory for the PDU_RSC_DATA structure
                pRD = Marshal.AllocHGlobal(pResourceIdDataSize);
                // copy the data (including the field pResourceIdData.pDLCPinData -> pPinData) in there
                Marshal.StructureToPtr(pResourceIdData, pRD, false);

                // When a description is given, the id is forced to PDU_ID_UNDEF, so the call
                // carries only the description whatever id the caller passed.
                resourceId = PDU_ID_UNDEF;
            }

            // Flags are sent as a PDU_FLAG_DATA header that holds the byte count and a pointer to
            // a copy of the bytes. For a 2-byte array, NumFlagBytes is 2 and 2 bytes are copied.
            if ( pCllCreateFlags != null)
            {
                int sizeOfByte = Marshal.SizeOf(typeof(byte));
                int sizeOfFlagData = Marshal.SizeOf(typeof(PDU_FLAG_DATA));
                pCllCreateFlagsData.NumFlagBytes = (UInt32)pCllCreateFlags.Length;
                pCllCreateFlagsData.pFlagData = Marshal.AllocHGlobal( pCllCreateFlags.Length * sizeOfByte);
                Marshal.Copy(pCllCreateFlags, 0, pCllCreateFlagsData.pFlagData, pCllCreateFlags.Length);
                pCF = Marshal.AllocHGlobal(sizeOfFlagData);
                Marshal.StructureToPtr(pCllCreateFlagsData, pCF, false);
            }

            try
            {
                // pCllTag is passed as a pointer-sized number, not as the address of anything.
                // phCLL starts as PDU_HANDLE_UNDEF and keeps that value unless the library writes
                // another.
                result = this.PDUCreateComLogicalLink.Invoke(hMod, pRD, resourceId, new IntPtr(pCllTag), ref phCLL, pCF);
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PPDUCreateComLogicalLink( ) failed with exception.", e);
            }
            finally
            {
                // All four blocks are freed as soon as the call returns or throws, before the
                // result is examined. Nothing in this method uses them afterwards.
                if (IntPtr.Zero != pResourceIdData.pDLCPinData)
                {
                    Marshal.FreeHGlobal(pResourceIdData.pDLCPinData);
                }
                if (IntPtr.Zero != pRD)
                {
                    Marshal.FreeHGlobal(pRD);
                }
                if (IntPtr.Zero != pCllCreateFlagsData.pFlagData)
                {
                    Marshal.FreeHGlobal(pCllCreateFlagsData.pFlagData);
                }
                if (IntPtr.Zero != pCF)
                {
                    Marshal.FreeHGlobal(pCF);
                }
            }

            // log
            this.log_.FunctionResultLog("PDUCreateComLogicalLink", result);

            if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
            {
                // On failure, the returned handle is checked as well as the code. Only this handle
                // value produces PDUAPINoLicenseException; every other failure produces
                // PDUAPIResultException.
                if (0x80000000 == phCLL)
                {
                    // no license for this hardware variant
                    throw new PDUAPINoLicenseException(hMod.ToString());
                }
                throw new PDUAPIResultException("PDUCreateComLogicalLink", result);
            }
            return phCLL;
        }

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_DestroyComLogicalLink ( IN uint32_t   hMod,
        //                                                      IN uint32_t   hCLL)
        public void DestroyComLogicalLink(UInt32 hMod, UInt32 hCLL)
        {
            this.log_.FunctionCallLog("PDU_DestroyComLogicalLink");
            this.log_.ParameterLog("hMod", hMod.ToString());
            this.log_.ParameterLog("hCLL", hCLL.ToString());

            T_PDU_ERROR result;
            try
            {
                // The result is logged inside the try, so it is logged only when the native call
                // itself did not throw.
                result = this.PDUDestroyComLogicalLink.Invoke(hMod, hCLL);
                this.log_.FunctionResultLog("PDU_DestroyComLogicalLink", result);
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PPDUCreateComLogicalLink( ) failed with exception.", e);
            }
            if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
            {
                throw new PDUAPIResultException("DestroyComLogicalLink", result);
            }
        }

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_Destruct ()
        public void Destruct()
        {
            this.log_.FunctionCallLog("PDUDestruct");

            try
            {
                // Unlike the other wrappers, this one only logs. A non-success result is never
                // thrown, and an exception from the call, such as a null delegate after unloading,
                // is swallowed, so the caller gets no signal that teardown failed.
                T_PDU_ERROR result = this.PDUDestruct.Invoke();
                this.log_.FunctionResultLog("PDUDestruct", result);
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
            }
            return;
        }

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_Disconnect ( IN uint32_t   hMod,
        //                                           IN uint32_t   hCLL)
        public void Disconnect(UInt32 hMod, UInt32 hCLL)
        {
            T_PDU_ERROR result = T_PDU_ERROR.PDU_STATUS_NOERROR;

            this.log_.FunctionCallLog("PDU_Disconnect");
            this.log_.ParameterLog("hMod", hMod.ToString());
            this.log_.ParameterLog("hCLL", hCLL.ToString());
            try
            {
                // Follows the Connect pattern: exceptions are wrapped in PDUAPIException, and a
                // failure code becomes PDUAPIResultException after the try.
                result = this.PDUDisconnect.Invoke(hMod, hCLL);
                this.log_.FunctionResultLog("PDU_Disconnect", result);
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDUDisconnect() failed with exception", e);
            }
            if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
            {
                throw new PDUAPIResultException("PDUDisconnect()", result);
            }
        }

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_GetComParam ( IN uint32_t   hMod,
        //                                             IN uint32_t   hCLL,
        //                                             IN uint32_t   Param
        //                                             OUT PDU_PARAM_ITEM**   pParamItem)
        public ComParam GetComParam(UInt32 hMod, UInt32 hCLL, UInt32 paramId)
        {
            // the return value
            T_PDU_ERROR result = T_PDU_ERROR.PDU_STATUS_NOERROR;
            // Stays zero unless the library returns an item, which lets finally skip
            // PDUDestroyItem after early failures.
            IntPtr parameterItem = IntPtr.Zero;
            ComParam param = null;

            // log
            this.log_.FunctionCallLog("PDU_GetComParam");
            this.log_.ParameterLog("hMod", hMod.ToString());
            this.log_.ParameterLog("hCLL", hCLL.ToString());
            this.log_.ParameterLog("paramId", paramId.ToString());

            try
            {
                result = this.PDUGetComParam.Invoke(hMod, hCLL, paramId, ref parameterItem);
                this.log_.FunctionResultLog("PDUGetComParam", result);
                if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
                {
                    throw new PDUAPIResultException("PDUGetComParam()", result);
                }
                // ComParam.Create runs before the finally block destroys the native item.
                param = ComParam.Create(parameterItem);
            }
            catch (PDUAPIException e)
            {
                // PDUAPIException and any type derived from it is rethrown without extra logging.
                // Other exceptions are logged and wrapped.
                throw e;
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDUGetComParam() failed with exception", e);
            }
            finally
            {
                if (IntPtr.Zero != parameterItem)
                {
                    // destruct item
                    this.PDUDestroyItem(parameterItem);
                }
            }
            return param;
        }

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_GetEventItem ( IN uint32_t   hMod,
        //                                             IN uint32_t   hCLL,
        //                                             OUT PDU_EVENT_ITEM**   pEventItem)
        public EventItem GetEventItem(UInt32 hMod, UInt32 hCLL)
        {
            // Returns null when no event is queued, and a managed EventItem otherwise, so polling
            // callers see null as nothing pending rather than as an error.
            EventItem eventItem = null;
            T_PDU_ERROR result = T_PDU_ERROR.PDU_STATUS_NOERROR;
            IntPtr pEventItem = IntPtr.Zero;
            try
            {
                result = this.PDUGetEventItem.Invoke(hMod, hCLL, ref pEventItem);

                // The empty-queue code is tested before the general success check, so it is not
                // treated as a failure. The finally block still runs on this early return.
                if (T_PDU_ERROR.PDU_ERR_EVENT_QUEUE_EMPTY == result)
                {
                    // no event available
                    return null;
                }
                
                if ( T_PDU_ERROR.PDU_STATUS_NOERROR != result)
                {
                    // This exception is caught by the catch below and, like any other exception,
                    // logged and wrapped in PDUAPIException.
                    throw new PDUAPIResultException("PDUGetEventItem( )", result);
                }

                // build event item from unmanaged IntPtr
                eventItem = EventItem.Create(pEventItem);
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDUGetEventItem( ) failed with exception", e);
            }
            finally
            {
                if (IntPtr.Zero != pEventItem)
                {
                    // destroy PDU_EVENT_ITEM* pEventItem
                    this.PDUDestroyItem(pEventItem);
                }

            }
            return eventItem;
        }

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_GetLastError ( IN uint32_t   hMod,
        //                                             IN uint32_t   hCLL,
        //                                             OUT T_PDU_ERR_EVT*   pErrorCode,
        //                                             OUT uint32_t*   phCoP,
        //                                             OUT uint32_t*   pTimeStamp,
        //                                             OUT uint32_t*   pExtraErrorInfo)
        // -> not supported, deprecated

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_GetStatus ( IN uint32_t   hMod,
        //                                          IN uint32_t   hCLL,
        //                                          IN uint32_t   hCoP,
        //                                          OUT T_PDU_STATUS*   pStatusCode,
        //                                          OUT uint32_t*   pTimeStamp,
        //                                          OUT uint32_t*   pExtraInfo)
        public void GetStatus( UInt32 hMod, UInt32 hCLL, UInt32 hCoP, 
                                out T_PDU_STATUS statusCode, out uint timeStamp, out uint extraInfo)
        {
            this.log_.FunctionCallLog("PDUGetStatus");
            this.log_.ParameterLog("hMod", hMod.ToString());
            this.log_.ParameterLog("hCLL", hCLL.ToString());
            this.log_.ParameterLog("hCoP", hCoP.ToString());

            T_PDU_ERROR result;
            try
            {
                // The three out values are logged before the result is checked, so they appear in
                // the log even when the call reports a failure.
                result = this.PDUGetStatus.Invoke(hMod, hCLL, hCoP, out statusCode, out timeStamp, out extraInfo);

                this.log_.FunctionResultLog("PDUGetStatus", result);
                this.log_.ParameterLog("Status Code", statusCode.ToString());
                this.log_.ParameterLog("Timestamp", timeStamp.ToString());
                this.log_.ParameterLog("Extra Info", extraInfo.ToString());
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDUGetStatus( ) failed with exception", e);
            }
            if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
            {
                throw new PDUAPIResultException("PDUGetStatus()", result);
            }
        }

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_GetTimestamp ( IN uint32_t   hMod,
        //                                             OUT uint32_t*   pTimeStamp)
        // -> Not implemented (as the API documentation says it)

        // PDU_Application_if_Specification_SAE2534-1_V1_0_0.pdf
        // T_PDU_ERROR PDUAPI_CALL PDU_GetUniqueRespIdTable ( IN uint32_t   hMod,
        //                                                     IN uint32_t   hCLL,
        //                                                     OUT PDU_UNIQUE_RESP_ID_TABLE_ITEM**   pUniqueRespIdTable)
        public List<EcuUniqueRespData> GetUniqueRespIdTable(UInt32 hMod, UInt32 hCLL)
        {
            // the return value
            List<EcuUniqueRespData> uridList = new List<EcuUniqueRespData>();

            // log
            this.log_.FunctionCallLog("PDU_GetUniqueRespIdTable");
            // while we don't use those IDs physically, the C-API example sets them to 0 in hard-code:
            this.log_.ParameterLog("hMod", "0");
            // The log always shows 0 for both handles, while the native call below receives the
            // real hMod and hCLL.
            this.log_.ParameterLog("hCLL", "0");

            T_PDU_ERROR result = T_PDU_ERROR.PDU_STATUS_NOERROR;

            IntPtr pDummyUriItem = IntPtr.Zero;
            // Entries are stepped with EcuUniqueRespData.PduItemSize, the same stride that
            // SetUniqueRespIdTable uses when it builds a table.
            int uriItemSize = EcuUniqueRespData.PduItemSize;

            try
            {
                result = this.PDUGetUniqueRespIdTable.Invoke(hMod, hCLL, ref pDummyUriItem);
                // A failure is thrown before the result is logged, so only successful results
                // reach FunctionResultLog. The thrown exception is then logged by the catch and
                // wrapped.
                if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
                {
                    throw new PDUAPIResultException("PDU_GetUniqueRespIdTable", result);
                }
                this.log_.FunctionResultLog("PDUGetUniqueRespIdTable", result);

                PDU_UNIQUE_RESP_ID_TABLE_ITEM uriTabItem =
                    (PDU_UNIQUE_RESP_ID_TABLE_ITEM)Marshal.PtrToStructure(pDummyUriItem, typeof(PDU_UNIQUE_RESP_ID_TABLE_ITEM));

                Int64 pUriItemArray = ((IntPtr)uriTabItem.pUniqueData).ToInt64();

                // Entry i is read at pUniqueData plus i times PduItemSize; with a stride of 24,
                // entry 2 starts 48 bytes in. Each EcuUniqueRespData is built from its address
                // before finally destroys the table.
                for (int i = 0; i < uriTabItem.NumEntries; i++)
                {
                    uridList.Add(new EcuUniqueRespData(new IntPtr(pUriItemArray + i * uriItemSize)));
                }
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDUGetUniqueRespIdTable() failed with exception", e);
            }
            finally
            {
                if (IntPtr.Zero != pDummyUriItem)
                {
                    this.PDUDestroyItem(pDummyUriItem);
                }
            }

            return uridList;
        }

        /// <summary>
        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_GetVersion ( IN uint32_t   hMod,
        //                                           OUT uint32_t*   pVersionData)
        /// </summary>
        /// <param name="hMod"> handler to module</param>
        /// <returns> PDU_VERSION_DATA struct</returns>
        public PDU_VERSION_DATA GetVersion(UInt32 hMod)
        {
            // A default-initialised struct is copied into the buffer first, so the block the
            // library fills starts from defined contents.
            PDU_VERSION_DATA pVersionData = new PDU_VERSION_DATA();

            // the return value
            this.log_.FunctionCallLog("PDUGetVersion");
            this.log_.ParameterLog("hMod", hMod.ToString());

            T_PDU_ERROR result;
            IntPtr pDmyPdu_Ver = IntPtr.Zero;

            try
            {
                //Allocating a chunk of unmanged memory for a PDU_VERSION_DATA struct
                pDmyPdu_Ver = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PDU_VERSION_DATA)));
                // Filling the allocated unmangaed memory chunk with the structure values
                Marshal.StructureToPtr(pVersionData, pDmyPdu_Ver, false);
                //Invokign the UnManaged fn by passing the underlying IntPtr
                result = this.PDUGetVersion.Invoke(hMod, pDmyPdu_Ver);
                // The struct is copied back whatever the result is. A failure code is thrown only
                // after finally has freed the buffer, and the copied data is then discarded.
                this.log_.FunctionResultLog("PDUGetVersion", result);
                //Copies the allocated memory to Managed object to use the Version after returning
                pVersionData = (PDU_VERSION_DATA)Marshal.PtrToStructure(pDmyPdu_Ver, typeof(PDU_VERSION_DATA));
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDUGetStatus( ) failed with exception", e);
            }
            finally
            {
                //Freeing the allocated unmanged Memory
                Marshal.FreeHGlobal(pDmyPdu_Ver);
            }
            if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
            {
                throw new PDUAPIResultException("PDUGetVersion()", result);
            }
            return pVersionData;
        }

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_IoCtl ( IN uint32_t   hMod,
        //                                      IN uint32_t   hCLL,
        //                                      IN uint32_t   IoCtlCommandId,
        //                                      IN void*   pInputData,
        //                                      IN OUT void*   *pOutputData)
        // -> No example using that one

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_LockResource ( IN uint32_t   hMod,
        //                                             IN uint32_t   hCLL,
        //                                             IN uint32_t   lockMask)
        // -> touches not supported: Resource Manager

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_GetConflictingResources (IN uint32_t   resourceId,
        //                                                       IN uint32_t*  pInputModuleList,
        //                                                       IN OUT uint32_t*  *pOutputConflictList)
        // -> touches not supported: Resource Manager

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_RegisterEventCallback ( IN uint32_t   hMod,
        //                                                      IN uint32_t   hCLL,
        //                                                      IN Event_Callback   EventCallbackFunction)       
        public void RegisterEventCallback( uint hMod,
                                            uint hCLL,
                                            CallBackFunctionDelegate EventCallback)
        {
            this.log_.FunctionCallLog("PDURegisterEventCallback");
            this.log_.ParameterLog("hMod", hMod.ToString());
            this.log_.ParameterLog("hCLL", hCLL.ToString());
            String callback_str = EventCallback != null ? EventCallback.ToString() : "NULL";
            this.log_.ParameterLog("Callback function", callback_str);

            T_PDU_ERROR result;
            try
            {
                // A null callback is passed to the library as a null pointer instead of being
                // converted.
                if (EventCallback == null)
                {
                    result = this.PDURegisterEventCallback.Invoke(hMod, hCLL, IntPtr.Zero);
                }
                else
                {
                    // GetFunctionPointerForDelegate does not keep the delegate alive. The caller
                    // must hold a reference to EventCallback for as long as the library may call
                    // it, or the garbage collector can reclaim it.
                    result = this.PDURegisterEventCallback.Invoke(
                        hMod,
                        hCLL,
                        Marshal.GetFunctionPointerForDelegate(EventCallback)
                        );
                }
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDURegisterEventCallback( ) failed with Exception", e);
            }
            this.log_.FunctionResultLog("PDURegisterEventCallback", result);
            if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
            {
                throw new PDUAPIResultException("PDURegisterEventCallback", result);
            }
        }
        
        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_SetComParam ( IN uint32_t   hMod,
        //                                            IN uint32_t   hCLL,
        //                                            IN PARAM_ITEM*   pParamItem)
        public void SetComParam( UInt32 hMod, UInt32 hCLL, ComParam param)
        {
            T_PDU_ERROR result = T_PDU_ERROR.PDU_STATUS_NOERROR;

            this.log_.FunctionCallLog("PDU_SetComParam");
            this.log_.ParameterLog("hMod", hMod.ToString());
            this.log_.ParameterLog("hCLL", hCLL.ToString());
            // param must not be null: ToString runs here, outside the try, so a null argument
            // throws an unwrapped NullReferenceException.
            this.log_.ParameterLog("ComParam", param.ToString());

            try
            {
                // GetPduItem builds the unmanaged parameter item. FreePduItem in finally releases
                // it whether the call succeeds, fails or throws.
                IntPtr pParamItem = param.GetPduItem();

                result = PDUSetComParam.Invoke(hMod, hCLL, pParamItem);
                this.log_.FunctionResultLog("PDU_SetComParam", result);
            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDUSetComParam( ) failed with Exception", e);
            }
            finally
            {
                param.FreePduItem();
            }

            if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
            {
                throw new PDUAPIResultException("PDU_SetComParam()", result);
            }
        }


        // PDU_Application_if_Specification_SAE2534-1_V1_0_0.pdf
        // T_PDU_ERROR PDUAPI_CALL PDU_SetUniqueRespIdTable ( IN uint32_t   hMod,
        //                                                     IN uint32_t   hCLL,
        //                                                     IN PDU_UNIQUE_RESP_ID_TABLE_ITEM*   pUniqueRespIdTable)
        public void SetUniqueRespIdTable( UInt32 hMod, UInt32 hCLL, List<EcuUniqueRespData> uridTab)
        {
                T_PDU_ERROR result = T_PDU_ERROR.PDU_STATUS_NOERROR;

                // log
                this.log_.FunctionCallLog("PDU_SetUniqueRespIdTable");
                // while we don't use those IDs physically, the C-API example sets them to 0 in hard-code:
                this.log_.ParameterLog("hMod", "0");
                this.log_.ParameterLog("hCLL", "0");
                // uridTab must not be null, because ToString is called on it before the try.
                this.log_.ParameterLog("uridTab", uridTab.ToString());

                IntPtr pUniqueRespIdTableItem = IntPtr.Zero;

                try
                {
                    // get the stuff into c++ index compatible
                    
                    // calculate the aligned item size:
                    // size of element
                    int itemTypeSize = Marshal.SizeOf(typeof(PDU_UNIQUE_RESP_ID_TABLE_ITEM));
                    // round to nearest aligned position (4byte)
                    itemTypeSize = (itemTypeSize + 3) & ~3;
                    // A single block holds the header, padded to a 4-byte boundary, followed by
                    // Count entries of PduItemSize bytes each. A 13-byte header pads to (13+3)&~3
                    // = 16, while 12 stays 12. Three 20-byte entries after a 16-byte header make a
                    // 76-byte block.
                    pUniqueRespIdTableItem = Marshal.AllocHGlobal(itemTypeSize + uridTab.Count * EcuUniqueRespData.PduItemSize);

                    // det callee structure
                    PDU_UNIQUE_RESP_ID_TABLE_ITEM pUniqueRespIdTable = new PDU_UNIQUE_RESP_ID_TABLE_ITEM();
                    // The header's pUniqueData points just past the padded header inside the same
                    // block, so the native side sees a header followed by a contiguous entry
                    // array.
                    pUniqueRespIdTable.ItemType = T_PDU_IT.PDU_IT_UNIQUE_RESP_ID_TABLE;
                    pUniqueRespIdTable.NumEntries = (uint)uridTab.Count;

                    // arrayied structure
                    long uridIdx = pUniqueRespIdTableItem.ToInt64() + itemTypeSize;
                    // uridIdx then serves as the write cursor for the entries, starting at this
                    // same address and moving forward by PduItemSize per element.
                    pUniqueRespIdTable.pUniqueData = new IntPtr(uridIdx);

                    // copy header data
                    Marshal.StructureToPtr(pUniqueRespIdTable, pUniqueRespIdTableItem, false);

                    // for each array element:
                    foreach (EcuUniqueRespData uridElement in uridTab)
                    {
                        // copy uridTab item
                        uridElement.GetPduItem(new IntPtr(uridIdx));
                        // goto next unallocated element
                        uridIdx += EcuUniqueRespData.PduItemSize;
                    }

                    result = this.PDUSetUniqueRespIdTable.Invoke(hMod, hCLL, pUniqueRespIdTableItem);
                    this.log_.FunctionResultLog("PDU_SetUniqueRespIdTable", result);
                }
                catch (Exception e)
                {
                    this.log_.ExceptionLog(e);
                    throw new PDUAPIException("PDUSetUniqueRespIdTable() failed with exception", e);
                }
                finally
                {
                    // FreePduItem is called on every element, including elements whose GetPduItem
                    // never ran because an exception stopped the loop. The shared block is freed
                    // after that.
                    foreach (EcuUniqueRespData uridElement in uridTab)
                    {
                        uridElement.FreePduItem();
                    }

                    if (IntPtr.Zero != pUniqueRespIdTableItem)
                    {
                        Marshal.FreeHGlobal(pUniqueRespIdTableItem);
                    }
                }


                if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
                {
                    throw new PDUAPIResultException("PDU_SetUniqueRespIdTable", result);
                }
        }

        // PDUAPI V1.0.1
        // T_PDU_ERROR PDUAPI_CALL PDU_StartComPrimitive ( IN uint32_t   hMod,
        //                                                  IN uint32_t   hCLL,
        //                                                  IN T_PDU_COPT   CoPType,
        //                                                  IN uint32_t   CoPDataSize,
        //                                                  IN uint32_t*   pCoPData,
        //                                                  IN uint32_t*   pCopCtrlData,
        //                                                  IN void*   pCoPTag,
        //                                                  OUT uint32_t*  phCoP)
        public void StartComPrimitive( UInt32 hMod, 
                                        UInt32 hCLL, 
                                        T_PDU_COPT type,
                                        byte[] data, 
                                        CoPCtrlData ctrlData, 
                                        UInt32 tag, 
                                        ref UInt32 hStartCoP)
        {
            // log
            this.log_.FunctionCallLog("PDU_StartComPrimitive");
            this.log_.ParameterLog("hMod", hMod.ToString());
            this.log_.ParameterLog("hCLL", hCLL.ToString());
            this.log_.ParameterLog("coPType", type.ToString());
            // Null data or control data are logged as NULL and sent to the library as null
            // pointers.
            String data_str = data != null ? data.ToString() : "NULL";
            this.log_.ParameterLog("pCoPData", data_str);
            String ctrlData_str = ctrlData != null ? ctrlData.ToString() : "NULL";
            this.log_.ParameterLog("pCopCtrlData", ctrlData_str);

            T_PDU_ERROR result;
            IntPtr pDataArray = IntPtr.Zero;
            IntPtr pCtrlData = IntPtr.Zero;

            try
            {
                // The tag is passed as a pointer-sized number, not as the address of any data.
                IntPtr pTag = new IntPtr(tag);
                // Without data the size stays 0 and pDataArray stays zero, so finally has nothing
                // to free.
                UInt32 CoPDataSize = 0;
                if ( data != null)
                {
                    //allocate memory for the paramter array
                    CoPDataSize = (UInt32)data.Length;
                    pDataArray = Marshal.AllocHGlobal(data.Length);
                    //copy the input data into the array
                    Marshal.Copy(data, 0, pDataArray, data.Length);
                }
                if ( ctrlData != null)
                {
                    // The control-data pointer comes from CoPCtrlData itself. This method frees
                    // only the request byte buffer that it allocated.
                    pCtrlData = ctrlData.GetCtrlDataItem();
                }
                // On success, hStartCoP receives the handle of the new primitive. On a failure
                // code, the exception is thrown only after the data buffer has been freed.
                result = this.PDUStartComPrimitive.Invoke(hMod, hCLL, type, CoPDataSize, pDataArray,
                                                            pCtrlData, pTag, ref hStartCoP);
                this.log_.FunctionResultLog("PDU_StartComPrimitive", result);

            }
            catch (Exception e)
            {
                this.log_.ExceptionLog(e);
                throw new PDUAPIException("PDUStartComPrimitive( ) failed with exception", e);
            }
            finally
            {
                if (IntPtr.Zero != pDataArray)
                {
                    // free resources
                    Marshal.FreeHGlobal(pDataArray);
                }
            }
            if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
            {
                throw new PDUAPIResultException("PDU_StartComPrimitive( )", result);
            }
        }

        // PDUAPI V1.0.10
        // T_PDU_ERROR PDUAPI_CALL PDU_UnlockResource ( IN uint32_t   hMod,
        //                                               IN uint32_t   hCLL,
        //                                               IN uint32_t   lockMask)
        // -> touches not supported: Resource Manager

        // public constants

        /// <summary>
        /// common used constant to indicate an undefined id (for modules and things)
        /// </summary>
        public const UInt32 PDU_ID_UNDEF = 0xFFFFFFFE;

        /// <summary>
        /// common used constant to indicate an undefined handle
        /// </summary>
        public const UInt32 PDU_HANDLE_UNDEF = 0xFFFFFFFF;

        /*
         * PDUIoCtl
         * 
        */

        /// <summary>
        /// IOCTL to reset the module
        /// All connections will be disconnected.
        /// </summary>
        public const uint PDU_IOCTL_RESET = 0x00;
   
        /// <summary>
        /// IOCTL to register as primary application
        /// If a secondary application is registered then it will be deregistered.
        /// pInputData - none
        /// pOutputData - none
        /// </summary>
        public const uint PDU_IOCTL_REGISTER_APP = 0x01;

        /// <summary>
        /// IOCTL to request key for exclusive access to API
        /// pInputData - none
        /// pOutputData - none
        /// </summary>
        public const uint PDU_IOCTL_REQUEST_KEY = 0x02;

        /// <summary>
        /// IOCTL to freeze TX
        /// pInputData - none
        /// pOutputData - none
        /// </summary>
        public const uint PDU_IOCTL_SUSPEND_TX_QUEUE = 0x03;

        /// <summary>
        /// IOCTL to resume TX
        /// pInputData - none
        /// pOutputData - none
        /// </summary>
        public const uint PDU_IOCTL_RESUME_TX_QUEUE = 0x04;

        /// <summary>
        /// IOCTL to clear transmit queue
        /// pInputData - none
        /// pOutputData - none
        /// </summary>
        public const uint PDU_IOCTL_CLEAR_TX_QUEUE = 0x05;

        /// <summary>
        /// IOCTL for Read Battery voltage on Tool 
        /// Input Data none
        /// Output Data(Instance of type T_PDU_BATT_INFO) containing the
        /// battery voltage
        /// </summary>
        public const uint PDU_IOCTL_READ_VBATT = 0x06;

        /// <summary>
        /// IOCTL for reading Ignition Sense state
        /// If External power supply on the tool is switched one, it returns TRUE
        /// Input Data none
        /// Output Data(Instance of type T_PDU_IGN_INFO) containing the
        /// Ignition State(PDU_SIGN_INFO_HIGH is power ON/PDU_SIGN_INFO_LOW is power OFF)
        /// </summary>
        public const uint PDU_IOCTL_READ_IGNITION_SENSE_STATE = 0x07;

        /// <summary>
        /// Get System Status.This call is used to get the On/Off state of bus (pins)
        /// defined in the paramterer string of a request to this call as per 4.2.2.1
        /// Input Data : const char*
        /// Output Data ( pdu_result_on_al_bus_array_t_struct)
        /// the result consists of ON/OFF state & GoodState/BadState for each pin and
        /// the tool operating voltage
        /// </summary>
        public const uint PDU_SYSST_MODULE_DETECT = 0x8070;

        /// <summary>
        /// Resolves one export by name from the loaded module handle and converts it to the
        /// delegate type T. A missing export throws a plain Exception, which LoadInterface turns
        /// into PDUAPIException after unloading. The return type is System.Delegate, so each caller
        /// casts to the type it passed as T.
        /// </summary>
        protected System.Delegate getDelegate<T>( String method )
        {
            // get the entry point with the requested name from the dll: OS specific
            IntPtr pFunction = NativeMethods.GetProcAddress(this.pDll_, method);
            if (IntPtr.Zero == pFunction)
            {
                throw new Exception("Couldn't get address for D-PDU API's method " + method);
            }
            else
            {
                return (Marshal.GetDelegateForFunctionPointer(pFunction, typeof(T)));
            }
        }

        /// <summary>
        /// Reached through the public Construct overload. Unlike most wrappers it has no try block,
        /// so an exception from the native delegate, including a null delegate when the library is
        /// not loaded, reaches the caller unwrapped.
        /// </summary>
        protected void Construct( String OptionStr, IntPtr pAPITag)
        {
            this.log_.FunctionCallLog("PDU_Construct");
            // Null and empty option strings are both logged as 0, but the string is passed on
            // unchanged: null becomes a null pointer and an empty string stays empty.
            if (String.IsNullOrEmpty(OptionStr))
            {
                this.log_.ParameterLog("OptionStr", "0");
            }
            else
            {
                this.log_.ParameterLog("OptionStr", OptionStr.ToString());
            }
            this.log_.ParameterLog("pAPITag", pAPITag.ToString());
            T_PDU_ERROR result = this.PDUConstruct(OptionStr, pAPITag);
            this.log_.FunctionResultLog("PDU_Construct", result);

            // A sharing-violation result is tolerated only when the process's entry assembly full
            // name starts with the prefix checked below. The method then returns as if
            // construction had succeeded.
            if (T_PDU_ERROR.PDU_ERR_SHARING_VIOLATION == result)
            {
                // bypass the Sharing Violation for ConfigMan
                if (Assembly.GetEntryAssembly().FullName.StartsWith("ConfigMan,"))
                {
                    this.log_.Info("Ignoring Sharing Violation");
                }
                else
                {
                    throw new PDUAPIResultException("PDU_Construct", result);
                }
            }
            else if (T_PDU_ERROR.PDU_STATUS_NOERROR != result)
            {
                throw new PDUAPIResultException("PDU_Construct", result);
            }
        }

        /*
         * interface specific functions
         */
        protected void LoadInterface()
        {
            // Log the dll path that is about to be used
            this.log_.Info("Used DllPath: " + this.dllPath_);

            // get dll handle using OS specific functions (8 = LOAD_WITH_ALTERED_SEARCH_PATH)
            this.pDll_ = NativeMethods.LoadLibraryEx(this.dllPath_, IntPtr.Zero, 8u);
            // LoadLibraryEx returns zero on failure. Nothing else has been set at that point, so
            // throwing here leaves the instance unloaded.
            if (IntPtr.Zero == this.pDll_)
            {
                throw new PDUAPIException("Couldn't load D-PDU API dll '" + this.dllPath_ + "'.");
            }

            // retrieve function pointers

            try
            {
                // Every export must resolve. The first missing one throws, the catch unloads the
                // library and clears any delegates already bound, and the loaded flag is never
                // set.
                this.PDUConnect = (PDUConnectDelegate)this.getDelegate<PDUConnectDelegate>("PDUConnect");
                this.PDUConstruct = (PDUConstructDelegate)this.getDelegate<PDUConstructDelegate>( "PDUConstruct" );
                this.PDUModuleConnect = (PDUModuleConnectDelegate)this.getDelegate<PDUModuleConnectDelegate>( "PDUModuleConnect" );
                this.PDUModuleDisconnect = (PDUModuleDisconnectDelegate)this.getDelegate<PDUModuleDisconnectDelegate>( "PDUModuleDisconnect" );
                this.PDUGetModuleIds = (PDUGetModuleIdsDelegate)this.getDelegate<PDUGetModuleIdsDelegate>("PDUGetModuleIds");
                this.PDUDestroyItem = (PDUDestroyItemDelegate)this.getDelegate<PDUDestroyItemDelegate>("PDUDestroyItem");
                this.PDUGetObjectId = (PDUGetObjectIdDelegate)this.getDelegate<PDUGetObjectIdDelegate>("PDUGetObjectId");
                this.PDUGetResourceIds = (PDUGetResourceIdsDelegate)this.getDelegate<PDUGetResourceIdsDelegate>("PDUGetResourceIds");
                this.PDUCreateComLogicalLink = (PDUCreateComLogicalLinkDelegate)this.getDelegate<PDUCreateComLogicalLinkDelegate>("PDUCreateComLogicalLink");
                this.PDUGetUniqueRespIdTable = (PDUGetUniqueRespIdTableDelegate)this.getDelegate<PDUGetUniqueRespIdTableDelegate>("PDUGetUniqueRespIdTable");
                this.PDUDestroyComLogicalLink = (PDUDestroyComLogicalLinkDelegate)this.getDelegate<PDUDestroyComLogicalLinkDelegate>("PDUDestroyComLogicalLink");
                this.PDUDestruct = (PDUDestructDelegate)this.getDelegate<PDUDestructDelegate>("PDUDestruct");
                this.PDUDisconnect = (PDUDisconnectDelegate)this.getDelegate<PDUDisconnectDelegate>("PDUDisconnect");
                this.PDUGetComParam = (PDUGetComParamDelegate)this.getDelegate<PDUGetComParamDelegate>("PDUGetComParam");
                this.PDUGetEventItem = (PDUGetEventItemDelegate)this.getDelegate<PDUGetEventItemDelegate>("PDUGetEventItem");
                this.PDUGetLastError = (PDUGetLastErrorDelegate)this.getDelegate<PDUGetLastErrorDelegate>("PDUGetLastError");
                this.PDUGetResourceStatus = (PDUGetResourceStatusDelegate)this.getDelegate<PDUGetResourceStatusDelegate>("PDUGetResourceStatus");
                this.PDUGetStatus = (PDUGetStatusDelegate)this.getDelegate<PDUGetStatusDelegate>("PDUGetStatus");
                this.PDUGetVersion = (PDUGetVersionDelegate)this.getDelegate<PDUGetVersionDelegate>("PDUGetVersion");
                this.PDUIoCtl = (PDUIoCtlDelegate)this.getDelegate<PDUIoCtlDelegate>("PDUIoCtl");
                this.PDULockResource = (PDULockResourceDelegate)this.getDelegate<PDULockResourceDelegate>("PDULockResource");
                this.PDUUnlockResource = (PDUUnlockResourceDelegate)this.getDelegate<PDUUnlockResourceDelegate>("PDUUnlockResource");
                this.PDUGetConflictingResources = (PDUGetConflictingResourcesDelegate)this.getDelegate<PDUGetConflictingResourcesDelegate>("PDUGetConflictingResources");
                this.PDURegisterEventCallback = (PDURegisterEventCallbackDelegate)this.getDelegate<PDURegisterEventCallbackDelegate>("PDURegisterEventCallback");
                this.PDUSetComParam = (PDUSetComParamDelegate)this.getDelegate<PDUSetComParamDelegate>("PDUSetComParam");
                this.PDUSetUniqueRespIdTable = (PDUSetUniqueRespIdTableDelegate)this.getDelegate<PDUSetUniqueRespIdTableDelegate>("PDUSetUniqueRespIdTable");
                this.PDUStartComPrimitive = (PDUStartComPrimitiveDelegate)this.getDelegate<PDUStartComPrimitiveDelegate>("PDUStartComPrimitive");
                this.PDUCancelComPrimitive = (PDUCancelComPrimitiveDelegate)this.getDelegate<PDUCancelComPrimitiveDelegate>("PDUCancelComPrimitive");
                this.PDUGetTimestamp = (PDUGetTimestampDelegate)this.getDelegate<PDUGetTimestampDelegate>("PDUGetTimestamp");
                // Set only after all 29 exports resolved, so InterfaceIsLoaded never reports a
                // partly bound library.
                this.interfaceIsLoaded_ = true;
                // a library loaded again after an unload is released by the next Dispose
                this.disposed = false;
            }
            catch (Exception e)
            {
                this.UnloadInterface();
                throw new PDUAPIException("Couldn't load D-PDU API functions.", e);
            }
        }

        /// <summary>
        /// frees all resources
        /// </summary>
        /// 
        public void UnloadInterface()
        {
            // A zero handle means nothing is loaded, so calling this again after an unload does
            // nothing.
            if (IntPtr.Zero != this.pDll_)
            {
                // remove references to delegates
                this.PDUConnect = null;
                this.PDUConstruct = null;
                this.PDUModuleConnect = null;
                this.PDUModuleDisconnect = null;
                this.PDUGetModuleIds = null;
                this.PDUDestroyItem = null;
                this.PDUGetObjectId = null;
                this.PDUGetResourceIds = null;
                this.PDUCreateComLogicalLink = null;
                this.PDUGetUniqueRespIdTable = null;
                this.PDUDestroyComLogicalLink = null;
                this.PDUDestruct = null;
                this.PDUDisconnect = null;
                this.PDUGetComParam = null;
                this.PDUGetEventItem = null;
                this.PDUGetLastError = null;
                this.PDUGetResourceStatus = null;
                this.PDUGetStatus = null;
                this.PDUGetVersion = null;
                this.PDUIoCtl = null;
                this.PDULockResource = null;
                this.PDUUnlockResource = null;
                this.PDUGetConflictingResources = null;
                this.PDURegisterEventCallback = null;
                this.PDUSetComParam = null;
                this.PDUSetUniqueRespIdTable = null;
                this.PDUStartComPrimitive = null;
                this.PDUCancelComPrimitive = null;
                this.PDUGetTimestamp = null;

                // free library
                NativeMethods.FreeLibrary(this.pDll_);
                // clear handle
                this.pDll_ = IntPtr.Zero;
                // The delegates are cleared before FreeLibrary, so no field still points into the
                // module's code once it is released.
                this.interfaceIsLoaded_ = false;
            }
        }

        protected void StorePath( String DllPath)
        {
            // store the path but don't load the dll
            // check if the file is there
            if (!System.IO.File.Exists(DllPath))
            {
                // A missing file fails here with PDUAPIAccessException and leaves dllPath_
                // unchanged.
                throw new PDUAPIAccessException(String.Format("Couldn't find the D-PDU API Interface dll at '{0}'.", DllPath));
            }
            // store path
            this.dllPath_ = DllPath;
        }

        /// <summary>
        /// Unloads the library through Dispose(bool) and tells the runtime not to finalize the
        /// instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing argument is not consulted; both paths unload the library in the same way.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Skips unloading when already disposed. UnloadInterface would do nothing for a zero
            // handle in any case.
            if (!this.disposed)
            {
                this.UnloadInterface();
            }
            // The flag is set on every call, so a second Dispose does nothing until the library is
            // loaded again.
            this.disposed = true;
        }

        /// <summary>
        /// A static table pairing each module type id with a display name. The ids are not in
        /// ascending order (0x213 comes before 0x211), so a lookup has to search the whole table
        /// rather than index into it or binary-search it.
        /// </summary>
        public static ModuleInfo[] ModuleTypeArray =
        {
            new ModuleInfo(0x201, "EDICcard2"),
            new ModuleInfo(0x204, "EDICnet"),
            new ModuleInfo(0x205, "EDICpci"),
            new ModuleInfo(0x206, "EDICusb"),
            new ModuleInfo(0x207, "EDICblue"),
            new ModuleInfo(0x209, "CANcardXL"),
            new ModuleInfo(0x20a, "CANcaseXL"),
            new ModuleInfo(0x20b, "CANboardXL"),
            new ModuleInfo(0x20c, "CANcard2"),
            new ModuleInfo(0x20d, "CANAC2-PCI"),
            new ModuleInfo(0x20e, "CANusb"),            
            new ModuleInfo(0x20F, "J2534"),   
            new ModuleInfo(0x210, "CANcardX"),
            new ModuleInfo(0x213, "VAS5054"),
            new ModuleInfo(0x211, "EDICswt5"), 
            new ModuleInfo(0x212, "EDIC5052"),
            // 1.0.10
            new ModuleInfo(0x218, "LeafPro_HS"), 
            new ModuleInfo(0x219, "MemPro_HS_HS"), 
            new ModuleInfo(0x21A, "USBcanII_HS_LS"), 
            new ModuleInfo(0x21B, "PCIcanx_HS_HS"), 
            new ModuleInfo(0x21C, "PCIEcan_HS_HS")

        };
        /// <summary>
        /// A static table of communication parameter names: 206 entries whose ids run from 0 to 205
        /// without gaps, so an id in that range equals its array index.
        /// </summary>
        public static ComParamInfo[] ComparamArray =
        {
             new ComParamInfo (  0, "CP_CanTransmissionTime" ),
             new ComParamInfo (  1, "CP_CyclicRespTimeout" ),
             new ComParamInfo (  2, "CP_EnablePerformanceTest" ),
             new ComParamInfo (  3, "CP_J1939Name" ),
             new ComParamInfo (  4, "CP_J1939Name_Ecu" ),
             new ComParamInfo (  5, "CP_J1939PreferredAddress" ),
             new ComParamInfo (  6, "CP_J1939PreferredAddress_Ecu" ),
             new ComParamInfo (  7, "CP_Loopback" ),
             new ComParamInfo (  8, "CP_ModifyTiming" ),
             new ComParamInfo (  9, "CP_P2Max" ),
             new ComParamInfo ( 10, "CP_P2Max_Ecu"),
             new ComParamInfo ( 11, "CP_P2Min"),
             new ComParamInfo ( 12, "CP_P2Star"),
             new ComParamInfo ( 13, "CP_P2Star_Ecu"),
             new ComParamInfo ( 14, "CP_P3Func"),
             new ComParamInfo ( 15, "CP_P3Max_Ecu"),
             new ComParamInfo ( 16, "CP_P3Min"),
             new ComParamInfo ( 17, "CP_P3Phys"),
             new ComParamInfo ( 18, "CP_RC21CompletionTimeout"),
             new ComParamInfo ( 19, "CP_RC21Handling"),
             new ComParamInfo ( 20, "CP_RC21RequestTime"),
             new ComParamInfo ( 21, "CP_RC23CompletionTimeout"),
             new ComParamInfo ( 22, "CP_RC23Handling"),
             new ComParamInfo ( 23, "CP_RC23RequestTime"),
             new ComParamInfo ( 24, "CP_RC78CompletionTimeout"),
             new ComParamInfo ( 25, "CP_RC78Handling"),
             new ComParamInfo ( 26, "CP_RCByteOffset"),
             new ComParamInfo ( 27, "CP_RepeatReqCountApp"),
             new ComParamInfo ( 28, "CP_SessionTiming_ECU"),
             new ComParamInfo ( 29, "CP_SessionTimingOverride"),
             new ComParamInfo ( 30, "CP_StartMsgIndEnable"),
             new ComParamInfo ( 31, "CP_SuspendQueueOnError"),
             new ComParamInfo ( 32, "CP_TesterPresentHandling"),
             new ComParamInfo ( 33, "CP_TesterPresentReqRsp"),
             new ComParamInfo ( 34, "CP_TesterPresentSendType"),
             new ComParamInfo ( 35, "CP_TesterPresentAddrMode"),
             new ComParamInfo ( 36, "CP_TesterPresentTime"),
             new ComParamInfo ( 37, "CP_TesterPresentMessage"),
             new ComParamInfo ( 38, "CP_TesterPresentExpPosResp"),
             new ComParamInfo ( 39, "CP_TesterPresentExpNegResp"),
             new ComParamInfo ( 40, "CP_TesterPresentTime_Ecu"),
             new ComParamInfo ( 41, "CP_TransmitIndEnable"),
             new ComParamInfo ( 42, "CP_5BaudAddressFunc"),
             new ComParamInfo ( 43, "CP_5BaudAddressPhys"),
             new ComParamInfo ( 44, "CP_5BaudMode"),
             new ComParamInfo ( 45, "CP_AccessTiming_Ecu"),
             new ComParamInfo ( 46, "CP_AccessTimingOverride"),
             new ComParamInfo ( 47, "CP_ExtendedTiming"),
             new ComParamInfo ( 48, "CP_Ar"),
             new ComParamInfo ( 49, "CP_Ar_Ecu"),
             new ComParamInfo ( 50, "CP_As"),
             new ComParamInfo ( 51, "CP_As_Ecu"),
             new ComParamInfo ( 52, "CP_BlockSize"),
             new ComParamInfo ( 53, "CP_BlockSize_Ecu"),
             new ComParamInfo ( 54, "CP_BlockSizeOverride"),
             new ComParamInfo ( 55, "CP_Br"),
             new ComParamInfo ( 56, "CP_Br_Ecu"),
             new ComParamInfo ( 57, "CP_Bs"),
             new ComParamInfo ( 58, "CP_Bs_Ecu"),
             new ComParamInfo ( 59, "CP_CanDataSizeOffset"),
             new ComParamInfo ( 60, "CP_FillerByte"),
             new ComParamInfo ( 61, "CP_FillerByteHandling"),
             new ComParamInfo ( 62, "CP_FillerByteLength"),
             new ComParamInfo ( 63, "CP_CanFillerByte"),
             new ComParamInfo ( 64, "CP_CanFillerByteHandling"),
             new ComParamInfo ( 65, "CP_CanFirstConsecutiveFrameValue"),
             new ComParamInfo ( 66, "CP_CanFuncReqExtAddr"),
             new ComParamInfo ( 67, "CP_CanFuncReqFormat"),
             new ComParamInfo ( 68, "CP_CanFuncReqId"),
             new ComParamInfo ( 69, "CP_CanMaxNumWaitFrames"),
             new ComParamInfo ( 70, "CP_CanPhysReqExtAddr"),
             new ComParamInfo ( 71, "CP_CanPhysReqFormat"),
             new ComParamInfo ( 72, "CP_CanPhysReqId"),
             new ComParamInfo ( 73, "CP_CanRespUSDTExtAddr"),
             new ComParamInfo ( 74, "CP_CanRespUSDTFormat"),
             new ComParamInfo ( 75, "CP_CanRespUSDTId"),
             new ComParamInfo ( 76, "CP_CanRespUUDTExtAddr"),
             new ComParamInfo ( 77, "CP_CanRespUUDTFormat"),
             new ComParamInfo ( 78, "CP_CanRespUUDTId"),
             new ComParamInfo ( 79, "CP_Cr"),
             new ComParamInfo ( 80, "CP_Cr_Ecu"),
             new ComParamInfo ( 81, "CP_Cs"),
             new ComParamInfo ( 82, "CP_Cs_Ecu"),
             new ComParamInfo ( 83, "CP_EcuRespSourceAddress"),
             new ComParamInfo ( 84, "CP_EnableConcatenation"),
             new ComParamInfo ( 85, "CP_FuncReqFormatPriorityType"),
             new ComParamInfo ( 86, "CP_FuncReqTargetAddr"),
             new ComParamInfo ( 87, "CP_FuncRespFormatPriorityType"),
             new ComParamInfo ( 88, "CP_FuncRespTargetAddr"),
             new ComParamInfo ( 89, "CP_HeaderFormatJ1850"),
             new ComParamInfo ( 90, "CP_HeaderFormatKW"),
             new ComParamInfo ( 91, "CP_InitializationSettings"),
             new ComParamInfo ( 92, "CP_J1939TransportType"),
             new ComParamInfo ( 93, "CP_MessagePriority"),
             new ComParamInfo ( 94, "CP_MidReqId"),
             new ComParamInfo ( 95, "CP_MidRespId"),
             new ComParamInfo ( 96, "CP_P1Max"),
             new ComParamInfo ( 97, "CP_P1Min"),
             new ComParamInfo ( 98, "CP_P4Max"),
             new ComParamInfo ( 99, "CP_P4Min"),
             new ComParamInfo ( 100, "CP_PhysReqFormatPriorityType"),
             new ComParamInfo ( 101, "CP_PhysReqTargetAddr"),
             new ComParamInfo ( 102, "CP_PhysRespFormatPriorityType"),
             new ComParamInfo ( 103, "CP_RepeatReqCountTrans"),
             new ComParamInfo ( 104, "CP_RequestAddrMode"),
             new ComParamInfo ( 105, "CP_SCITransmitMode"),
             new ComParamInfo ( 106, "CP_SendRemoteFrame"),
             new ComParamInfo ( 107, "CP_StMin"),
             new ComParamInfo ( 108, "CP_StMin_Ecu"),
             new ComParamInfo ( 109, "CP_StMinOverride"),
             new ComParamInfo ( 110, "CP_T1Max"),
             new ComParamInfo ( 111, "CP_T2Max"),
             new ComParamInfo ( 112, "CP_T3Max"),
             new ComParamInfo ( 113, "CP_T4Max"),
             new ComParamInfo ( 114, "CP_T5Max"),
             new ComParamInfo ( 115, "CP_TesterSourceAddress"),
             new ComParamInfo ( 116, "CP_TIdle"),
             new ComParamInfo ( 117, "CP_TInil"),
             new ComParamInfo ( 118, "CP_TWup"),
             new ComParamInfo ( 119, "CP_W1Max"),
             new ComParamInfo ( 120, "CP_W1Min"),
             new ComParamInfo ( 121, "CP_W2Max"),
             new ComParamInfo ( 122, "CP_W2Min"),
             new ComParamInfo ( 123, "CP_W3Max"),
             new ComParamInfo ( 124, "CP_W3Min"),
             new ComParamInfo ( 125, "CP_W4Max"),
             new ComParamInfo ( 126, "CP_W4Min"),
             new ComParamInfo ( 127, "CP_Baudrate"),
             new ComParamInfo ( 128, "CP_BitSamplePoint"),
             new ComParamInfo ( 129, "CP_BitSamplePoint_Ecu"),
             new ComParamInfo ( 130, "CP_CanBaudrateRecord"),
             new ComParamInfo ( 131, "CP_ChangeSpeedCtrl"),
             new ComParamInfo ( 132, "CP_ChangeSpeedMessage"),
             new ComParamInfo ( 133, "CP_ChangeSpeedRate"),
             new ComParamInfo ( 134, "CP_ChangeSpeedRateResCtrl"),
             new ComParamInfo ( 135, "CP_ChangeSpeedTxDelay"),
             new ComParamInfo ( 136, "CP_K_L_LineInit"),
             new ComParamInfo ( 137, "CP_K_LinePullup"),
             new ComParamInfo ( 138, "CP_ListenOnly"),
             new ComParamInfo ( 139, "CP_NetworkLine"),
             new ComParamInfo ( 140, "CP_SamplesPerBit"),
             new ComParamInfo ( 141, "CP_SamplesPerBit_Ecu"),
             new ComParamInfo ( 142, "CP_SwCan_HighVoltage"),
             new ComParamInfo ( 143, "CP_SyncJumpWidth"),
             new ComParamInfo ( 144, "CP_SyncJumpWidth_Ecu"),
             new ComParamInfo ( 145, "CP_TerminationType"),
             new ComParamInfo ( 146, "CP_TerminationType_Ecu"),
             new ComParamInfo ( 147, "CP_UartConfig"),
             new ComParamInfo ( 148, "CPM_VWTP_5BaudAddressParity"),
             new ComParamInfo ( 149, "CPM_VWTP_ApplicationType"),
             new ComParamInfo ( 150, "CPM_VWTP_BlockRepeatCntHandling"),
             new ComParamInfo ( 151, "CPM_VWTP_BlockRepeatHandling"),
             new ComParamInfo ( 152, "CPM_VWTP_BlockSize"),
             new ComParamInfo ( 153, "CPM_VWTP_BlockSizeOverrideHandling"),
             new ComParamInfo ( 154, "CPM_VWTP_BlockSizeOverrideValue"),
             new ComParamInfo ( 155, "CPM_VWTP_BreakOnNotAck"),
             new ComParamInfo ( 156, "CPM_VWTP_BusTypeClass"),
             new ComParamInfo ( 157, "CPM_VWTP_ChecksumCheck"),
             new ComParamInfo ( 158, "CPM_VWTP_ChecksumGeneration"),
             new ComParamInfo ( 159, "CPM_VWTP_ConnectionTestMode"),
             new ComParamInfo ( 160, "CPM_VWTP_DataSegmentation"),
             new ComParamInfo ( 161, "CPM_VWTP_DC_RequestTime"),
             new ComParamInfo ( 162, "CPM_VWTP_DC_ResponseTimeout"),
             new ComParamInfo ( 163, "CPM_VWTP_DestAddr"),
             new ComParamInfo ( 164, "CPM_VWTP_EOMAckHandling"),
             new ComParamInfo ( 165, "CPM_VWTP_ISOTargetAddr"),
             new ComParamInfo ( 166, "CPM_VWTP_ISOTesterAddr"),
             new ComParamInfo ( 167, "CPM_VWTP_InfoReceive"),
             new ComParamInfo ( 168, "CPM_VWTP_InfoTransmit"),
             new ComParamInfo ( 169, "CPM_VWTP_MNCT"),
             new ComParamInfo ( 170, "CPM_VWTP_MNT"),
             new ComParamInfo ( 171, "CPM_VWTP_MNTB"),
             new ComParamInfo ( 172, "CPM_VWTP_MNTC"),
             new ComParamInfo ( 173, "CPM_VWTP_PhysIdFormat"),
             new ComParamInfo ( 174, "CPM_VWTP_PhysReqIdCon"),
             new ComParamInfo ( 175, "CPM_VWTP_PhysReqIdSetup"),
             new ComParamInfo ( 176, "CPM_VWTP_PhysRespIdCon"),
             new ComParamInfo ( 177, "CPM_VWTP_PhysRespIdSetup"),
             new ComParamInfo ( 178, "CPM_VWTP_RecNotReadyCntHandling"),
             new ComParamInfo ( 179, "CPM_VWTP_SndTimeout"),
             new ComParamInfo ( 180, "CPM_VWTP_TE"),
             new ComParamInfo ( 181, "CPM_VWTP_TesterTEDelay"),
             new ComParamInfo ( 182, "CPM_VWTP_TN"),
             new ComParamInfo ( 183, "CPM_VWTP_T1"),
             new ComParamInfo ( 184, "CPM_VWTP_TesterAckDelay"),
             new ComParamInfo ( 185, "CPM_VWTP_T1EcuOverrideHandling"),
             new ComParamInfo ( 186, "CPM_VWTP_T1EcuOverrideValue"),
             new ComParamInfo ( 187, "CPM_VWTP_T2"),
             new ComParamInfo ( 188, "CPM_VWTP_T2EcuOverrideHandling"),
             new ComParamInfo ( 189, "CPM_VWTP_T2EcuOverrideValue"),
             new ComParamInfo ( 190, "CPM_VWTP_T3"),
             new ComParamInfo ( 191, "CPM_VWTP_T3EcuOverrideHandling"),
             new ComParamInfo ( 192, "CPM_VWTP_T3EcuOverrideValue"),
             new ComParamInfo ( 193, "CPM_VWTP_T_CT"),
             new ComParamInfo ( 194, "CPM_VWTP_T_Wait"),
             new ComParamInfo ( 195, "CPM_VWTP_TesterAddr"),
             new ComParamInfo ( 196, "CPM_VW1281_MaxAckBeforeResponse"),
             new ComParamInfo ( 197, "CPM_VW1281_DisableBlockTitleCheck"),
             new ComParamInfo ( 198, "CPM_VW1281_P2Max_SGID"),
             new ComParamInfo ( 199, "CPM_VW1281_MaxNoAck1Ecu"),
             new ComParamInfo ( 200, "CPM_VW1281_MaxNoAck1TG"),
             new ComParamInfo ( 201, "CPM_VW1281_P1Fast"),
             new ComParamInfo ( 202, "CPM_VW1281_P1Slow"),
             new ComParamInfo ( 203, "CPM_VW1281_SpecialCommand"),
             new ComParamInfo ( 204, "CPM_VW1281_GenerateHeader"),
             new ComParamInfo ( 205, "CPM_VW1281_RemoveHeader"),
        };

        /// <summary>
        /// A static mapping table with several adjacent rows per module. The first argument of each
        /// row is the decimal form of that module's type id in ModuleTypeArray, for example 517 is
        /// 0x205 and 540 is 0x21C. The table is not sorted by that number.
        /// </summary>
        public static TCablePinMapping[] CablePinMapArray =
        {
            // PDU_CABLE_PINMAPPING_ENTRY EDIC ( EDICcard2/EDICNet/EDICpci/EDICUsb/EDICblue
            new TCablePinMapping (517, "EDICpci", 14, 06),  
            new TCablePinMapping (517, "EDICpci",  1, 14),
            new TCablePinMapping (517, "EDICpci",  5, 15),
            new TCablePinMapping (517, "EDICpci",  6, 07),
            
            new TCablePinMapping (518, "EDICusb", 14, 06),
            new TCablePinMapping (518, "EDICusb",  1, 14),
            new TCablePinMapping (518, "EDICusb",  5, 15),
            new TCablePinMapping (518, "EDICusb",  6, 07), 
            
            new TCablePinMapping (516, "EDICnet", 14, 06),
            new TCablePinMapping (516, "EDICnet",  1, 14),
            new TCablePinMapping (516, "EDICnet",  5, 15),
            new TCablePinMapping (516, "EDICnet",  6, 07),        
            new TCablePinMapping (516, "EDICnet", 15, 02),            
            new TCablePinMapping (516, "EDICnet",  2, 10),
            
            new TCablePinMapping (513, "EDICcard2", 7, 6),
            new TCablePinMapping (513, "EDICcard2", 8, 14),
            new TCablePinMapping (513, "EDICcard2", 13, 15),
            new TCablePinMapping (513, "EDICcard2", 14, 7),

            new TCablePinMapping (519, "EDICblue", 6, 6),
            new TCablePinMapping (519, "EDICblue", 14, 14),
            new TCablePinMapping (519, "EDICblue", 15, 15),
            new TCablePinMapping (519, "EDICblue", 7, 7),

            // PDU_CABLE_PINMAPPING_ENTRY CAN/..Leaf/MemPro/USBcanII/PCIcan

            new TCablePinMapping (521, "CANcardXL", 17, 17),
            new TCablePinMapping (521, "CANcardXL", 12, 12),

            new TCablePinMapping (522, "CANcaseXL", 17, 17),
            new TCablePinMapping (522, "CANcaseXL", 12, 12),

            new TCablePinMapping (523, "CANboardXL", 17, 17),
            new TCablePinMapping (523, "CANboardXL", 12, 12),

            new TCablePinMapping (524, "CANcard2", 17, 17),
            new TCablePinMapping (524, "CANcard2", 12, 12),

            new TCablePinMapping (525, "CANAC2-pci", 17, 17),
            new TCablePinMapping (525, "CANAC2-pci", 12, 12),

            new TCablePinMapping (526, "CANusb", 17, 17),
            new TCablePinMapping (526, "CANusb", 12, 12),

            new TCablePinMapping (527, "J2534", 6, 6),
            new TCablePinMapping (527, "J2534", 14, 14),
            new TCablePinMapping (527, "J2534", 7, 7),
            new TCablePinMapping (527, "J2534", 15, 15),

            new TCablePinMapping (528, "CANcardX", 17, 17),
            new TCablePinMapping (528, "CANcardX", 12, 12),

            new TCablePinMapping (529, "EDICswt5", 6, 6),
            new TCablePinMapping (529, "EDICswt5", 14, 14),
            new TCablePinMapping (529, "EDICswt5", 15, 15),
            new TCablePinMapping (529, "EDICswt5", 7, 7),

            new TCablePinMapping (530, "EDIC5052", 6, 6),
            new TCablePinMapping (530, "EDIC5052", 14, 14),
            new TCablePinMapping (530, "EDIC5052", 15, 15),
            new TCablePinMapping (530, "EDIC5052", 7, 7),

            new TCablePinMapping (531, "VAS5054", 6, 6),
            new TCablePinMapping (531, "VAS5054", 14, 14),
            new TCablePinMapping (531, "VAS5054", 15, 15),
            new TCablePinMapping (531, "VAS5054", 7, 7),

            new TCablePinMapping (536, "LeafPro_HS", 11, 7),
            new TCablePinMapping (536, "LeafPro_HS", 12, 2),

            new TCablePinMapping (537, "MemPro_HS_HS", 11, 7),
            new TCablePinMapping (537, "MemPro_HS_HS", 12, 2),
            new TCablePinMapping (537, "MemPro_HS_HS", 21, 17),
            new TCablePinMapping (537, "MemPro_HS_HS", 22, 12),

            new TCablePinMapping (538, "USBcanII_HS_LS", 11, 7),
            new TCablePinMapping (538, "USBcanII_HS_LS", 12, 2),
            new TCablePinMapping (538, "USBcanII_HS_LS", 21, 17),
            new TCablePinMapping (538, "USBcanII_HS_LS", 22, 12),

            new TCablePinMapping (539, "PCIcanx_HS_HS", 11, 7),
            new TCablePinMapping (539, "PCIcanx_HS_HS", 12, 2),
            new TCablePinMapping (539, "PCIcanx_HS_HS", 21, 17),
            new TCablePinMapping (539, "PCIcanx_HS_HS", 22, 12),

            new TCablePinMapping (540, "PCIEcan_HS_HS", 11, 7),
            new TCablePinMapping (540, "PCIEcan_HS_HS", 12, 2),
            new TCablePinMapping (540, "PCIEcan_HS_HS", 21, 17),
            new TCablePinMapping (540, "PCIEcan_HS_HS", 22, 12),
        };

    };
}
