// Stand-in (stubs/privinor): the native connection handling of the ELDAVAN library that
// PriviNor.ConnectionHandling wraps: connections to the stand-in's VCIs, their observers, the
// scan over UDP and USB, and the UDP server of a virtual VCI. Native-to-managed calls go through
// the gcroot helpers of Module1, as the C++/CLI halves did.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using PriviNor.ConnectionHandling.Scan;
using PriviNor.Utilities;

namespace PriviNor.ConnectionHandling
{
    internal unsafe class SimConnection
    {
        internal uint SerialNumber;
        internal ConnectionType Type;
        internal string Address;
        // weak gcroot to the managed Connection
        internal void* Root;
        internal bool Connected;
        internal bool Forced;
        internal readonly List<SimObserver> Observers = new List<SimObserver>();

        internal SimVci Vci
        {
            get
            {
                SimVci vci = VciStandIn.Find(SerialNumber);
                bool reachable = vci != null && (Type == ConnectionType.USB ? vci.Usb : vci.Tcp && vci.Address == Address);
                return reachable ? vci : null;
            }
        }

        /// <summary>
        /// Tells the managed connection and the observers that the connection came up or went down.
        /// </summary>
        internal void Inform(bool connected)
        {
            Connected = connected;
            Connection connection = Module1.GetConnectionFromRoot((global::gcroot_Connection*)Root);
            if (connection != null)
            {
                connection.OnConnectionEvent(new ConnectionEventArgs(connected));
                if (connected)
                {
                    connection.OnConnected();
                }
                else
                {
                    connection.OnConnectionLost();
                }
            }
            foreach (SimObserver observer in Observers.ToArray())
            {
                observer.Inform(connected);
            }
        }
    }

    internal unsafe class SimObserver
    {
        internal SimConnection Connection;
        // strong gcroot to the managed ConnectionObserver
        internal void* Root;
        readonly object lock_ = new object();

        internal bool IsConnected { get { return Connection.Connected; } }

        internal void Inform(bool connected)
        {
            lock (lock_)
            {
                Monitor.PulseAll(lock_);
            }
            Module1.GetObserverFromRoot((global::gcroot_ConnectionObserver*)Root).OnConnectionStateChanged(connected);
        }

        internal bool WaitFor(bool connected, uint milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            lock (lock_)
            {
                while (Connection.Connected != connected && DateTime.Now < end)
                {
                    Monitor.Wait(lock_, end - DateTime.Now);
                }
            }
            return Connection.Connected == connected;
        }
    }

    internal class SimUdpServer
    {
        internal ushort Port;
        internal string IPMask;
        internal string VirtualId;
        internal UdpClient Socket;
    }

    internal unsafe class SimSelector
    {
        // gcroot to the managed ComfortDeviceSelector
        internal global::gcroot_ComfortDeviceSelector Root;
    }

    internal class SimAutoConnection
    {
        internal int Selector;
    }

    internal static class ConnectionHandlingNativeExternal
    {
        static uint keepAliveInterval_ = 1000;
        static uint checkTimeout_ = 3000;
        static uint queueUpdateIntervalInUs_ = 1000;
        static uint bufferSize_ = 65536;
        static readonly List<SimConnection> connections_ = new List<SimConnection>();

        internal static void SetConnectionKeepAliveInterval(uint intervalInMs) { keepAliveInterval_ = intervalInMs; }
        internal static uint GetConnectionKeepAliveInterval() { return keepAliveInterval_; }
        internal static void SetConnectionCheckTimeout(uint timeoutInMs) { checkTimeout_ = timeoutInMs; }
        internal static uint GetConnectionCheckTimeout() { return checkTimeout_; }
        internal static void SetQueueUpdateIntervalInUs(uint us) { queueUpdateIntervalInUs_ = us; }
        internal static uint GetConnectionBufferSize() { return bufferSize_; }
        internal static void SetConnectionBufferSize(uint size) { bufferSize_ = size; }

