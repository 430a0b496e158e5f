using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;
using InterfaceCommunications;
using InterfaceCommunications.ELDAVAN;
using Xunit;

namespace Tests
{
    /// <summary>
    /// PriviNor2, ConnectionAssistant's interface communication, against the VCI stand-in.
    /// </summary>
    public class PriviNor2Tests : IDisposable
    {
        readonly PriviNor2 communication_ = new PriviNor2();
        /// <summary>
        /// Tests assert on this list to check which errors, and how many, an operation reported.
        /// </summary>
        readonly List<string> errors_ = new List<string>();

        public PriviNor2Tests()
        {
            communication_.SetErrorDelegate((code, message) => errors_.Add(code + ": " + message));
        }

        /// <summary>
        /// Scanning is stopped first so no report arrives while the connection and virtual servers
        /// are torn down.
        /// </summary>
        public void Dispose()
        {
            communication_.StopScanForDevices();
            communication_.CloseConnection();
            communication_.StoppAllVirtualConnections();
        }

        /// <summary>
        /// Starts a scan and returns its first report.
        /// </summary>
        static DevicesUpdatedEventArgs StartScan(PriviNor2 communication, bool manualIpScan, params DeviceConnectionType[] connections)
        {
            DevicesUpdatedEventArgs first = null;
            ManualResetEvent reported = new ManualResetEvent(false);
            // Only the first report is kept; later reports during the wait cannot replace it.
            EventHandler<DevicesUpdatedEventArgs> handler = (sender, e) => { if (first == null) { first = e; reported.Set(); } };
            communication.DevicesUpdated += handler;
            communication.StartScanForDevices(new HashSet<DeviceConnectionType>(connections), manualIpScan);
            // A scan that reports nothing within ten seconds fails the test instead of hanging it.
            Assert.True(reported.WaitOne(10000));
            // The handler is removed so later reports of an ongoing scan cannot touch this call's
            // result.
            communication.DevicesUpdated -= handler;
            return first;
        }

        IDevice Open(DeviceConnectionType connection)
        {
            // Single requires exactly one new device of the given connection type. Scanning is
            // stopped before opening so no reports run during the test.
            IDevice device = StartScan(communication_, false, connection).NewDevices.Single();
            communication_.StopScanForDevices();
            Assert.True(communication_.OpenConnection(device));
            return device;
        }

        IDevice OpenHsx()
        {
            return Open(DeviceConnectionType.TCP);
        }

        [Fact]
        public void ScanReportsTheDevicesFoundThenTheChanges()
        {
            DevicesUpdatedEventArgs first = StartScan(communication_, false, DeviceConnectionType.TCP, DeviceConnectionType.USB);
            // Serials are sorted because the order of the report is not fixed.
            Assert.Equal(new uint[] { 1000101, 2000202 }, first.NewDevices.Select(d => d.SerialNumber).OrderBy(s => s).ToArray());
            Assert.Empty(first.ChangedDevices);
            VCI hsx = (VCI)communication_.Devices.FindNonVirtualDevice(1000101);
            Assert.Equal(DeviceHardwareType.HSX, hsx.HardwareType);
            Assert.True(hsx.Available);
            TcpConnection tcp = (TcpConnection)hsx.Connections.Single();
            Assert.Equal("127.0.0.1", tcp.IP);
            Assert.Equal((ushort)7500, tcp.Port);
            Assert.True(tcp.IsSelected);
            Assert.IsType<UsbConnection>(communication_.Devices.FindNonVirtualDevice(2000202).Connections.Single());
            // The description is filled in by the scan itself, before any connection is opened.
            Assert.Equal("HSX vehicle communication interface (stand-in)", hsx.GetInterfaceInformation("Description"));

            // the manual IPs are asked when a scan is told to
            communication_.AddManualIp("127.0.0.3");
            Assert.True(communication_.IsManualIpRegistered("127.0.0.3"));
            // A manual scan over TCP alone reports the HSX and 3000303 as new, and the USB device
            // as old.
            DevicesUpdatedEventArgs manual = StartScan(communication_, true, DeviceConnectionType.TCP);
            Assert.Equal(new uint[] { 1000101, 3000303 }, manual.NewDevices.Select(d => d.SerialNumber).OrderBy(s => s).ToArray());
            Assert.Equal(2000202u, manual.OldDevices.Single().SerialNumber);
            // Repeated scans reuse the same device object rather than creating a new one.
            Assert.Same(hsx, manual.NewDevices.FindNonVirtualDevice(1000101));

            // another application connecting to a VCI changes it
            DevicesUpdatedEventArgs change = null;
            ManualResetEvent changed = new ManualResetEvent(false);
            communication_.DevicesUpdated += (sender, e) => { change = e; changed.Set(); };
            PriviNor2 other = new PriviNor2();
            // The device is built by hand with only a serial and a selected TCP connection, so the
            // other instance opens it without scanning.
            VCI elsewhere = new VCI { SerialNumber = 1000101 };
            elsewhere.Connections.Add(new TcpConnection { IP = "127.0.0.1", Port = 7500, IsSelected = true });
            Assert.True(other.OpenConnection(elsewhere));
            Assert.True(changed.WaitOne(10000));
            Assert.Same(hsx, change.ChangedDevices.Single());
            // The change reports the machine name of the connecting application in ConnectedTo.
            Assert.Equal(Environment.MachineName, hsx.ConnectedTo);
            other.CloseConnection();
            communication_.StopScanForDevices();
            communication_.RemoveManualIp("127.0.0.3");
            Assert.False(communication_.IsManualIpRegistered("127.0.0.3"));
            // The broadcast list includes the loopback broadcast address.
            Assert.Contains("127.255.255.255", communication_.GetBroadcastIps());
        }

