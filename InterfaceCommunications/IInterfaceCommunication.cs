using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;
using System;
using System.Collections.Generic;

namespace InterfaceCommunications
{
    /// <summary>
    /// Interface for communication class. 
    /// Can communicate with VIN-i or HS over USB or Network.
    /// </summary>
    public interface IInterfaceCommunication : IDirectoryAccessor
    {
        /// <summary>
        /// Raised with new, changed and old devices; each list is non-null and may be empty.
        /// </summary>
        event EventHandler<DevicesUpdatedEventArgs> DevicesUpdated;

        List<IDevice> Devices { get; }

        /// <summary>
        /// Starts scanning for 1000-series, 2000-series and HS devices.
        /// Available devices can be found in Devices variable. A global UpdateDevicesEvent shall be emitted
        /// once at start with the same device list that can be found under Devices.
        /// 
        /// This signal will occur again only when devices are being added or removed.
        /// </summary>
        void StartScanForDevices(HashSet<DeviceConnectionType> connections, bool manualIpScan);

        /// <summary>
        /// Stop scanning for devices for all connection interfaces.
        /// </summary>
        void StopScanForDevices();

        /// <summary>
        /// returns a list of IPs that can be used for broadcasting
        /// </summary>
        /// <returns></returns>
        List<string> GetBroadcastIps();

        /// <summary>
        /// Get Devices which were connected at least once.
        /// </summary>
        /// <returns>All connected Devices in list.</returns>
        List<IDevice> GetConnectedDevices();

        /// <summary>
        /// Set the license for EXAT API.
        /// </summary>
        /// <returns>True if license is valid else false.</returns>
        bool SetLicense();

        /// <summary>
        /// The manual IP list is kept through these three members.
        /// </summary>
        void AddManualIp(string ip);

        void RemoveManualIp(string ip);

        bool IsManualIpRegistered(string ip);

        /// <summary>
        /// Open a connection to device. Device has to be scanned for first.
        /// </summary>
        /// <returns>True if connection can be opened, otherwise false.</returns>
        bool OpenConnection(IDevice device);

        /// <summary>
        /// Closes an opened connection from EXAT API.
        /// </summary>
        /// <returns>True if connection is closed, otherwise false.</returns>
        bool CloseConnection();

        bool IsConnected { get; }

        void ReadInterfaceInfo(IDevice device);

        /// <summary>
        /// Takes the parameter id apart from the parameter object.
        /// </summary>
        bool WriteParameter(uint paramId, DeviceParameter parameter);

        List<DeviceParameter> ReadAvailableParameters();

        /// <summary>
        /// Uploads a file to a device which is already connected.
        /// </summary>
        /// <returns>True if file successfully uploaded and saved, otherwise false.</returns>
        bool UploadFile(string fileName, string pcFileName);

        /// <summary>
        /// The progress callback gets a number and a text.
        /// </summary>
        void SetProgressDelegate(Action<double, string> setProgress);
        /// <summary>
        /// The error callback gets a code and a message.
        /// </summary>
        void SetErrorDelegate(Action<int, string> setError);

        /// <summary>
        /// Flashes device with new firmware.
        /// </summary>
        /// <returns>True if firmware successfully flashed to device, otherwise false.</returns>
        bool FlashFirmware(string firmwareFile, IDevice currentDevice);

        string GetResidentBSFileName();

        string GetUserSpecificInformation();

        bool DeleteResidentBSFile(string resBSFileName);

        /// <summary>
        /// Store a resident file in flash or in the file system; the info text goes with it only
        /// when the flag is true.
        /// </summary>
        bool SaveResidentBSFileToVCIFlash(string resBSfileName, bool isSetUserSpecificInformation, string info);

        bool SaveResidentBSFileToVCIFileSystem(string resBSfileName, bool isSetUserSpecificInformation, string info);

        void SetUnlockDevice(bool value);

        /// <summary>
        /// The outcome comes back through the callback, not as a return value.
        /// </summary>
        void StartVirtualConnection(IDevice device, Action<bool> callback);

        void StopVirtualConnection(IDevice device);

        /// <summary>
        /// Counterpart of StopVirtualConnection that acts on every virtual connection.
        /// </summary>
        void StoppAllVirtualConnections();

        bool IsResBSSupported();
        bool ResetAndReconnect();
    }

    /// <summary>
    /// Metadata for dynamic discovery of a connection library implementation.
    /// Bind to IInterfaceCommunication.
    /// </summary>
    public interface IInterfaceCommunicationMetadata
    {
        /// <summary>
        /// The name of the communication interface
        /// </summary>
        string Name { get; }
    }
}