        internal static unsafe ConnectionNativeExternal* NewConnection(Connection owner, uint serialNumber, ConnectionType type, string address)
        {
            SimConnection connection = new SimConnection { SerialNumber = serialNumber, Type = type, Address = address };
            connection.Root = (void*)Marshal.AllocHGlobal(IntPtr.Size);
            Module1.CreateWeakConnectionReference((PriviNor.qq*)connection.Root, owner);
            lock (connections_)
            {
                connections_.Add(connection);
            }
            return NativeObjects.New<ConnectionNativeExternal>(connection, 8);
        }

        internal static unsafe void DeleteConnection(ConnectionNativeExternal* data)
        {
            if (data == null)
            {
                return;
            }
            SimConnection connection = NativeObjects.Get<SimConnection>(data, 8);
            Disconnect(*(int*)((byte*)data + 8));
            lock (connections_)
            {
                connections_.Remove(connection);
            }
            GCHandle.FromIntPtr(*(IntPtr*)connection.Root).Free();
            Marshal.FreeHGlobal((IntPtr)connection.Root);
            NativeObjects.Delete(data);
        }

        /// <summary>
        /// Whether the connection took the VCI over from another host.
        /// </summary>
        internal static bool CheckForceConnection(int handle)
        {
            return NativeObjects.Get<SimConnection>(handle).Forced;
        }

        internal static int GetConnectType(int handle)
        {
            return (int)NativeObjects.Get<SimConnection>(handle).Type;
        }

        internal static bool IsConnected(int handle)
        {
            return NativeObjects.Get<SimConnection>(handle).Connected;
        }

        /// <summary>
        /// Connects to the VCI. A VCI another host (or connection) is connected to is taken over
        /// only when unlock is set; the other connection is then lost.
        /// </summary>
        internal static bool Connect(int handle, bool unlock)
        {
            SimConnection connection = NativeObjects.Get<SimConnection>(handle);
            SimVci vci = connection.Vci;
            if (vci == null)
            {
                return false;
            }
            lock (vci.Lock)
            {
                if (connection.Connected)
                {
                    return true;
                }
                bool inUse = !string.IsNullOrEmpty(vci.ConnectedTo);
                if (inUse && !unlock)
                {
                    return false;
                }
                connection.Forced = inUse;
                vci.ConnectedTo = Environment.MachineName;
            }
            List<SimConnection> others;
            lock (connections_)
            {
                others = connections_.Where(c => c != connection && c.Connected && c.SerialNumber == connection.SerialNumber).ToList();
            }
            others.ForEach(c => c.Inform(false));
            connection.Inform(true);
            return true;
        }

        internal static void Disconnect(int handle)
        {
            SimConnection connection = NativeObjects.Get<SimConnection>(handle);
            if (!connection.Connected)
            {
                return;
            }
            SimVci vci = VciStandIn.Find(connection.SerialNumber);
            if (vci != null)
            {
                lock (vci.Lock)
                {
                    vci.ConnectedTo = null;
                }
            }
            connection.Inform(false);
        }

        /// <summary>
        /// The VCI's information as it reports it over the connection.
        /// </summary>
        internal static VCIDeviceInformation ReadDeviceInformation(int handle)
        {
            SimVci vci = ConnectedVci(handle);
            lock (vci.Lock)
            {
                return vci.Information();
            }
        }

        /// <summary>
        /// Restarts the VCI, which drops the connection.
        /// </summary>
        internal static bool ResetDevice(int handle)
        {
            ConnectedVci(handle);
            Disconnect(handle);
            return true;
        }

        /// <summary>
        /// The VCI of a connection that is up; a command on any other fails.
        /// </summary>
        internal static SimVci ConnectedVci(int handle)
        {
            SimConnection connection = NativeObjects.Get<SimConnection>(handle);
            SimVci vci = connection.Connected ? connection.Vci : null;
            if (vci == null)
            {
                throw new InvalidOperationException("The connection to VCI " + connection.SerialNumber + " is not open.");
            }
            return vci;
        }

        internal static unsafe ConnectionObserverNativeExternal* NewObserver(ConnectionObserver owner, int connectionHandle)
        {
            SimObserver observer = new SimObserver { Connection = NativeObjects.Get<SimConnection>(connectionHandle) };
            observer.Root = (void*)Marshal.AllocHGlobal(IntPtr.Size);
            Module1.CreateObserverRoot((global::gcroot_ConnectionObserver*)observer.Root, owner);
            observer.Connection.Observers.Add(observer);
            return NativeObjects.New<ConnectionObserverNativeExternal>(observer, 4);
        }