        [Fact]
        public void ConnectionOpensOnTheSelectedConnectionReadsAndResets()
        {
            IDevice hsx = OpenHsx();
            Assert.True(communication_.IsConnected);
            Assert.Contains(hsx, communication_.GetConnectedDevices());
            // The description is cleared so that the next check proves ReadInterfaceInfo fetched
            // it from the VCI.
            hsx.SetInterfaceInformation("Description", null);
            communication_.ReadInterfaceInfo(hsx);
            Assert.Equal("HSX vehicle communication interface (stand-in)", hsx.GetInterfaceInformation("Description"));
            Assert.NotNull(hsx.GetInterfaceInformation("FirmwareVersion"));
            Assert.Equal("1.4.0.0", hsx.GetInterfaceInformation("BootLoaderVersion"));

            // the VCI is in use: another application gets it only by unlocking it
            PriviNor2 other = new PriviNor2();
            // A locked VCI refuses a second application until it asks to unlock. Taking the VCI
            // over drops the first connection.
            Assert.False(other.OpenConnection(hsx));
            other.SetUnlockDevice(true);
            Assert.True(other.OpenConnection(hsx));
            Assert.False(communication_.IsConnected);
            other.CloseConnection();
            Assert.True(communication_.OpenConnection(hsx));
            // A reset reconnects on its own, so the instance is connected afterwards without
            // calling OpenConnection.
            Assert.True(communication_.ResetAndReconnect());
            Assert.True(communication_.IsConnected);
            Assert.True(communication_.CloseConnection());
            Assert.False(communication_.IsConnected);
            Assert.Null(hsx.ConnectedTo);
        }

        [Fact]
        public void WrittenParameterIsReadBack()
        {
            OpenHsx();
            // The channel allows only 1, 6 and 11, although its maximum is 13, so the list is
            // stricter than the range.
            DeviceParameter channel = communication_.ReadAvailableParameters().Single(p => p.PID == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_ACCESSPOINT_CHANNEL);
            Assert.Equal(ParameterType.UINT8, channel.Type);
            Assert.True(channel.OnlyUseValuesFromList);
            Assert.Equal(3, channel.NrOfValueListEntries);
            Assert.Equal(new object[] { (byte)1, (byte)6, (byte)11 }, channel.ValueList);
            Assert.Equal((uint)13, channel.MaxValue);

            // The value is given as the string "1" and is read back as the byte 1.
            Assert.True(communication_.WriteParameter(channel.PID, new DeviceParameter { Values = new object[] { "1" } }));
            Assert.Equal(new object[] { (byte)1 }, communication_.ReadAvailableParameters().Single(p => p.PID == channel.PID).Values);
            // The value 2, given as an int and not in the list, is refused.
            Assert.False(communication_.WriteParameter(channel.PID, new DeviceParameter { Values = new object[] { 2 } }));

            DeviceParameter readOnly = communication_.ReadAvailableParameters().Single(p => p.PID == 1000030);
            Assert.Equal(ParameterAttribute.PATTRIB_READ_ONLY, readOnly.Attribute);
        }

