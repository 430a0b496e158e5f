/*
 * Stands in for the interface communication of the design-time main view model, so views bound
 * through it show a state with no devices, no connection and no files. Most queries return an
 * empty list, an empty string, false, null or "/". Most actions do nothing or return false. Two
 * members do real work: StartVirtualConnection reports its result at once, and SplitPath really
 * splits the path. No member reads or changes any state, so calls may come in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;
using InterfaceCommunications;

namespace ConnectionAssistant.ViewModels.Design
{
    /// <summary>
    /// The interface communication of the design-time main view model: there is no device, so it
    /// finds nothing, connects to nothing and holds no files.
    /// </summary>
    public class InterfaceCommunicationStub : IInterfaceCommunication
    {
        public event EventHandler<DevicesUpdatedEventArgs> DevicesUpdated;

        /// <summary>
        /// Each get builds a fresh empty list, so anything a caller adds to it is gone on the next
        /// get.
        /// </summary>
        public List<IDevice> Devices { get { return new List<IDevice>(); } }

        public void StartScanForDevices(HashSet<DeviceConnectionType> connections, bool manualIpScan) { }

        public void StopScanForDevices() { }

        public List<string> GetBroadcastIps() { return new List<string>(); }

        public List<IDevice> GetConnectedDevices() { return new List<IDevice>(); }

        public bool SetLicense() { return false; }

        public void AddManualIp(string ip) { }

        public void RemoveManualIp(string ip) { }

        public bool IsManualIpRegistered(string ip) { return false; }

        public bool OpenConnection(IDevice device) { return false; }

        public bool CloseConnection() { return false; }

        public bool IsConnected { get { return false; } }

        public void ReadInterfaceInfo(IDevice device) { }

        public bool WriteParameter(uint paramId, DeviceParameter parameter) { return false; }

        public List<DeviceParameter> ReadAvailableParameters() { return new List<DeviceParameter>(); }

        public bool UploadFile(string fileName, string pcFileName) { return false; }

        public void SetProgressDelegate(Action<double, string> setProgress) { }

        public void SetErrorDelegate(Action<int, string> setError) { }

        public bool FlashFirmware(string firmwareFile, IDevice currentDevice) { return false; }

        public string GetResidentBSFileName() { return ""; }

        public string GetUserSpecificInformation() { return ""; }

        public bool DeleteResidentBSFile(string resBSFileName) { return false; }

        public bool SaveResidentBSFileToVCIFlash(string resBSfileName, bool isSetUserSpecificInformation, string info) { return false; }

        public bool SaveResidentBSFileToVCIFileSystem(string resBSfileName, bool isSetUserSpecificInformation, string info) { return false; }

        public void SetUnlockDevice(bool value) { }

        /// <summary>
        /// The callback runs at once on the caller's thread with false, so code waiting for the
        /// virtual connection gets its failure without delay; a null callback throws here.
        /// </summary>
        public void StartVirtualConnection(IDevice device, Action<bool> callback) { callback(false); }

        public void StopVirtualConnection(IDevice device) { }

        public void StoppAllVirtualConnections() { }

        public bool IsResBSSupported() { return false; }

        public bool ResetAndReconnect() { return false; }

        public List<DirectoryEntry> ReadEntries() { return new List<DirectoryEntry>(); }

        /// <summary>
        /// The root path is "/" even though RootDirEntry is null, so a browser can show a root name
        /// without having an entry behind it.
        /// </summary>
        public string RootDir { get { return "/"; } }

        public DirectoryEntry RootDirEntry { get { return null; } }

        public bool ChangeName(DirectoryEntry entry, string newName) { return false; }

        public DirectoryEntry CreateFile(string name) { return null; }

        public bool DeleteFile(string name) { return false; }

        /// <summary>
        /// Stream.Null gives no bytes on read and drops all writes, so a caller can read to the end
        /// and dispose the stream without a null check.
        /// </summary>
        public Stream OpenFile(DirectoryEntry entry) { return Stream.Null; }

        public bool WriteFile(DirectoryEntry file, Stream toWrite) { return false; }

        public bool CloseFile(DirectoryEntry entry) { return false; }

        public bool DeleteDir(string name) { return false; }

        public DirectoryEntry CreateDir(string name) { return null; }

        public bool ChangeDir(string name) { return false; }

        public void SaveCurrentDir() { }

        public void RestoreCurrentDir() { }

        /// <summary>
        /// Splits on '/' and drops empty pieces, so "/a//b/" gives ["a", "b"] and "/" gives an
        /// empty list; path must not be null, or Split throws.
        /// </summary>
        public List<string> SplitPath(string path) { return new List<string>(path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)); }
    }
}