        internal static unsafe void DeleteObserver(ConnectionObserverNativeExternal* data)
        {
            if (data == null)
            {
                return;
            }
            SimObserver observer = NativeObjects.Get<SimObserver>(data, 4);
            observer.Connection.Observers.Remove(observer);
            Module1.DestroyObserverRoot((global::gcroot_ConnectionObserver*)observer.Root);
            Marshal.FreeHGlobal((IntPtr)observer.Root);
            NativeObjects.Delete(data);
        }

        /// <summary>
        /// Frees a native object that holds nothing else.
        /// </summary>
        internal static unsafe void DeleteObject(void* data)
        {
            NativeObjects.Delete(data);
        }

        internal static unsafe NativeObserverWaiter* NewObserverWaiter(int observerHandle)
        {
            return NativeObjects.New<NativeObserverWaiter>(NativeObjects.Get<SimObserver>(observerHandle), 4);
        }

        internal static unsafe VCFUSBConfigNativeExternal* NewDeviceSelector(ComfortDeviceSelector owner)
        {
            SimSelector selector = new SimSelector();
            VCFUSBConfigNativeExternal* data = NativeObjects.New<VCFUSBConfigNativeExternal>(selector, 4);
            fixed (global::gcroot_ComfortDeviceSelector* root = &selector.Root)
            {
                Module1.CreateSelectorRoot(root, owner);
            }
            return data;
        }

        internal static unsafe void DeleteDeviceSelector(VCFUSBConfigNativeExternal* data)
        {
            if (data == null)
            {
                return;
            }
            fixed (global::gcroot_ComfortDeviceSelector* root = &NativeObjects.Get<SimSelector>(data, 4).Root)
            {
                Module1.DestroySelectorRoot(root);
            }
            NativeObjects.Delete(data);
        }

        internal static unsafe NativeAutoConnection* NewAutoConnection(int selectorHandle)
        {
            NativeObjects.Get<SimSelector>(selectorHandle);
            return NativeObjects.New<NativeAutoConnection>(new SimAutoConnection { Selector = selectorHandle }, 4);
        }
    }

    internal static class UDPHandlingNativeExternal
    {
        internal static unsafe UDPServerNativeExternal* NewServer(ushort port, string ipMask, string virtualId)
        {
            return NativeObjects.New<UDPServerNativeExternal>(new SimUdpServer { Port = port, IPMask = ipMask, VirtualId = virtualId }, 4);
        }

        internal static unsafe void DeleteServer(UDPServerNativeExternal* data)
        {
            if (data != null)
            {
                StopServer(*(int*)((byte*)data + 4));
                NativeObjects.Delete(data);
            }
        }

        /// <summary>
        /// Listens on this machine's addresses at the server's port and answers every datagram from
        /// a sender that the IP mask lets in (a "*" part matches any) with the virtual VCI's id. A
        /// port in use makes it throw.
        /// </summary>
        internal static void StartServer(int handle)
        {
            SimUdpServer server = NativeObjects.Get<SimUdpServer>(handle);
            if (server.Socket != null)
            {
                return;
            }
            UdpClient socket = new UdpClient(AddressFamily.InterNetwork) { ExclusiveAddressUse = true };
            socket.Client.Bind(new IPEndPoint(IPAddress.Any, server.Port));
            server.Socket = socket;
            Answer(server, socket);
        }

        static void Answer(SimUdpServer server, UdpClient socket)
        {
            socket.BeginReceive(result =>
            {
                try
                {
                    IPEndPoint sender = null;
                    socket.EndReceive(result, ref sender);
                    string[] mask = server.IPMask.Split('.');
                    string[] address = sender.Address.ToString().Split('.');
                    if (mask.Length == address.Length && mask.Zip(address, (part, actual) => part == "*" || part == actual).All(match => match))
                    {
                        byte[] answer = Encoding.ASCII.GetBytes(server.VirtualId);
                        socket.Send(answer, answer.Length, sender);
                    }
                    Answer(server, socket);
                }
                catch (Exception e) when (e is ObjectDisposedException || e is SocketException)
                {
                    // the server stopped
                }
            }, null);
        }