        [Fact]
        public void DeviceFilesAreBrowsedWrittenRenamedAndDeleted()
        {
            OpenHsx();
            // The root entry is named "/".
            Assert.Equal("/", communication_.RootDirEntry.FileName);
            Assert.True(communication_.ChangeDir(communication_.RootDir));
            List<DirectoryEntry> root = communication_.ReadEntries();
            Assert.Equal(DirectoryEntryType.Directory, root.Single(e => e.FileName == "log").Type);
            DirectoryEntry hostapd = root.Single(e => e.FileName == "hostapd.conf");
            Assert.Equal("/", hostapd.Path);
            using (StreamReader reader = new StreamReader(communication_.OpenFile(hostapd)))
            {
                Assert.Contains("ssid=", reader.ReadToEnd());
            }
            Assert.True(communication_.CloseFile(hostapd));

            // written without opening first, as the access-point dialog does
            DirectoryEntry config = DeviceDirectoryEntry.CreateDeviceDirectoryEntry("test.conf", "/", DirectoryEntryType.File);
            Assert.True(communication_.WriteFile(config, new MemoryStream(Encoding.ASCII.GetBytes("channel=6\n"))));
            Assert.True(communication_.CloseFile(config));
            // Reading back after close shows the write without an open reached the device file.
            Assert.Equal("channel=6\n", new StreamReader(communication_.OpenFile(config)).ReadToEnd());
            communication_.CloseFile(config);
            Assert.True(communication_.DeleteFile("test.conf"));

            Assert.Equal("tmp", communication_.CreateDir("tmp").FileName);
            // A path with a doubled slash still resolves to /tmp.
            Assert.True(communication_.ChangeDir("/" + "/tmp"));
            DirectoryEntry created = communication_.CreateFile("a.txt");
            // A created file's Path is its directory with a trailing slash.
            Assert.Equal("/tmp/", created.Path);
            Assert.True(communication_.WriteFile(created, new MemoryStream(Encoding.ASCII.GetBytes("abc"))));
            Assert.True(communication_.CloseFile(created));
            Assert.True(communication_.ChangeName(created, "b.txt"));
            // SaveCurrentDir and RestoreCurrentDir bring the browser back to /tmp, so ReadEntries
            // lists only the renamed file.
            communication_.SaveCurrentDir();
            communication_.ChangeDir("/");
            communication_.RestoreCurrentDir();
            DirectoryEntry renamed = communication_.ReadEntries().Single();
            Assert.Equal("b.txt", renamed.FileName);
            // The size is 3 bytes, from "abc".
            Assert.Equal(3, renamed.Size);
            Assert.True(communication_.DeleteFile("b.txt"));
            Assert.True(communication_.ChangeDir("/"));
            Assert.True(communication_.DeleteDir("tmp"));
            // The leading slash yields no empty segment in the result.
            Assert.Equal(new List<string> { "log", "a.txt" }, communication_.SplitPath("/log/a.txt"));

            string host = Path.GetTempFileName();
            File.WriteAllText(host, "upload");
            // The target path is relative to the current directory, which is the root here.
            Assert.True(communication_.UploadFile("log/up.bin", host));
            Assert.True(communication_.ChangeDir("log"));
            // The size is 6, the bytes of "upload".
            Assert.Equal(6, communication_.ReadEntries().Single(e => e.FileName == "up.bin").Size);
            Assert.True(communication_.DeleteFile("up.bin"));
        }

