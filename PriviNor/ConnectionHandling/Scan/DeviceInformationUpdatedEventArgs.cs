using System;
using System.Collections.Generic;
using PriviNor.Utilities;

namespace PriviNor.ConnectionHandling.Scan
{
    /// <summary>
    /// The VCIs a scan found, with the ones that are new since the last scan and the ones that are
    /// gone.
    /// </summary>
    public class DeviceInformationUpdatedEventArgs : EventArgs
    {
        public DeviceInformationUpdatedEventArgs(List<VCIDeviceInformation> devices, List<VCIDeviceInformation> newDevices, List<VCIDeviceInformation> removedDevices)
        {
            Devices = devices;
            NewDevices = newDevices;
            RemovedDevices = removedDevices;
        }

        public List<VCIDeviceInformation> Devices { get; private set; }
        public List<VCIDeviceInformation> NewDevices { get; private set; }
        public List<VCIDeviceInformation> RemovedDevices { get; private set; }
    }
}