        internal static void StopServer(int handle)
        {
            SimUdpServer server = NativeObjects.Get<SimUdpServer>(handle);
            if (server.Socket != null)
            {
                server.Socket.Close();
                server.Socket = null;
            }
        }
    }
}

namespace nativeBaseclasses
{
    using PriviNor;
    using PriviNor.ConnectionHandling;

    /// <summary>
    /// What a native observer offers: waiting for its connection to come up or go down.
    /// </summary>
    internal static class ELDAVANNativeDynamicAccess
    {
        internal static bool WaitForConnection(int handle, uint milliseconds)
        {
            return NativeObjects.Get<SimObserver>(handle).WaitFor(true, milliseconds);
        }

        internal static bool WaitForDisconnect(int handle, uint milliseconds)
        {
            return NativeObjects.Get<SimObserver>(handle).WaitFor(false, milliseconds);
        }

        internal static bool IsConnected(int handle)
        {
            return NativeObjects.Get<SimObserver>(handle).IsConnected;
        }
    }
}

namespace PriviNor.ConnectionHandling.Scan
{
    internal unsafe class SimScanService
    {
        // gcroot to the managed VCIScanService
        internal void* Root;
        internal readonly List<int> Scanners = new List<int>();
        internal readonly List<MappedProperties> Properties = new List<MappedProperties>();
        internal Dictionary<uint, VCIDeviceInformation> Found = new Dictionary<uint, VCIDeviceInformation>();
    }

    internal class SimScanner
    {
        internal ConnectionType Type;
        internal int Acceptor;
        // addresses the UDP scanner asks besides its broadcast
        internal readonly List<string> Addresses = new List<string>();

        /// <summary>
        /// The connection on which the scanner reaches the VCI, or null.
        /// </summary>
        internal VCIConnectionInformation Reach(SimVci vci)
        {
            if (Type == ConnectionType.USB)
            {
                return vci.Usb ? new VCIConnectionInformation { Type = ConnectionType.USB, Address = "" } : null;
            }
            bool answers = vci.Tcp && (vci.Broadcast || Addresses.Contains(vci.Address));
            return answers ? new VCIConnectionInformation { Type = ConnectionType.TCP, Address = vci.Address, Port = vci.Port } : null;
        }
    }

    internal class SimAcceptor
    {
        internal IScanAcceptor Owner;
    }

    internal class SimMappedProperty
    {
        internal MappedProperties Property;
    }

    internal static class ScanNativeExternal
    {
        internal static unsafe VCFVCIScanService* NewScanService(VCIScanService owner, int[] scanners)
        {
            SimScanService service = new SimScanService();
            service.Root = (void*)Marshal.AllocHGlobal(IntPtr.Size);
            Module1.CreateScanServiceRoot((global::gcroot_VCIScanService*)service.Root);
            Module1.AssignScanServiceRoot((global::gcroot_VCIScanService*)service.Root, owner);
            service.Scanners.AddRange(scanners);
            return NativeObjects.New<VCFVCIScanService>(service, 0);
        }

        internal static unsafe void DeleteScanService(VCFVCIScanService* data)
        {
            if (data != null)
            {
                SimScanService service = NativeObjects.Get<SimScanService>(data, 0);
                Module1.DestroyScanServiceRoot((global::gcroot_VCIScanService*)service.Root);
                Marshal.FreeHGlobal((IntPtr)service.Root);
                NativeObjects.Delete(data);
            }
        }

        internal static unsafe void DeleteObject(void* data)
        {
            NativeObjects.Delete(data);
        }

        internal static unsafe UDPScannerNativeExternal* NewUdpScanner()
        {
            return NativeObjects.New<UDPScannerNativeExternal>(new SimScanner { Type = ConnectionType.TCP }, 4);
        }

        internal static unsafe USBScannerNativeExternal* NewUsbScanner()
        {
            return NativeObjects.New<USBScannerNativeExternal>(new SimScanner { Type = ConnectionType.USB }, 4);
        }

