using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using PriviNor.ConnectionHandling;
using PriviNor.ConnectionHandling.Scan;
using PriviNor.FileHandling;
using PriviNor.FirmwareHandling;
using PriviNor.ParameterHandling;
using PriviNor.Utilities;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The PriviNor wrappers against the VCI stand-in (stubs/privinor/VciStandIn.xml).
    /// </summary>
    public class PriviNorTests
    {
        const uint Hsx = 1000101;

        class HsxRejecter : IScanAcceptor
        {
            public override bool AcceptsDeviceAndConnection(VCIDeviceInformation deviceInfo, VCIConnectionInformation connInfo) { return true; }
            /// <summary>
            /// Every device and connection is accepted, but a scanned device of hardware type "hsx"
            /// is declared invalid and dropped.
            /// </summary>
            public override bool IsScannedDeviceValid(VCIDeviceInformation deviceInfo) { return deviceInfo.HardwareType != "hsx"; }
        }

        class RecordingPolicy : UpdatePolicyIfNew
        {
            public readonly List<PolicyUpdatePart> Parts = new List<PolicyUpdatePart>();
            public bool Fulfilled;
            /// <summary>
            /// The part is recorded before calling the base, so the base policy still decides and
            /// performs the update.
            /// </summary>
            public override void UpdatePart(PolicyUpdatePart part, BasicUpdater updater) { Parts.Add(part); base.UpdatePart(part, updater); }
            public override void PolicyFulfilled(BasicUpdater updater) { Fulfilled = true; base.PolicyFulfilled(updater); }
        }

        static DeviceInformationUpdatedEventArgs Scan(VCIScanService service)
        {
            DeviceInformationUpdatedEventArgs result = null;
            // Each report overwrites result, so a scan that raises several reports returns the
            // last one.
            EventHandler<DeviceInformationUpdatedEventArgs> handler = (sender, e) => result = e;
            service.DeviceInformationUpdated += handler;
            service.Scan();
            service.DeviceInformationUpdated -= handler;
            return result;
        }

        static Connection Connect(uint serialNumber)
        {
            using (UDPScanner udp = new UDPScanner())
            using (USBScanner usb = new USBScanner())
            using (VCIScanService service = new VCIScanService(udp, usb))
            {
                VCIDeviceInformation device = Scan(service).Devices.Single(d => d.SerialNumber == serialNumber);
                // The first reported connection is used; for the HSX that is the TCP one.
                Connection connection = new Connection(serialNumber, device.Connections[0]);
                Assert.True(connection.Connect(false));
                return connection;
            }
        }

        [Fact]
        public void ScanReportsTheDevicesItsScannersReach()
        {
            using (UDPScanner udp = new UDPScanner())
            using (USBScanner usb = new USBScanner())
            using (VCIScanService service = new VCIScanService(udp, usb))
            using (MappedProperty name = new MappedProperty(MappedProperties.NAME))
            {
                service.AddPropertyToAquire(name);
                DeviceInformationUpdatedEventArgs first = Scan(service);
                // Sorting is needed because the report's order is not fixed.
                Assert.Equal(new uint[] { 1000101, 2000202 }, first.Devices.Select(d => d.SerialNumber).OrderBy(s => s));
                Assert.Equal(2, first.NewDevices.Count);
                VCIDeviceInformation hsx = first.Devices.Single(d => d.SerialNumber == Hsx);
                Assert.Equal("HSX 1000101", hsx.Name);
                Assert.Equal("hsx", hsx.HardwareType);
                // Only NAME was requested, and this scan leaves the firmware version null.
                Assert.Null(hsx.FirmwareVersion);
                Assert.Equal("127.0.0.1", hsx.Connections.Single().Address);
                Assert.Equal(ConnectionType.USB, first.Devices.Single(d => d.SerialNumber == 2000202).Connections.Single().Type);

                // a VCI that doesn't answer broadcasts is found at its address
                udp.AddScanAddress("127.0.0.3");
                DeviceInformationUpdatedEventArgs second = Scan(service);
                Assert.Equal(3000303u, second.NewDevices.Single().SerialNumber);
                // Finding the third VCI does not drop the two already known.
                Assert.Empty(second.RemovedDevices);
            }
            using (UDPScanner udp = new UDPScanner())
            using (USBScanner usb = new USBScanner())
            using (HsxRejecter acceptor = new HsxRejecter())
            using (VCIScanService service = new VCIScanService(usb, udp))
            {
                udp.SetScanAcceptor(acceptor);
                Assert.Equal(2000202u, Scan(service).Devices.Single().SerialNumber);
            }
        }

        [Fact]
        public void ConnectRaisesConnectedAndDisconnectConnectionLost()
        {
            using (Connection connection = Connect(Hsx))
            using (ConnectionObserver observer = new ConnectionObserver(connection))
            {
                List<string> events = new List<string>();
                connection.Connected += (s, e) => events.Add("Connected");
                connection.ConnectionLost += (s, e) => events.Add("ConnectionLost");
                Assert.True(connection.IsConnected);
                // The observer sees the connection already made before it was created, within 100
                // ms.
                Assert.True(observer.WaitForConnection(100));
                Assert.Equal("2.1.0.5", connection.ReadDeviceInformation().FirmwareVersion);

                connection.Disconnect();
                Assert.False(connection.IsConnected);
                Assert.True(observer.WaitForDisconnect(100));
                Assert.True(connection.Connect(false));
                // The handlers were attached after the first connect, so only the disconnect and
                // reconnect appear, in that order.
                Assert.Equal(new[] { "ConnectionLost", "Connected" }, events);

                // another connection takes the VCI over only when it unlocks it
                Connection second = new Connection(Hsx, new VCIConnectionInformation { Type = ConnectionType.TCP, Address = "127.0.0.1", Port = 7500 });
                Assert.False(second.Connect(false));
                // Connecting with true unlocks the VCI and takes it over, and CheckForceConnection
                // then reports true.
                Assert.True(second.Connect(true));
                Assert.True(second.CheckForceConnection);
                second.Dispose();
                // The first connection lost the VCI to the second, so reading through it throws.
                Assert.Throws<InvalidOperationException>(() => connection.ReadDeviceInformation());
            }
        }

        [Fact]
        public void WrittenParameterReadsBackAndRefusedValuesDoNot()
        {
            using (Connection connection = Connect(Hsx))
            using (ParameterHandling parameters = new ParameterHandling(connection))
            {
                Assert.Equal(Hsx, parameters.VCISerialNumber);
                // Id 1300310 is the channel parameter with the value list 1, 6 and 11.
                VCIParameter channel = parameters.ReadParameters().Single(p => p.Id == 1300310);
                Assert.Equal(VCIParameterType.VCI_PARAMETER_TYPE_UINT8, channel.Type);
                Assert.Equal(new object[] { (byte)1, (byte)6, (byte)11 }, channel.ValueList);
                channel.Values = new object[] { (byte)11 };
                Assert.True(parameters.WriteParameter(channel));
                channel.Values = new object[] { (byte)7 };
                // 7 is not in the value list, so the write is refused.
                Assert.False(parameters.WriteParameter(channel));
                // Restore returns to 11, the last value written successfully, not to the value
                // first read.
                channel.Restore();
                Assert.Equal(new object[] { (byte)11 }, channel.Values);
                Assert.Equal(new object[] { (byte)11 }, parameters.ReadParameters().Single(p => p.Id == 1300310).Values);

                VCIParameter readOnly = parameters.ReadParameters().Single(p => p.Id == 1000030);
                readOnly.Values = new object[] { "other" };
                // The read-only parameter refuses any write.
                Assert.False(parameters.WriteParameter(readOnly));
            }
        }

        [Fact]
        public void FileCreatedWrittenRenamedReadBackAndDeleted()
        {
            using (Connection connection = Connect(Hsx))
            using (FileHandling files = new FileHandling(connection))
            {
                Assert.True(files.ChangeDirectory("log"));
                // After a relative change, CurrentDirectory is absolute.
                Assert.Equal("/log", files.CurrentDirectory);
                PriviNor.FileHandling.File file = files.CreateFile("trace.txt");
                byte[] text = Encoding.ASCII.GetBytes("bus trace");
                // Write returns the number of bytes written.
                Assert.Equal(text.Length, file.Write(text, text.Length));
                Assert.True(file.Close());
                Assert.True(files.Rename("trace.txt", "old.txt"));

                FileSystemEntry entry = files.ReadDirectory().Single();
                Assert.Equal("old.txt", entry.Name);
                Assert.Equal((uint)text.Length, entry.Size);
                PriviNor.FileHandling.File read = files.OpenFile("old.txt", PriviNor.FileHandling.FileMode.FILEMODE_READ);
                byte[] buffer = new byte[100];
                // Read returns the count of bytes filled, which bounds the decoded text.
                Assert.Equal("bus trace", Encoding.ASCII.GetString(buffer, 0, read.Read(buffer, buffer.Length)));
                read.Close();

                // /log still holds old.txt, so deleting the directory is refused.
                Assert.False(files.DeleteDirectory("/log"));
                Assert.True(files.DeleteFile("old.txt"));
                Assert.Empty(files.ReadDirectory());
                Assert.True(files.ChangeDirectory(".."));
                // ".." goes back to the root, where hostapd.conf is listed as a File entry.
                Assert.Contains(files.ReadDirectory(), e => e.Name == "hostapd.conf" && e is PriviNor.FileHandling.File);
            }
        }

        [Fact]
        public void HostFileCopiedAndResidentFileStoredAndDeleted()
        {
            string hostFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".resbs");
            System.IO.File.WriteAllText(hostFile, "block sequence");
            using (Connection connection = Connect(Hsx))
            using (PriviNor.FileHandling.Comfort comfort = new PriviNor.FileHandling.Comfort(connection))
            using (FileHandling files = new FileHandling(connection))
            {
                // The host file is copied to an absolute path on the VCI.
                Assert.True(comfort.CopyFile(hostFile, ELDAVANFileLocation.ELDAVAN_FILE_LOCATION_HOST, "/log/copy.bin", ELDAVANFileLocation.ELDAVAN_FILE_LOCATION_VCI));
                Assert.True(files.DeleteFile("/log/copy.bin"));

                Assert.True(comfort.IsResidentBSSupported);
                // With the flag false, the given user text is still stored.
                Assert.True(comfort.StoreResidentBSFile(hostFile, false, "night run"));
                Assert.Equal(Path.GetFileName(hostFile), comfort.ResidentBSFileName);
                Assert.Equal("night run", comfort.ResidentBSUserInformation);
                Assert.Contains(files.ReadDirectory(), e => e.Name == Path.GetFileName(hostFile));
                Assert.True(comfort.DeleteResidentBSFile(comfort.ResidentBSFileName));
                // Deleting the resident file leaves an empty name, not null.
                Assert.Equal("", comfort.ResidentBSFileName);
                Assert.DoesNotContain(files.ReadDirectory(), e => e.Name == Path.GetFileName(hostFile));
            }
        }

        [Fact]
        public void FirmwareFlashHandsEachPartToThePolicy()
        {
            string image = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sfh");
            System.IO.File.WriteAllLines(image, new[] { "POLICY_UPDATE_PART_BOOTLOADER 1.0.0.0", "POLICY_UPDATE_PART_FIRMWARE_APPLICATION 2.1.0.9" });
            using (Connection connection = Connect(Hsx))
            using (PriviNor.FirmwareHandling.Comfort comfort = new PriviNor.FirmwareHandling.Comfort(connection))
            using (FirmwareHandling firmware = new FirmwareHandling(image))
            using (RecordingPolicy policy = new RecordingPolicy())
            {
                // Without an update policy, Flash returns false.
                Assert.False(comfort.Flash(firmware));
                comfort.SetUpdatePolicy(policy);
                Assert.True(comfort.Flash(firmware));
                // The policy receives the parts in the order the image lists them.
                Assert.Equal(firmware.Parts, policy.Parts.ToArray());
                Assert.True(policy.Fulfilled);
                // the VCI restarted; the older boot loader was left as it was
                Assert.False(connection.IsConnected);
                Assert.True(connection.Connect(false));
                Assert.Equal("2.1.0.9", connection.ReadDeviceInformation().FirmwareVersion);
                Assert.Equal("1.4.0.0", connection.ReadDeviceInformation().BootLoaderVersion);
            }
        }

        [Fact]
        public void VirtualServerAnswersWhileStarted()
        {
            int port;
            // The port is found by binding to port 0 and then releasing it.
            using (UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
            using (UDPServer server = new UDPServer((ushort)port, "127.0.0.1", "hsx1000101"))
            using (UdpClient client = new UdpClient())
            {
                server.Start();
                client.Client.ReceiveTimeout = 5000;
                // Any datagram is answered with the id given to the server.
                client.Send(new byte[] { 1 }, 1, new IPEndPoint(IPAddress.Loopback, port));
                IPEndPoint from = null;
                Assert.Equal("hsx1000101", Encoding.ASCII.GetString(client.Receive(ref from)));
                server.Stop();
                // Binding the same port succeeds only if Stop released the server's socket;
                // otherwise this throws.
                using (new UdpClient(new IPEndPoint(IPAddress.Loopback, port)))
                {
                }
            }
        }

        [Fact]
        public void LicenceCallRefuses()
        {
            Assert.False(PriviNor.Utilities.Utilities.SetLicense());
        }
    }
}