        [Fact]
        public void FirmwareFlashReportsProgressAndFailures()
        {
            // the HSC, whose firmware no other test reads
            IDevice hsc = Open(DeviceConnectionType.USB);
            List<string> progress = new List<string>();
            communication_.SetProgressDelegate((value, text) => progress.Add(value + " " + text));
            string image = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sfh");
            // The image lists one part per line, each with its version.
            File.WriteAllLines(image, new[] { "POLICY_UPDATE_PART_OPERATING_SYSTEM 1.0.0.0", "POLICY_UPDATE_PART_FIRMWARE_APPLICATION 9.0.0.0" });
            Assert.True(communication_.FlashFirmware(image, hsc));
            // With two parts, the reports are 0 at the first part, 50 at the second, and 100 with
            // empty text at the end.
            Assert.Equal(new List<string> { "0 POLICY_UPDATE_PART_OPERATING_SYSTEM", "50 POLICY_UPDATE_PART_FIRMWARE_APPLICATION", "100 " }, progress);
            Assert.Equal("9.0.0.0", hsc.GetInterfaceInformation("FirmwareVersion"));
            // Unlike a restart, the flash leaves this instance connected.
            Assert.True(communication_.IsConnected);

            Assert.False(communication_.FlashFirmware(image + ".missing", hsc));
            // A missing image returns false and reports exactly one error, whose message names the
            // failing operation.
            Assert.Equal(PriviNor2.ErrorFirmwareImage + ": FlashFirmware", errors_.Single());
        }

        [Fact]
        public void ResidentFileIsStoredWithItsInformationAndDeleted()
        {
            OpenHsx();
            Assert.True(communication_.IsResBSSupported());
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".resbs");
            File.WriteAllText(file, "sequence");
            // The flag true stores the user text given with the file.
            Assert.True(communication_.SaveResidentBSFileToVCIFileSystem(file, true, "night run"));
            Assert.Equal(Path.GetFileName(file), communication_.GetResidentBSFileName());
            Assert.Equal("night run", communication_.GetUserSpecificInformation());
            communication_.ChangeDir("/");
            Assert.Contains(communication_.ReadEntries(), e => e.FileName == Path.GetFileName(file));

            Assert.True(communication_.SaveResidentBSFileToVCIFlash(file, false, "ignored"));
            // With the flag false, the text passed is not stored and the earlier one stays.
            Assert.Equal("night run", communication_.GetUserSpecificInformation());
            Assert.True(communication_.DeleteResidentBSFile(Path.GetFileName(file)));
            // Deleting the resident file leaves an empty name, not null.
            Assert.Equal("", communication_.GetResidentBSFileName());
        }

        [Fact]
        public void VirtualServerAnswersUntilStopped()
        {
            int port;
            // The port is found by binding to port 0 and then releasing it.
            using (UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
            VCI device = new VCI { SerialNumber = 1000101, FloatingVirtualInformation = new DeviceFloatingVirtualInformation { Port = (ushort)port, IPMask = "127.*.*.*", VirtualId = "HSX1000101" } };
            bool started = false;
            // started is checked right after the call, so the callback is expected before
            // StartVirtualConnection returns.
            communication_.StartVirtualConnection(device, result => started = result);
            Assert.True(started);
            Assert.Equal("HSX1000101", device.ConnectedTo);
            using (UdpClient client = new UdpClient())
            {
                client.Client.ReceiveTimeout = 5000;
                client.Send(new byte[] { 0 }, 1, new IPEndPoint(IPAddress.Loopback, port));
                IPEndPoint from = null;
                // Any datagram sent to the server is answered with the VirtualId.
                Assert.Equal("HSX1000101", Encoding.ASCII.GetString(client.Receive(ref from)));
            }

            VCI second = new VCI { FloatingVirtualInformation = device.FloatingVirtualInformation };
            communication_.StartVirtualConnection(second, result => started = result);
            // A second server on the same port fails and reports one error.
            Assert.False(started);
            Assert.Equal(PriviNor2.ErrorVirtualServer + ": VirtualInterface", errors_.Single());

            communication_.StoppAllVirtualConnections();
            // Stopping all servers clears ConnectedTo and frees the port for the next start.
            Assert.Null(device.ConnectedTo);
            communication_.StartVirtualConnection(second, result => started = result);
            Assert.True(started);
            communication_.StopVirtualConnection(second);
        }

        [Fact]
        public void LicenceIsRefused()
        {
            Assert.False(communication_.SetLicense());
        }
    }
}