        internal static void AddScanAddress(int scanner, string address)
        {
            NativeObjects.Get<SimScanner>(scanner).Addresses.Add(address);
        }

        internal static unsafe void SetScanAcceptor(int scanner, boost.ScanAcceptorPtr* acceptor)
        {
            NativeObjects.Get<SimScanner>(scanner).Acceptor = *(int*)acceptor;
        }

        internal static unsafe ScanAcceptorNativeExternal* NewScanAcceptor(IScanAcceptor owner)
        {
            return NativeObjects.New<ScanAcceptorNativeExternal>(new SimAcceptor { Owner = owner }, 4);
        }

        internal static unsafe MappedPropertyNativeExternal* NewMappedProperty(MappedProperties property)
        {
            return NativeObjects.New<MappedPropertyNativeExternal>(new SimMappedProperty { Property = property }, 4);
        }

        internal static int GetMapProperty(int handle)
        {
            return (int)NativeObjects.Get<SimMappedProperty>(handle).Property;
        }

        internal static unsafe void AddPropertyToAquire(int service, boost.MappedPropertyPtr* property)
        {
            NativeObjects.Get<SimScanService>(service).Properties.Add(NativeObjects.Get<SimMappedProperty>(*(int*)property).Property);
        }

        /// <summary>
        /// Asks every scanner for the VCIs it reaches, which its acceptor takes, and reports them
        /// to the scan service, with the ones new since the last scan and the ones gone.
        /// </summary>
        internal static unsafe void Scan(int handle)
        {
            SimScanService service = NativeObjects.Get<SimScanService>(handle);
            Dictionary<uint, VCIDeviceInformation> found = new Dictionary<uint, VCIDeviceInformation>();
            foreach (SimScanner scanner in service.Scanners.Select(s => NativeObjects.Get<SimScanner>(s)))
            {
                IScanAcceptor acceptor = (scanner.Acceptor == 0) ? null : NativeObjects.Get<SimAcceptor>(scanner.Acceptor).Owner;
                foreach (SimVci vci in VciStandIn.Vcis)
                {
                    VCIConnectionInformation connection = scanner.Reach(vci);
                    VCIDeviceInformation device;
                    if (connection == null)
                    {
                        continue;
                    }
                    if (!found.TryGetValue(vci.SerialNumber, out device))
                    {
                        device = Acquire(vci, service.Properties);
                    }
                    if (acceptor != null && !(acceptor.IsScannedDeviceValid(device) && acceptor.AcceptsDeviceAndConnection(device, connection)))
                    {
                        continue;
                    }
                    device.Connections.Add(connection);
                    found[vci.SerialNumber] = device;
                }
            }
            List<VCIDeviceInformation> newDevices = found.Values.Where(d => !service.Found.ContainsKey(d.SerialNumber)).ToList();
            List<VCIDeviceInformation> removedDevices = service.Found.Values.Where(d => !found.ContainsKey(d.SerialNumber)).ToList();
            service.Found = found;
            Module1.GetScanServiceFromRoot((global::gcroot_VCIScanService*)service.Root).OnDeviceInformationUpdated(
                new DeviceInformationUpdatedEventArgs(found.Values.ToList(), newDevices, removedDevices));
        }

        /// <summary>
        /// Serial number, hardware type and host in use always; the other properties when asked.
        /// </summary>
        static VCIDeviceInformation Acquire(SimVci vci, List<MappedProperties> properties)
        {
            lock (vci.Lock)
            {
                return new VCIDeviceInformation
                {
                    SerialNumber = vci.SerialNumber,
                    HardwareType = vci.HardwareType,
                    ConnectedTo = vci.ConnectedTo,
                    Name = properties.Contains(MappedProperties.NAME) ? vci.Name : null,
                    FirmwareVersion = properties.Contains(MappedProperties.FIRMWARE_VERSION) ? vci.FirmwareVersion : null,
                    BootLoaderVersion = properties.Contains(MappedProperties.BOOTLOADER_VERSION) ? vci.BootLoaderVersion : null,
                    Description = properties.Contains(MappedProperties.DESCRIPTION) ? vci.Description : null
                };
            }
        }
    }
}
