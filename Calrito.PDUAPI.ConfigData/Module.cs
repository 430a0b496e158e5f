/*
 * Wraps one MVCI protocol module reached through a D-PDU API interface. Every constructor goes
 * through SetBaseData, which stores the api and log, parses the vendor module name into vendor,
 * name, serial number and J2534 fields, derives the module type, and picks that type's bus table
 * from a static list built once. connect either reuses a prepared ModuleData whose handle is valid
 * or scans GetModuleIds for a matching vendor module name. A handle of uint.MaxValue means no
 * connection, and resource and version queries need a real handle. Dispose disconnects when module
 * data is present, clears it, and logs and swallows a PDUAPIException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;


using Calrito.PDUAPI.Interface;

namespace Calrito.PDUAPI.ConfigData
{
    #region Class : Module

    /// <summary>
    /// Keeps the module identity parsed from the vendor module name separate from the connection
    /// state, which lives in moduleData_ and is cleared on disconnect.
    /// </summary>
    public class Module
        : IDisposable
    {
        #region Constructors and Destructors

        /// <summary>
        /// Validates its arguments and creates a fresh log at the api's current log level. The
        /// module stays unconnected until connect finds it by name.
        /// </summary>
        public Module(
            PDUAPI_IF api,
            string vendorModuleName)
        {
            if (null == api)
            {
                throw (new System.ArgumentNullException("api"));
            }
            if (string.IsNullOrEmpty(vendorModuleName))
            {
                throw (new System.ArgumentException("Undefined module", "vendorModuleName"));
            }

            SetBaseData(api, new PDUAPI_LOG(api.Log.LogLevel), vendorModuleName);
        }

        /// <summary>
        /// Same checks as above, but uses the caller's log as given instead of creating one.
        /// </summary>
        public Module(
            PDUAPI_IF api,
            string vendorModuleName,
            PDUAPI_LOG log)
        {
            if (null == api)
            {
                throw (new System.ArgumentNullException("api"));
            }
            if (string.IsNullOrEmpty(vendorModuleName))
            {
                throw (new System.ArgumentException("Undefined module", "vendorModuleName"));
            }

            SetBaseData(api, log, vendorModuleName);
        }

        /// <summary>
        /// Identity is parsed from the prepared data's VendorModuleName. Keeping moduleData_ lets
        /// connect use its handle directly instead of searching by name.
        /// </summary>
        public Module(
            PDUAPI_IF api,
            ModuleData ModuleData)
        {
            if (null == api)
            {
                throw (new System.ArgumentNullException("api"));
            }
            if (null == ModuleData)
            {
                throw (new System.ArgumentNullException("ModuleData"));
            }

            SetBaseData(api, new PDUAPI_LOG(api.Log.LogLevel), ModuleData.VendorModuleName);
            // Assigned after SetBaseData, so the parsing and bus-table lookup run before any
            // module data is attached.
            moduleData_ = ModuleData;
            vendorAdditionalInfo_ = ModuleData.VendorAdditionalInfo;
        }

        /// <summary>
        /// Re-parses the source's name, then copies its parsed fields over the result. Both
        /// instances share one api, log and ModuleData reference, so disposing either one calls
        /// ModuleDisconnect on the same handle. A null argument throws NullReferenceException.
        /// Cached version data is not copied and is fetched again on demand.
        /// </summary>
        public Module(Module Module)
        {
            SetBaseData(Module.api_, Module.log_, Module.vendorModuleName_);
            moduleData_ = Module.moduleData_;
            vendorName_ = Module.vendorName_;
            name_ = Module.name_;
            serialNumber_ = Module.serialNumber_;
            vendorAdditionalInfo_ = Module.vendorAdditionalInfo_;
        }

        #endregion

        #region Methods and Properties

        #region Properties

        public PDUAPI_IF Api { get { return api_; } }

        /// <summary>
        /// Builds a new list on each call, so callers may change it freely. It is empty when no bus
        /// table matched the module type.
        /// </summary>
        public List<BusInfo> AvailableBusses { get { return ((null == moduleInfo_) || (null == moduleInfo_.busses_)) ? new List<BusInfo>() : new List<BusInfo>(moduleInfo_.busses_.Values); } }

        /// <summary>
        /// uint.MaxValue is the sentinel for "no handle", used both here and by IsConnected and
        /// connect.
        /// </summary>
        public uint hMod { get { return (null == moduleData_) ? uint.MaxValue : moduleData_.hMod; } }

        /// <summary>
        /// Checks only the handle, not ModuleStatus. A prepared ModuleData with a real handle
        /// therefore reads as connected before connect() runs.
        /// </summary>
        public bool IsConnected { get { return (null != moduleData_) && !(uint.MaxValue == moduleData_.hMod); } }

        /// <summary>
        /// The status the D-PDU API reported for the module; not available without its data.
        /// </summary>
        public T_PDU_STATUS ModuleStatus { get { return (null == moduleData_) ? T_PDU_STATUS.PDU_MODST_NOT_AVAIL : moduleData_.ModuleStatus; } }

        public eModuleType Type { get { return type_; } }

        protected string vendorModuleName_ = "";
        protected string vendorName_ = "";
        public string Vendor { get { return vendorName_; } }

        /// <summary>
        /// Once module data is attached, its name takes precedence over the name given at
        /// construction.
        /// </summary>
        public string VendorModuleName { get { return (null != moduleData_) ? moduleData_.VendorModuleName : vendorModuleName_; } }

        protected string name_ = "";
        public string Name { get { return name_; } }

        protected string serialNumber_ = "";
        public string SerialNumber { get { return serialNumber_; } }

        public string EDICName
        {
            get
            {
                // Example: name "EDICusb" with serial "1234" gives "EDICusb <1234>". With an empty
                // serial the result is just the name.
                StringBuilder sb = new StringBuilder(name_);
                if (!string.IsNullOrEmpty(serialNumber_))
                {
                    sb.Append(" <").Append(serialNumber_).Append(">");
                }
                return sb.ToString();
            }
        }

        protected string saeJ2534StandardVersion_ = "";
        /// <summary>
        /// Set by parsing only when the vendor module name contains a "J2534 Standard Version"
        /// entry.
        /// </summary>
        public bool IsJ2534Device { get { return isJ2534Device_; } }

        public string SAEJ2534StandardVersion { get { return saeJ2534StandardVersion_; } }

        protected string vendorAdditionalInfo_ = "";

        #endregion

        #region Public methods

        /// <summary>
        /// <para>Try to connect to a MVCI protocol module.</para>
        /// </summary>
        public void connect()
        {
            try
            {
                // Prepared path: the handle is already known, so only the reported status is
                // checked before connecting.
                if ((null != moduleData_) && !moduleData_.hMod.Equals(uint.MaxValue))
                {
                    log_.Log("Connect a prepared MVCI protocol module.");
                    // Any status other than available stops the prepared path with an exception
                    // carrying the module data.
                    if (!moduleData_.ModuleStatus.Equals(T_PDU_STATUS.PDU_MODST_AVAIL))
                    {
                        throw (new PDUAPIModuleException("Prepared protocol module is not available.", moduleData_));
                    }
                    log_.Log("Prepared protocol module available - try to connect...");
                    api_.ModuleConnect(this.moduleData_.hMod);
                }
                else
                {
                    log_.Log("Get MVCI protocol modules reachable through D-PDU API.");

                    ModuleData foundModule = null;

                    // Linear scan in which the first exact, case-sensitive VendorModuleName match
                    // wins.
                    foreach (ModuleData module in api_.GetModuleIds())
                    {
                        if (vendorModuleName_.Equals(module.VendorModuleName))
                        {
                            foundModule = module;
                            break;
                        }
                    }

                    if (null != foundModule)
                    {
                        // NOT_AVAIL is reported as unavailable. Every other status except AVAIL is
                        // reported as already in use.
                        if ((int)T_PDU_STATUS.PDU_MODST_AVAIL == (int)foundModule.ModuleStatus)
                        {
                            log_.Log("Given protocol module available - try to connect...");
                            api_.ModuleConnect(foundModule.hMod);
                            // Stored only after ModuleConnect returns, so a throwing connect
                            // leaves the module unconnected.
                            moduleData_ = foundModule;
                        }
                        else if ((int)T_PDU_STATUS.PDU_MODST_NOT_AVAIL == (int)foundModule.ModuleStatus)
                        {
                            throw (new PDUAPIModuleException("Given protocol module not available.", foundModule));
                        }
                        else
                        {
                            throw (new PDUAPIModuleException("Given protocol module is already in use. Module status '" + foundModule.ModuleStatus.ToString() + "'", foundModule));
                        }
                    }
                    else
                    {
                        throw (new PDUAPIModuleException("MVCI protocol module not found; requested VendorModuleName := '" + vendorModuleName_ + "'"));
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Called only from Dispose, which ensures moduleData_ is non-null. The finally block drops
        /// the module data even when the API call fails, so a later Dispose does not try again. The
        /// logged exception is still rethrown to Dispose.
        /// </summary>
        private void disconnect()
        {
            log_.Log("Disconnect module '" + name_ + "' SN:" + serialNumber_);
            try
            {
                api_.ModuleDisconnect(moduleData_.hMod);
            }
            catch (PDUAPIException ex)
            {
                log_.Log(ToString() + ": disconnect failed with Exception (" + ex.GetType().ToString() + ") :" + ex.Message);
                throw;
            }
            finally
            {
                moduleData_ = null;
            }
        }

        /// <summary>
        /// <para>Search for available resources of a module (<see cref="hMod"/>) with a given resource data (<c>rscData</c>).</para>
        /// </summary>
        /// <remarks>
        /// <para>As a result a filled array with Resource IDS is returned for the requested resourece.</para>
        /// </remarks>
        /// <param name="rscData">Resource Data to choose resource (channel) to search for.</param>
        /// <returns>An array with resource ids (channel ids) matching the request.</returns>
        public uint[] GetResourceIds(ResourceData rscData)
        {
            // Needs attached module data, otherwise it throws NullReferenceException. Returns the
            // first entry for this module's handle that has at least one id, and null when none
            // does, so callers must check for null.
            foreach (ResourceIdData resourceIdData in api_.GetResourceIds(moduleData_.hMod,
                    rscData))
            {
                if ((resourceIdData.hMod == moduleData_.hMod)&&(0 != resourceIdData.NumIds))
                {
                    log_.Log(ToString() + ":Resource IDs found on Module '" + name_ + "'");
                    return resourceIdData.ResourceIdArray;
                }
            }

            return null;
        }

        public List<string> GetVersionDataList()
        {
            // Version data is cached after the first successful fetch.
            if (null == versionData_)
            {
                // The empty result is not cached, so a call after connecting still fetches real
                // data.
                if (!IsConnected)
                {   // no connection (yet) to the device 
                    return new List<string>();
                }

                versionData_ = new VersionData(api_.GetVersion(moduleData_.hMod));
            }

            return versionData_.GetVersionDataList();
        }

        /// <summary>
        /// <para>Parse the vendor module name, a list of <c>key='value'</c> pairs, to extract the module's description.</para>
        /// </summary>
        /// <param name="vendorModuleName">The vendor module name to parse.</param>
        /// <param name="VendorName">Set from the <c>VendorName</c> entry.</param>
        /// <param name="ModuleName">Set from the <c>ModuleName</c> entry.</param>
        /// <param name="SerialNumber">Set from the <c>SerialNumber</c> entry.</param>
        /// <param name="IsJ2534Device">Set when a <c>J2534 Standard Version</c> entry is present.</param>
        /// <param name="J2534StandardVersion">Set from the <c>J2534 Standard Version</c> entry.</param>
        public static void parseVendorModuleName(string vendorModuleName, ref string VendorName, ref string ModuleName, ref string SerialNumber, ref bool IsJ2534Device, ref string J2534StandardVersion)
        {
            // Group 1 is a run without quotes or equals signs, taken as the key and trimmed later.
            // Group 2 is the text inside single quotes, so values cannot contain a quote. Example:
            // "VendorName='A' ModuleName='EDICusb'" yields the keys "VendorName" and "
            // ModuleName", which trims to "ModuleName".
            Regex regex = new Regex(@"(?<1>[^'=]+)\s*=\s*(?:'(?<2>[^']*)')",
                                    RegexOptions.Compiled | RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match m = null;
            m = regex.Match(vendorModuleName);
            while (m.Success)
            {
                string key = m.Groups[1].Value.Trim();
                string val = m.Groups[2].Value;
                // Every key/value pair found is written to the console.
                Console.WriteLine("'" + key + "' = '" + val + "'");

                // Keys match case-insensitively. Unknown keys are ignored, and a repeated key
                // overwrites the earlier value. Missing keys leave the ref arguments unchanged, so
                // existing field values survive.
                switch (key.ToLower())
                {
                    case "vendorname":
                        VendorName = val;
                        break;
                    case "modulename":
                        ModuleName = val;
                        break;
                    case "serialnumber":
                        SerialNumber = m.Groups[2].Value;
                        break;
                    case "j2534 standard version":
                        IsJ2534Device = true;
                        J2534StandardVersion = m.Groups[2].Value;
                        break;
                    default:
                        break;
                }
                m = m.NextMatch();
            }
        }

        /// <summary>
        /// Fills the instance fields from vendorModuleName_ and derives type_ from the parsed
        /// module name.
        /// </summary>
        protected void parseVendorModuleName()
        {
            parseVendorModuleName(vendorModuleName_, ref vendorName_, ref name_, ref serialNumber_, ref isJ2534Device_, ref saeJ2534StandardVersion_);

            // An exact, case-sensitive enum member name is tried first. The three names below
            // contain characters no enum member can, so they are mapped explicitly. Any other name
            // leaves type_ unchanged.
            if (Enum.IsDefined(typeof(eModuleType), name_))
            {
                type_ = (eModuleType) Enum.Parse(typeof(eModuleType), name_);
            }
            else if (name_ == "CAN-AC2-PCI")
            {
                type_ = eModuleType.CAN_AC2_PCI;
            }
            else if (name_ == "CAN-PROx-PCIe")
            {
                type_ = eModuleType.CAN_PROx_PCIe;
            }
            else if (name_ == "CANpro USB")
            {
                type_ = eModuleType.CANpro_USB;
            }
        }

        /// <summary>
        /// Order matters: the name must be parsed before the type can select a bus table. The
        /// tables must exist before the lookup. If no table matches, moduleInfo_ stays null and
        /// AvailableBusses is empty.
        /// </summary>
        protected void SetBaseData(PDUAPI_IF api, PDUAPI_LOG log, string vendorModuleName)
        {
            api_ = api;
            log_ = log;

            vendorModuleName_ = vendorModuleName;
            this.parseVendorModuleName();

            PrepareModuleInformation();
            foreach(ModuleInfo info in moduleInfos_)
            {
                if (info.type_.Equals(type_))
                {
                    moduleInfo_ = info;
                    break;
                }
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Pairs a module type with its buses, keyed by bus name.
        /// </summary>
        protected class ModuleInfo
        {
            internal eModuleType type_;
            internal Dictionary<string, BusInfo> busses_;

            internal ModuleInfo(eModuleType Type, Dictionary<string, BusInfo> Busses)
            {
                type_ = Type;
                // Takes its own copy of the dictionary. PrepareModuleInformation reuses and clears
                // one dictionary between groups, so without this copy every earlier entry would
                // end up empty.
                busses_ = new Dictionary<string, BusInfo>(Busses);
            }
        }

        /// <summary>
        /// Static and shared by all instances. It is filled once, on the first SetBaseData, and
        /// never rebuilt.
        /// </summary>
        protected static List<ModuleInfo> moduleInfos_ = new List<ModuleInfo>();

        protected PDUAPI_IF api_;
        protected ModuleData moduleData_;
        protected VersionData versionData_;

        protected ModuleInfo moduleInfo_;
        protected eModuleType type_;
        protected bool isJ2534Device_ = false;

        protected PDUAPI_LOG log_;

        protected static void PrepareModuleInformation()
        {
            // Builds the tables only while the list is empty, so later instances reuse them.
            if (0 >= moduleInfos_.Count)
            {
                Dictionary<string, BusInfo> Busses = new Dictionary<string, BusInfo>();

                // Each entry gives the bus name, the D-PDU bus type string, readable pinning text
                // and two pin numbers. Where the text names a single pin, the second number is 0,
                // as in the K line below.
                AddBusInfoEntry(ref Busses, "CAN HS", "ISO_11898_2_DWCAN", "Pins 6 & 14", 6, 14);
                AddBusInfoEntry(ref Busses, "CAN LS", "ISO_11898_3_DWFTCAN", "Pins 8 & 9", 8, 9);
                AddBusInfoEntry(ref Busses, "K & L", "ISO_9141_2_UART", "Pins 7 & 15", 7, 15);
                AddBusInfoEntry(ref Busses, "K", "ISO_9141_2_UART", "Pin 7", 7, 0);
                // These three types share one table. Each ModuleInfo still holds its own copy of
                // it.
                moduleInfos_.Add(new ModuleInfo(eModuleType.EDICblue, Busses));
                moduleInfos_.Add(new ModuleInfo(eModuleType.VAS5054, Busses));
                moduleInfos_.Add(new ModuleInfo(eModuleType.VAS5055, Busses));

                // Clearing is harmless because the ModuleInfo objects added above already copied
                // the entries.
                Busses.Clear();
                AddBusInfoEntry(ref Busses, "CAN HS 1 - DHSC, DLSC, HLSC", "ISO_11898_2_DWCAN", "", 1, 2);
                AddBusInfoEntry(ref Busses, "CAN HS 2 - DHSC, DLSC, HLSC", "ISO_11898_2_DWCAN", "", 3, 4);
                AddBusInfoEntry(ref Busses, "CAN HS 1 - FZIF", "ISO_11898_2_DWCAN", "Pins 6 & 14", 6, 14);
                AddBusInfoEntry(ref Busses, "CAN LS 1 - DHSC, DLSC, HLSC", "ISO_11898_3_DWFTCAN", "", 1, 2);
                AddBusInfoEntry(ref Busses, "CAN LS 2 - DHSC, DLSC, HLSC", "ISO_11898_3_DWFTCAN", "", 3, 4);
                AddBusInfoEntry(ref Busses, "CAN LS 1 - FZIF ", "ISO_11898_3_DWFTCAN", "Pins 9 & 10", 9, 10);
                AddBusInfoEntry(ref Busses, "K & L - FZIF", "ISO_9141_2_UART", "Pins 7 & 15", 7, 15);
                AddBusInfoEntry(ref Busses, "K - FZIF", "ISO_9141_2_UART", "Pin 7", 7, 0);
                moduleInfos_.Add(new ModuleInfo(eModuleType.EDICcard2, Busses));

                Busses.Clear();
                AddBusInfoEntry(ref Busses, "CAN HS 1", "ISO_11898_2_DWCAN", "Pins 6 & 14", 6, 14);
                AddBusInfoEntry(ref Busses, "CAN HS 2", "ISO_11898_2_DWCAN", "Pins 8 & 9", 8, 9);
                AddBusInfoEntry(ref Busses, "CAN LS", "ISO_11898_3_DWFTCAN", "Pins 6 & 14", 6, 14);
                AddBusInfoEntry(ref Busses, "K & L", "ISO_9141_2_UART", "Pins 7 & 15", 7, 15);
                AddBusInfoEntry(ref Busses, "K", "ISO_9141_2_UART", "Pin 7", 7, 0);
                moduleInfos_.Add(new ModuleInfo(eModuleType.EDICusb, Busses));
                moduleInfos_.Add(new ModuleInfo(eModuleType.EDICpci, Busses));

                Busses.Clear();
                AddBusInfoEntry(ref Busses, "CAN HS 1", "ISO_11898_2_DWCAN", "Pins 6 & 14", 6, 14);
                AddBusInfoEntry(ref Busses, "CAN HS 2", "ISO_11898_2_DWCAN", "Pins 8 & 9", 8, 9);
                AddBusInfoEntry(ref Busses, "CAN LS", "ISO_11898_3_DWFTCAN", "Pins 6 & 14", 6, 14);
                AddBusInfoEntry(ref Busses, "K & L", "ISO_9141_2_UART", "Pins 7 & 15", 7, 15);
                AddBusInfoEntry(ref Busses, "K", "ISO_9141_2_UART", "Pin 7", 7, 0);
                moduleInfos_.Add(new ModuleInfo(eModuleType.EDICwlan, Busses));

                Busses.Clear();
                AddBusInfoEntry(ref Busses, "CAN HS 1", "ISO_11898_2_DWCAN", "", 1, 2);
                AddBusInfoEntry(ref Busses, "CAN HS 2", "ISO_11898_2_DWCAN", "", 3, 4);
                AddBusInfoEntry(ref Busses, "CAN LS 1", "ISO_11898_3_DWFTCAN", "", 1, 2);
                AddBusInfoEntry(ref Busses, "CAN LS 2", "ISO_11898_3_DWFTCAN", "", 3, 4);
                // Entries here have empty pinning text but still carry pin numbers.
                moduleInfos_.Add(new ModuleInfo(eModuleType.CANcard2, Busses));
                moduleInfos_.Add(new ModuleInfo(eModuleType.CAN_AC2_PCI, Busses));
                moduleInfos_.Add(new ModuleInfo(eModuleType.CAN_PROx_PCIe, Busses));

                Busses.Clear();
                AddBusInfoEntry(ref Busses, "CAN HS 1", "ISO_11898_2_DWCAN", "", 1, 2);
                AddBusInfoEntry(ref Busses, "CAN LS 1", "ISO_11898_3_DWFTCAN", "", 1, 2);
                moduleInfos_.Add(new ModuleInfo(eModuleType.CANusb, Busses));
                moduleInfos_.Add(new ModuleInfo(eModuleType.CANpro_USB, Busses));
            }
        }

        /// <summary>
        /// The bus name doubles as the dictionary key. A duplicate name within one group makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        private static void AddBusInfoEntry(ref Dictionary<string, BusInfo> entries, string BusName, string BusType, string Pinning, uint Pin1, uint Pin2)
        {
            entries.Add(BusName, new BusInfo(BusName, BusType, new PinInfo(Pinning, Pin1, Pin2)));
        }
        #endregion

        #region IDisposable Member

        /// <summary>
        /// Suppresses finalization after the one explicit clean-up.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Disconnects only on the first call and only while module data is attached. A
        /// PDUAPIException from disconnect is logged and swallowed. Any other exception propagates
        /// before disposed is set.
        /// </summary>
        protected void Dispose(Boolean disposing)
        {
            if (!disposed && (null != moduleData_))
            {
                try
                {
                    disconnect();
                }
                catch (PDUAPIException ex)
                {
                    log_.Log(ToString() + ": Dispose catched PDUApiException : " + ex.Message);
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Stops a second Dispose from disconnecting again.
        /// </summary>
        protected bool disposed = false;

        #endregion

    }

    #endregion

}
