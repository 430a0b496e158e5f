/*
 * Finds VCIs on a timer over UDP and USB, keeps a list of known devices and reports devices that
 * come, change or go through DevicesUpdated. It also drives one open connection at a time to a
 * chosen device. Once OpenConnection succeeds, connection_ and fileHandling_ serve the parameter,
 * file, firmware and resident block-sequencer calls, so those calls need an open connection first.
 * File calls work relative to the handler's current directory, and files they open are kept by
 * full path until CloseFile, CloseConnection or Reconnect closes them. Scan state, device lists,
 * manual IPs and virtual servers are guarded by lock_, and the scan update is raised outside it;
 * connection, firmware and virtual-server failures go to the error delegate as a code and an
 * operation key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;
using PriviNor.ConnectionHandling;
using PriviNor.ConnectionHandling.Scan;
using PriviNor.FileHandling;
using PriviNor.FirmwareHandling;
using PriviNor.ParameterHandling;
using PriviNor.Utilities;
using FileComfort = PriviNor.FileHandling.Comfort;
using FirmwareComfort = PriviNor.FirmwareHandling.Comfort;
using VciFile = PriviNor.FileHandling.File;

namespace InterfaceCommunications.ELDAVAN
{
    /// <summary>
    /// ConnectionAssistant's interface communication with the ELDAVAN VCIs, through the PriviNor
    /// wrappers: scanning, one open connection at a time with its parameters, files, firmware and
    /// resident block-sequencer file, and the servers of virtual VCIs.
    /// </summary>
    public class PriviNor2 : IInterfaceCommunication
    {
        /// <summary>
        /// The numbers of the errors reported through the error delegate, with the Languages.xml key
        /// of the operation (mitarixMsg.xml holds their texts).
        /// </summary>
        public const int ErrorConnection = 1001;
        public const int ErrorFirmwareImage = 1002;
        public const int ErrorFirmwareFlash = 1003;
        public const int ErrorVirtualServer = 1004;

        /// <summary>
        /// Period of the scan timer; the first scan runs at once because the timer is started with
        /// a due time of 0.
        /// </summary>
        const int ScanIntervalMs = 2000;

        /// <summary>
        /// Taken both by callers and by the timer's thread-pool ticks, so scan fields, device
        /// lists, manual IPs, virtual servers and the connection fields are never swapped while
        /// another thread reads them under it.
        /// </summary>
        readonly object lock_ = new object();
        /// <summary>
        /// Devices found by scans; Devices hands out a copy taken under the lock, so callers never
        /// iterate this list while a scan edits it.
        /// </summary>
        readonly List<IDevice> devices_ = new List<IDevice>();
        /// <summary>
        /// Devices that OpenConnection has opened; CloseConnection does not remove them, and a
        /// device is added only once.
        /// </summary>
        readonly List<IDevice> connectedDevices_ = new List<IDevice>();
        /// <summary>
        /// Manual IPs outlive a scan; StartScanForDevices hands them all to a new UDP scanner when
        /// manualIpScan is set.
        /// </summary>
        readonly HashSet<string> manualIps_ = new HashSet<string>();
        readonly Dictionary<IDevice, UDPServer> virtualServers_ = new Dictionary<IDevice, UDPServer>();
        /// <summary>
        /// Keyed by FullPath, so each path has at most one open handle; OpenFile and WriteFile
        /// close an earlier handle for the same path before storing a new one.
        /// </summary>
        readonly Dictionary<string, VciFile> openFiles_ = new Dictionary<string, VciFile>();
        // the open files that OpenFile opened for reading
        readonly HashSet<string> readFiles_ = new HashSet<string>();
        /// <summary>
        /// Nested SaveCurrentDir calls are undone by RestoreCurrentDir in reverse order.
        /// </summary>
        readonly Stack<string> savedDirectories_ = new Stack<string>();

        UDPScanner udpScanner_;
        USBScanner usbScanner_;
        /// <summary>
        /// The scan service the timer belongs to; Scan compares its captured service with this one,
        /// so a tick from a stopped or replaced scan does nothing.
        /// </summary>
        VCIScanService scanService_;
        Timer scanTimer_;
        bool manualIpScan_;
        /// <summary>
        /// False until the first result after StartScanForDevices has been turned into an update.
        /// </summary>
        bool scanReported_;
        /// <summary>
        /// The update built by OnDeviceInformationUpdated and not yet raised; Scan takes it and
        /// clears it, so each update is raised at most once.
        /// </summary>
        DevicesUpdatedEventArgs update_;

        Connection connection_;
        VCI connectedDevice_;
        FileHandling fileHandling_;
        /// <summary>
        /// Passed to every Connect, by OpenConnection and by Reconnect alike.
        /// </summary>
        bool unlockDevice_;
        /// <summary>
        /// The delegates default to no-ops, so progress and errors can be reported before any
        /// delegate is set.
        /// </summary>
        Action<double, string> setProgress_ = (progress, text) => { };
        Action<int, string> setError_ = (code, message) => { };

        public event EventHandler<DevicesUpdatedEventArgs> DevicesUpdated;

        public List<IDevice> Devices
        {
            get { lock (lock_) { return new List<IDevice>(devices_); } }
        }

        #region Scan

        /// <summary>
        /// Scans every few seconds over UDP (TCP connections; with manualIpScan also the manual
        /// IPs) and/or USB, until StopScanForDevices.
        /// </summary>
        public void StartScanForDevices(HashSet<DeviceConnectionType> connections, bool manualIpScan)
        {
            // Disposes any earlier timer, service and scanners first, so only one scan runs at a
            // time.
            StopScanForDevices();
            List<IScanner> scanners = new List<IScanner>();
            lock (lock_)
            {
                manualIpScan_ = manualIpScan;
                scanReported_ = false;
                if (connections.Contains(DeviceConnectionType.TCP))
                {
                    udpScanner_ = new UDPScanner();
                    if (manualIpScan)
                    {
                        foreach (string ip in manualIps_)
                        {
                            udpScanner_.AddScanAddress(ip);
                        }
                    }
                    scanners.Add(udpScanner_);
                }
                if (connections.Contains(DeviceConnectionType.USB))
                {
                    usbScanner_ = new USBScanner();
                    scanners.Add(usbScanner_);
                }
                scanService_ = new VCIScanService(scanners.ToArray());
                // Every MappedProperties value is requested from each scan; each MappedProperty
                // wrapper lives only for its AddPropertyToAquire call.
                foreach (MappedProperties property in Enum.GetValues(typeof(MappedProperties)))
                {
                    using (MappedProperty mappedProperty = new MappedProperty(property))
                    {
                        scanService_.AddPropertyToAquire(mappedProperty);
                    }
                }
                scanService_.DeviceInformationUpdated += OnDeviceInformationUpdated;
                // The local copy is what the timer's lambda captures, so each tick knows which
                // service it was started for.
                VCIScanService service = scanService_;
                // Ticks run on thread-pool threads every ScanIntervalMs until StopScanForDevices
                // disposes the timer.
                scanTimer_ = new Timer(state => Scan(service), null, 0, ScanIntervalMs);
            }
        }

        /// <summary>
        /// One scan; its update is reported outside the lock, so that handlers may call back.
        /// </summary>
        void Scan(VCIScanService service)
        {
            DevicesUpdatedEventArgs update;
            lock (lock_)
            {
                // After StopScanForDevices scanService_ is null, and after a restart it is a new
                // object, so a late tick of the old timer returns here.
                if (service != scanService_)
                {
                    return;
                }
                service.Scan();
                // The pending update is taken and cleared inside the lock, then raised outside it.
                update = update_;
                update_ = null;
            }
            // Copying the handler first means an unsubscribe between the null check and the call
            // cannot leave a null delegate to invoke.
            EventHandler<DevicesUpdatedEventArgs> handler = DevicesUpdated;
            if (update != null && handler != null)
            {
                handler(this, update);
            }
        }

        public void StopScanForDevices()
        {
            lock (lock_)
            {
                if (scanTimer_ != null)
                {
                    scanTimer_.Dispose();
                    scanService_.Dispose();
                    scanTimer_ = null;
                    scanService_ = null;
                }
                if (udpScanner_ != null)
                {
                    udpScanner_.Dispose();
                    udpScanner_ = null;
                }
                if (usbScanner_ != null)
                {
                    usbScanner_.Dispose();
                    usbScanner_ = null;
                }
            }
        }

        /// <summary>
        /// Turns a scan's result into the devices. The first result after StartScanForDevices is
        /// reported whole (as new devices), later ones only when devices come, change or go.
        /// </summary>
        void OnDeviceInformationUpdated(object sender, DeviceInformationUpdatedEventArgs e)
        {
            // Worked example: devices_ holds serials 2 and 3, and the first result after start
            // lists 1 and 2. Serial 1 is added and reported as new, 2 is reported as new too
            // because scanReported_ is still false, and 3 is marked unavailable, removed and
            // reported as gone. Later results only report new serials, changed hardware and
            // e.RemovedDevices.
            List<IDevice> newDevices = new List<IDevice>();
            List<IDevice> changedDevices = new List<IDevice>();
            List<IDevice> oldDevices = new List<IDevice>();
            foreach (VCIDeviceInformation info in e.Devices)
            {
                // A fresh VCI is built for every scanned device, but it is kept only when its
                // serial number is not yet known; otherwise it only serves for comparison.
                VCI scanned = ToDevice(info);
                IDevice known = devices_.FindNonVirtualDevice(info.SerialNumber);
                if (known == null)
                {
                    devices_.Add(scanned);
                    newDevices.Add(scanned);
                    continue;
                }
                // A changed device is updated in place, so callers holding the known object see
                // the new hardware state.
                if (HardwareChanged(known, scanned))
                {
                    known.UpdateHardwareParameter(scanned);
                    changedDevices.Add(known);
                }
                if (!scanReported_)
                {
                    newDevices.Add(known);
                }
            }
            // the first result also ends the devices an earlier scan found and this one doesn't
            IEnumerable<uint> gone = scanReported_ ? e.RemovedDevices.Select(d => d.SerialNumber)
                : devices_.Select(d => d.SerialNumber).Where(s => !e.Devices.Any(d => d.SerialNumber == s)).ToList();
            // The first result's list of gone serials is built with ToList because the loop
            // removes from devices_, which a lazy query over that same list could not survive.
            foreach (uint serialNumber in gone)
            {
                IDevice known = devices_.FindNonVirtualDevice(serialNumber);
                if (known != null)
                {
                    known.Available = false;
                    devices_.Remove(known);
                    oldDevices.Add(known);
                }
            }
            // The first result is always reported, even when every list is empty, so listeners get
            // an initial state; later results are reported only when something happened.
            if (!scanReported_ || newDevices.Count + changedDevices.Count + oldDevices.Count > 0)
            {
                scanReported_ = true;
                // Except keeps a device that is both new and changed out of the changed list; an
                // update that Scan has not yet taken is replaced here.
                update_ = new DevicesUpdatedEventArgs(newDevices, changedDevices.Except(newDevices).ToList(), oldDevices);
            }
        }

        /// <summary>
        /// Whether the device came up, or its user or one of its connections' availability changed.
        /// </summary>
        static bool HardwareChanged(IDevice known, IDevice scanned)
        {
            // For each connection type the known device has, its availability is compared with
            // whether the scan lists that type. Example: known USB and TCP both available, scan
            // shows only TCP: USB gives true against false, so the hardware counts as changed.
            return known.ConnectedTo != scanned.ConnectedTo || !known.Available
                || known.Connections.Any(k => k.IsAvailable != scanned.Connections.Any(c => c.ConnectionType == k.ConnectionType));
        }

        static VCI ToDevice(VCIDeviceInformation info)
        {
            VCI device = new VCI
            {
                SerialNumber = info.SerialNumber,
                Name = info.Name,
                HardwareType = ToHardwareType(info.HardwareType),
                Available = true,
                IsVisible = true,
                ConnectedTo = info.ConnectedTo,
            };
            foreach (VCIConnectionInformation connection in info.Connections)
            {
                // Any connection type other than USB is taken as TCP with the scanned address and
                // port.
                device.Connections.Add(connection.Type == ConnectionType.USB
                    ? (IDeviceConnection)new UsbConnection { IsAvailable = true }
                    : new TcpConnection { IP = connection.Address, Port = connection.Port, IsAvailable = true });
            }
            if (device.Connections.Count > 0)
            {
                // The first connection is preselected, and OpenConnection uses the selected one.
                device.Connections[0].IsSelected = true;
            }
            SetInterfaceInformation(device, info);
            return device;
        }

        static DeviceHardwareType ToHardwareType(string hardwareType)
        {
            // Matching ignores case; null or an unknown name gives Unspecified.
            switch ((hardwareType ?? "").ToLowerInvariant())
            {
                case "hsl": return DeviceHardwareType.HSL;
                case "hsx": return DeviceHardwareType.HSX;
                case "hsc": return DeviceHardwareType.HSC;
                case "vining_1000": return DeviceHardwareType.VINing_1000;
                case "vining_2000": return DeviceHardwareType.VINing_2000;
                default: return DeviceHardwareType.Unspecified;
            }
        }

        static void SetInterfaceInformation(IDevice device, VCIDeviceInformation info)
        {
            device.SetInterfaceInformation("FirmwareVersion", info.FirmwareVersion);
            device.SetInterfaceInformation("BootLoaderVersion", info.BootLoaderVersion);
            device.SetInterfaceInformation("Description", info.Description);
        }

        /// <summary>
        /// The IPv4 broadcast addresses of this machine's networks.
        /// </summary>
        public List<string> GetBroadcastIps()
        {
            List<string> ips = new List<string>();
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus != OperationalStatus.Down))
            {
                foreach (UnicastIPAddressInformation address in networkInterface.GetIPProperties().UnicastAddresses)
                {
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork && address.IPv4Mask != null)
                    {
                        byte[] ip = address.Address.GetAddressBytes();
                        byte[] mask = address.IPv4Mask.GetAddressBytes();
                        ips.Add(string.Join(".", ip.Select((b, i) => (b | ~mask[i] & 0xff).ToString(CultureInfo.InvariantCulture)).ToArray()));
                    }
                }
            }
            // Several addresses on the same network yield the same broadcast address, hence
            // Distinct.
            return ips.Distinct().ToList();
        }

        public void AddManualIp(string ip)
        {
            lock (lock_)
            {
                // A new IP reaches the running scan only when manual IP scanning is on and a UDP
                // scanner exists; otherwise it is used by the next StartScanForDevices with
                // manualIpScan.
                if (manualIps_.Add(ip) && manualIpScan_ && udpScanner_ != null)
                {
                    udpScanner_.AddScanAddress(ip);
                }
            }
        }

        public void RemoveManualIp(string ip)
        {
            lock (lock_)
            {
                // Removal only affects later scans; a running UDP scanner keeps the address it was
                // given.
                manualIps_.Remove(ip);
            }
        }

        public bool IsManualIpRegistered(string ip)
        {
            lock (lock_)
            {
                return manualIps_.Contains(ip);
            }
        }

        #endregion

        #region Connection

        public List<IDevice> GetConnectedDevices()
        {
            lock (lock_)
            {
                return new List<IDevice>(connectedDevices_);
            }
        }

        /// <summary>
        /// Asks the native layer for the API's licence.
        /// </summary>
        public bool SetLicense()
        {
            return PriviNor.Utilities.Utilities.SetLicense();
        }

        public void SetUnlockDevice(bool value)
        {
            unlockDevice_ = value;
        }

        /// <summary>
        /// Opens a connection to the device over its selected connection (else its first),
        /// closing an open one first.
        /// </summary>
        public bool OpenConnection(IDevice device)
        {
            // Only one connection is held, so any open one is closed, with its open files, before
            // a new one is tried.
            CloseConnection();
            // Falls back to the first connection when none is selected; a device without
            // connections gives false.
            IDeviceConnection selected = device.Connections.FirstOrDefault(c => c.IsSelected) ?? device.Connections.FirstOrDefault();
            if (selected == null)
            {
                return false;
            }
            TcpConnection tcp = selected as TcpConnection;
            // For USB the address is empty and the port 0; for TCP they come from the selected
            // TcpConnection.
            Connection connection = new Connection(device.SerialNumber, new VCIConnectionInformation
            {
                Type = selected.ConnectionType == DeviceConnectionType.USB ? ConnectionType.USB : ConnectionType.TCP,
                Address = tcp != null ? tcp.IP : "",
                Port = tcp != null ? tcp.Port : (ushort)0,
            });
            // Connecting happens before the lock is taken, so a slow connect does not hold up scan
            // ticks.
            if (!connection.Connect(unlockDevice_))
            {
                // A failed connection is disposed and the fields stay empty, since the previous
                // connection has already been closed.
                connection.Dispose();
                setError_(ErrorConnection, "Connecting");
                return false;
            }
            lock (lock_)
            {
                connection_ = connection;
                connectedDevice_ = device as VCI;
                fileHandling_ = new FileHandling(connection);
                if (!connectedDevices_.Contains(device))
                {
                    connectedDevices_.Add(device);
                }
            }
            // Devices that are not VCI objects are connected but not marked with this machine's
            // name.
            if (connectedDevice_ != null)
            {
                connectedDevice_.ConnectedTo = Environment.MachineName;
            }
            return true;
        }

        public bool CloseConnection()
        {
            lock (lock_)
            {
                if (connection_ == null)
                {
                    return false;
                }
                // Files opened through the file handler are closed before the handler and then the
                // connection are disposed.
                CloseFiles();
                fileHandling_.Dispose();
                connection_.Dispose();
                if (connectedDevice_ != null)
                {
                    connectedDevice_.ConnectedTo = null;
                }
                connection_ = null;
                connectedDevice_ = null;
                fileHandling_ = null;
                return true;
            }
        }

        public bool IsConnected
        {
            get { return connection_ != null && connection_.IsConnected; }
        }

        /// <summary>
        /// Reads firmware and boot loader versions and the description of the connected device.
        /// </summary>
        public void ReadInterfaceInfo(IDevice device)
        {
            // Needs an open connection; the read values are stored on the given device under fixed
            // keys.
            SetInterfaceInformation(device, connection_.ReadDeviceInformation());
        }

        /// <summary>
        /// Restarts the connected device and connects to it again.
        /// </summary>
        public bool ResetAndReconnect()
        {
            // Without a connection, or when the reset fails, no reconnect is tried.
            if (connection_ == null || !connection_.ResetDevice())
            {
                return false;
            }
            return Reconnect();
        }

        bool Reconnect()
        {
            lock (lock_)
            {
                // The same Connection object is connected again; open files and the file handler
                // are dropped first, and a new handler is built on the connection afterwards.
                CloseFiles();
                fileHandling_.Dispose();
                if (!connection_.Connect(unlockDevice_))
                {
                    setError_(ErrorConnection, "Connecting");
                    return false;
                }
                fileHandling_ = new FileHandling(connection_);
                return true;
            }
        }

        public void SetProgressDelegate(Action<double, string> setProgress)
        {
            setProgress_ = setProgress;
        }

        public void SetErrorDelegate(Action<int, string> setError)
        {
            setError_ = setError;
        }

        #endregion

        #region Parameters

        public List<DeviceParameter> ReadAvailableParameters()
        {
            // A new ParameterHandling is made for each call and disposed after it.
            using (ParameterHandling parameters = new ParameterHandling(connection_))
            {
                // The casts carry the wrapper's type and attribute numbers straight into
                // ParameterType and ParameterAttribute, and ArrayLength and the value-list count
                // are narrowed to ushort and byte.
                return parameters.ReadParameters().Select(p => new DeviceParameter
                {
                    PID = p.Id,
                    Type = (ParameterType)p.Type,
                    ArrayLength = (ushort)p.ArrayLength,
                    Attribute = (ParameterAttribute)p.Attribute,
                    MinValue = p.MinValue,
                    MaxValue = p.MaxValue,
                    OnlyUseValuesFromList = p.OnlyUseValuesFromList,
                    NrOfValueListEntries = (byte)p.ValueList.Length,
                    ValueList = p.ValueList,
                    DefaultValueList = p.DefaultValues,
                    Values = p.Values,
                    Size = p.Size,
                }).ToList();
            }
        }

        /// <summary>
        /// Writes the parameter's values, converted to the parameter's type.
        /// </summary>
        public bool WriteParameter(uint paramId, DeviceParameter parameter)
        {
            using (ParameterHandling parameters = new ParameterHandling(connection_))
            {
                // The parameter's current definition is read back from the device; an unknown id
                // or null values give false without writing.
                VCIParameter target = parameters.ReadParameters().FirstOrDefault(p => p.Id == paramId);
                if (target == null || parameter.Values == null)
                {
                    return false;
                }
                // The target type is that of the first default or current value. Example: with int
                // values, a string "5" becomes the int 5; byte arrays pass unchanged, and with no
                // values at all nothing is converted.
                Type type = target.DefaultValues.Concat(target.Values).Select(v => v.GetType()).FirstOrDefault();
                target.Values = parameter.Values.Select(v => (type == null || v is byte[]) ? v : Convert.ChangeType(v, type, CultureInfo.InvariantCulture)).ToArray();
                return parameters.WriteParameter(target);
            }
        }

        #endregion

        #region Files

        public string RootDir
        {
            get { return "/"; }
        }

        public DirectoryEntry RootDirEntry
        {
            get { return DeviceDirectoryEntry.CreateDeviceDirectoryEntry("/", "", DirectoryEntryType.Directory); }
        }

        string CurrentPath
        {
            get
            {
                string current = fileHandling_.CurrentDirectory;
                // Ensures a trailing slash so that path plus name forms a full path, e.g. "/log"
                // becomes "/log/".
                return current.EndsWith("/") ? current : current + "/";
            }
        }

        public List<DirectoryEntry> ReadEntries()
        {
            string path = CurrentPath;
            // Every entry gets the current directory as its path; Directory objects map to
            // Directory, anything else to File.
            return fileHandling_.ReadDirectory().Select(e => (DirectoryEntry)DeviceDirectoryEntry.CreateDeviceDirectoryEntry(
                e.Name, path, e is PriviNor.FileHandling.Directory ? DirectoryEntryType.Directory : DirectoryEntryType.File, e.Size)).ToList();
        }

        public bool ChangeDir(string name)
        {
            return fileHandling_.ChangeDirectory(name);
        }

        public void SaveCurrentDir()
        {
            savedDirectories_.Push(fileHandling_.CurrentDirectory);
        }

        public void RestoreCurrentDir()
        {
            // With nothing saved, the current directory stays as it is.
            if (savedDirectories_.Count > 0)
            {
                fileHandling_.ChangeDirectory(savedDirectories_.Pop());
            }
        }

        public DirectoryEntry CreateDir(string name)
        {
            // A null result from the handler means the directory was not created, and null is
            // returned.
            return fileHandling_.CreateDirectory(name) == null ? null : DeviceDirectoryEntry.CreateDeviceDirectoryEntry(name, CurrentPath, DirectoryEntryType.Directory);
        }

        /// <summary>
        /// Creates an empty file, open for WriteFile until CloseFile.
        /// </summary>
        public DirectoryEntry CreateFile(string name)
        {
            DeviceDirectoryEntry entry = DeviceDirectoryEntry.CreateDeviceDirectoryEntry(name, CurrentPath, DirectoryEntryType.File);
            VciFile file = fileHandling_.CreateFile(entry.FullPath);
            if (file == null)
            {
                return null;
            }
            // Kept open under its full path so WriteFile writes through this handle instead of
            // opening the file again.
            openFiles_[entry.FullPath] = file;
            return entry;
        }

        public bool DeleteFile(string name)
        {
            return fileHandling_.DeleteFile(name);
        }

        public bool DeleteDir(string name)
        {
            return fileHandling_.DeleteDirectory(name);
        }

        /// <summary>
        /// The file's content; it stays open until CloseFile.
        /// </summary>
        public Stream OpenFile(DirectoryEntry entry)
        {
            // The cast needs a DeviceDirectoryEntry; any other DirectoryEntry throws
            // InvalidCastException.
            string path = ((DeviceDirectoryEntry)entry).FullPath;
            VciFile file = fileHandling_.OpenFile(path, PriviNor.FileHandling.FileMode.FILEMODE_READ);
            if (file == null)
            {
                return null;
            }
            // Only after a successful open is any earlier handle for the same path closed, before
            // the new one replaces it.
            CloseFile(entry);
            openFiles_[path] = file;
            readFiles_.Add(path);
            // The whole file is copied into memory and the stream is rewound for the caller; the
            // device handle stays open until CloseFile.
            MemoryStream content = new MemoryStream();
            byte[] buffer = new byte[4096];
            int read;
            while ((read = file.Read(buffer, buffer.Length)) > 0)
            {
                content.Write(buffer, 0, read);
            }
            content.Position = 0;
            return content;
        }

        /// <summary>
        /// Writes the whole stream into the file, which is created (or emptied) unless CreateFile
        /// opened it; it is in the VCI's file system after CloseFile.
        /// </summary>
        public bool WriteFile(DirectoryEntry file, Stream toWrite)
        {
            string path = ((DeviceDirectoryEntry)file).FullPath;
            VciFile vciFile;
            // A handle opened for reading cannot be written, so it is closed and the file opened
            // in write mode. Example: after OpenFile, WriteFile on the same entry reopens it,
            // while after CreateFile the created handle is used.
            if (!openFiles_.TryGetValue(path, out vciFile) || readFiles_.Contains(path))
            {
                CloseFile(file);
                vciFile = fileHandling_.OpenFile(path, PriviNor.FileHandling.FileMode.FILEMODE_WRITE);
                if (vciFile == null)
                {
                    return false;
                }
                openFiles_[path] = vciFile;
            }
            // A seekable stream is written from its start; a non-seekable one from its current
            // position.
            if (toWrite.CanSeek)
            {
                toWrite.Position = 0;
            }
            byte[] buffer = new byte[4096];
            int read;
            while ((read = toWrite.Read(buffer, 0, buffer.Length)) > 0)
            {
                // A short write returns false and leaves the file open until CloseFile.
                if (vciFile.Write(buffer, read) != read)
                {
                    return false;
                }
            }
            return true;
        }

        public bool CloseFile(DirectoryEntry entry)
        {
            string path = ((DeviceDirectoryEntry)entry).FullPath;
            VciFile file;
            if (!openFiles_.TryGetValue(path, out file))
            {
                return false;
            }
            // The entry is removed before closing, so even a failed Close leaves no stale handle
            // behind.
            openFiles_.Remove(path);
            readFiles_.Remove(path);
            bool closed = file.Close();
            file.Dispose();
            return closed;
        }

        void CloseFiles()
        {
            // Close results are ignored here; every handle is disposed and both maps are emptied.
            foreach (VciFile file in openFiles_.Values)
            {
                file.Close();
                file.Dispose();
            }
            openFiles_.Clear();
            readFiles_.Clear();
        }

        public bool ChangeName(DirectoryEntry entry, string newName)
        {
            // The entry's full path identifies the file, and the new name is passed as given.
            return fileHandling_.Rename(((DeviceDirectoryEntry)entry).FullPath, newName);
        }

        /// <summary>
        /// The names along a path below the root: "/log/a.txt" gives "log", "a.txt".
        /// </summary>
        public List<string> SplitPath(string path)
        {
            // Empty pieces from leading, trailing or doubled slashes are dropped, so "/" gives an
            // empty list.
            return path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// Copies a host file into the VCI, to a path absolute or relative to the current
        /// directory.
        /// </summary>
        public bool UploadFile(string fileName, string pcFileName)
        {
            // A name that does not start with "/" is placed in the current directory: "a.txt" in
            // "/log" becomes "/log/a.txt".
            using (FileComfort comfort = new FileComfort(connection_))
            {
                return comfort.CopyFile(pcFileName, ELDAVANFileLocation.ELDAVAN_FILE_LOCATION_HOST,
                    fileName.StartsWith("/") ? fileName : CurrentPath + fileName, ELDAVANFileLocation.ELDAVAN_FILE_LOCATION_VCI);
            }
        }

        #endregion

        #region Firmware

        /// <summary>
        /// Writes the parts of the image that are newer than the device's, reporting each part's
        /// progress.
        /// </summary>
        class ProgressPolicy : UpdatePolicyIfNew
        {
            readonly Action<double, string> setProgress_;
            int done_;

            internal ProgressPolicy(Action<double, string> setProgress)
            {
                setProgress_ = setProgress;
            }

            public override void UpdatePart(PolicyUpdatePart part, BasicUpdater updater)
            {
                // Progress is reported before each part is written. Example: with 4 parts it shows
                // 0, 25, 50 and 75, and FlashFirmware sends the final 100; a new policy is made
                // for each flash, so the count starts at 0.
                setProgress_(100.0 * done_++ / updater.PartCount, part.ToString());
                base.UpdatePart(part, updater);
            }
        }

        /// <summary>
        /// Flashes a firmware image into the connected device, which restarts; the connection is
        /// opened again and the device's versions read.
        /// </summary>
        public bool FlashFirmware(string firmwareFile, IDevice currentDevice)
        {
            FirmwareHandling image;
            try
            {
                // An image the wrapper cannot load is reported as ErrorFirmwareImage, and nothing
                // is flashed.
                image = new FirmwareHandling(firmwareFile);
            }
            catch (Exception)
            {
                setError_(ErrorFirmwareImage, "FlashFirmware");
                return false;
            }
            using (image)
            using (ProgressPolicy policy = new ProgressPolicy(setProgress_))
            using (FirmwareComfort comfort = new FirmwareComfort(connection_))
            {
                comfort.SetUpdatePolicy(policy);
                if (!comfort.Flash(image))
                {
                    setError_(ErrorFirmwareFlash, "FlashFirmware");
                    return false;
                }
            }
            // The connection is opened again only when the restart has dropped it; a failed
            // reconnect is reported by Reconnect.
            if (!connection_.IsConnected && !Reconnect())
            {
                return false;
            }
            ReadInterfaceInfo(currentDevice);
            // The final 100 is sent only after the device is reachable again and its versions are
            // read.
            setProgress_(100, "");
            return true;
        }

        #endregion

        #region Resident block-sequencer file

        public bool IsResBSSupported()
        {
            // Each resident block-sequencer call makes its own FileComfort on the open connection
            // and disposes it after the call.
            using (FileComfort comfort = new FileComfort(connection_))
            {
                return comfort.IsResidentBSSupported;
            }
        }

        public string GetResidentBSFileName()
        {
            using (FileComfort comfort = new FileComfort(connection_))
            {
                return comfort.ResidentBSFileName;
            }
        }

        public string GetUserSpecificInformation()
        {
            using (FileComfort comfort = new FileComfort(connection_))
            {
                return comfort.ResidentBSUserInformation;
            }
        }

        public bool DeleteResidentBSFile(string resBSFileName)
        {
            using (FileComfort comfort = new FileComfort(connection_))
            {
                return comfort.DeleteResidentBSFile(resBSFileName);
            }
        }

        public bool SaveResidentBSFileToVCIFlash(string resBSfileName, bool isSetUserSpecificInformation, string info)
        {
            return SaveResidentBSFile(resBSfileName, true, isSetUserSpecificInformation, info);
        }

        public bool SaveResidentBSFileToVCIFileSystem(string resBSfileName, bool isSetUserSpecificInformation, string info)
        {
            return SaveResidentBSFile(resBSfileName, false, isSetUserSpecificInformation, info);
        }

        bool SaveResidentBSFile(string resBSfileName, bool toFlash, bool isSetUserSpecificInformation, string info)
        {
            using (FileComfort comfort = new FileComfort(connection_))
            {
                // The user information is passed only when asked for, otherwise null.
                return comfort.StoreResidentBSFile(resBSfileName, toFlash, isSetUserSpecificInformation ? info : null);
            }
        }

        #endregion

        #region Virtual connections

        /// <summary>
        /// Starts the server of the device's virtual VCI (its FloatingVirtualInformation); the
        /// callback tells whether it runs.
        /// </summary>
        public void StartVirtualConnection(IDevice device, Action<bool> callback)
        {
            DeviceFloatingVirtualInformation information = device.FloatingVirtualInformation;
            // One UDP server per device, built from the device's virtual information.
            UDPServer server = new UDPServer(information.Port, information.IPMask, information.VirtualId);
            try
            {
                server.Start();
            }
            catch (Exception)
            {
                // A server that fails to start is disposed and not stored, and the callback gets
                // false.
                server.Dispose();
                setError_(ErrorVirtualServer, "VirtualInterface");
                callback(false);
                return;
            }
            lock (lock_)
            {
                // Storing under the device replaces any server already kept for it.
                virtualServers_[device] = server;
            }
            VCI vci = device as VCI;
            if (vci != null)
            {
                // A running virtual VCI is shown as connected to its virtual id.
                vci.ConnectedTo = information.VirtualId;
            }
            callback(true);
        }

        public void StopVirtualConnection(IDevice device)
        {
            UDPServer server;
            lock (lock_)
            {
                if (!virtualServers_.TryGetValue(device, out server))
                {
                    return;
                }
                // The server is removed under the lock, but stopped and disposed outside it.
                virtualServers_.Remove(device);
            }
            server.Stop();
            server.Dispose();
            VCI vci = device as VCI;
            if (vci != null)
            {
                vci.ConnectedTo = null;
            }
        }

        public void StoppAllVirtualConnections()
        {
            // The keys are copied first because StopVirtualConnection removes entries from the
            // dictionary.
            foreach (IDevice device in virtualServers_.Keys.ToList())
            {
                StopVirtualConnection(device);
            }
        }

        #endregion
    }
}
