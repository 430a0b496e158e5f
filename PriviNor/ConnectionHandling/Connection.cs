using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using PriviNor.Utilities;
// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable VirtualMemberCallInConstructor

namespace PriviNor.ConnectionHandling
{
    /// <summary>
    /// Connection can be used to inform clients about connection states and information.
    /// Clients can also send Connection observations to all streams provided by this interface.
    /// </summary>
    public partial class Connection : IConnectionToInformAboutObservation, IDisposable
    {
        /// <summary>
        /// This event is raised on Connection Event.
        /// </summary>
        public event EventHandler<ConnectionEventArgs> ConnectionEvent;
        /// <summary>
        /// This event is raised if a new Connection was established
        /// </summary>
        public event EventHandler Connected;
        /// <summary>
        /// This event is raised, if a connection was disconnected
        /// </summary>
        public event EventHandler ConnectionLost;
        /// <summary>
        /// Raises the <see cref="ConnectionEvent"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        protected void raise_ConnectionEvent(object sender, ConnectionEventArgs e)
        {	
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot turn the call into a null dereference.
            var evt = ConnectionEvent;
            if (evt != null)
            {
                evt(sender, e);
            }           
        }

        /// <summary>
        /// Raises the <see cref="Connected"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        protected void raise_Connected(object sender, EventArgs e)
        {
            var evt = Connected;
            if (evt != null)
            {
                evt(sender, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ConnectionLost"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        protected void raise_ConnectionLost(object sender, EventArgs e)
        {
            var evt = ConnectionLost;
            if (evt != null)
            {
                evt(sender, e);
            }
        }

        /// <summary>
        /// Sets the keep alive message sending interval.
        /// </summary>
        /// <param name="intervalInMs">The interval in ms.</param>
        public static void SetConnectionKeepAliveInterval(uint intervalInMs)
        {
            // Static, so the value belongs to no single instance; it goes to the native layer
            // unchanged, in milliseconds, e.g. 500 for half a second.
            ConnectionHandlingNativeExternal.SetConnectionKeepAliveInterval(intervalInMs);
        }

        /// <summary>
        /// Gets the keep alive message sending interval.
        /// </summary>
        public static uint GetConnectionKeepAliveInterval()
        {
            return (ConnectionHandlingNativeExternal.GetConnectionKeepAliveInterval());
        }

        /// <summary>
        /// Sets the connection check timeout.
        /// </summary>
        /// <param name="timeoutInMs">The timeout in ms.</param>
        public static void SetConnectionCheckTimeout(uint timeoutInMs)
        {
            // Milliseconds, passed through unchanged like the keep-alive interval.
            ConnectionHandlingNativeExternal.SetConnectionCheckTimeout(timeoutInMs);
        }

        /// <summary>
        /// Gets the connection check timeout.
        /// </summary>
        public static uint GetConnectionCheckTimeout()
        {
            return (ConnectionHandlingNativeExternal.GetConnectionCheckTimeout());
        }

        /// <summary>
        /// Gets a value indicating whether [check force connection].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [check force connection]; otherwise, <c>false</c>.
        /// </value>
        public unsafe bool CheckForceConnection
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // This class reads its handle 8 bytes into the native block, whereas the observer,
                // server and scanners read at 4.
                return (ConnectionHandlingNativeExternal.CheckForceConnection(*(int*)((byte*)m_data + 8)));
            }
        }
           
        /// <summary>
        /// Gets the type of the connect.
        /// </summary>
        /// <value>
        /// The type of the connect.
        /// </value>
        public unsafe ConnectionType ConnectType
        {
            get
            {
                // The enum cast does not check the value, so a number outside ConnectionType from
                // the native side yields an unnamed enum value.
                return (ConnectionType)(ConnectionHandlingNativeExternal.GetConnectType(*(int*)((byte*)m_data + 8)));
            }
        }

        /// <summary>
        /// Holds the last state seen through IsConnected, OnConnected or OnConnectionLost.
        /// </summary>
        private bool m_connected;
        
        /// <summary>
        /// Determines whether this instance is connected.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </returns>
        public unsafe bool IsConnected
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Each read queries the native side and refreshes m_connected.
                bool returnValue = (ConnectionHandlingNativeExternal.IsConnected(*(int*)((byte*)m_data + 8)));
                m_connected = returnValue;
                return (returnValue);
            }
        }

        /// <summary>
        /// Sets the queue update interval
        /// </summary>
        /// <param name="us">timeout in us</param>
        public static void SetQueueUpdateIntervalInUs(uint us)
        {
            // Microseconds, not milliseconds: 1000 means 1 ms.
            ConnectionHandlingNativeExternal.SetQueueUpdateIntervalInUs(us);
        }

        /// <summary>
        /// Gets or sets the size of the connection buffer.
        /// </summary>
        /// <value>
        /// The size of the connection buffer.
        /// </value>
        public static uint ConnectionBufferSize
        {
            get
            {
                return (ConnectionHandlingNativeExternal.GetConnectionBufferSize());
            }
            set
            {
                ConnectionHandlingNativeExternal.SetConnectionBufferSize(value);
            }
        }
        /// <summary>
        ///This method is called when a connection event occurs.
        /// </summary>
        /// <param name="args">IConnectionEvent Args</param>
        public void OnConnectionEvent(ConnectionEventArgs args)
        {
                    // Unlike the raise_ helpers, the On methods always pass this as the sender.
                    EventHandler<ConnectionEventArgs> evt = ConnectionEvent;
                    if (evt != null){
                    evt(this, args);
                    }
        }

        /// <summary>
        /// This method should be used if a connection was established
        /// </summary>
        public void OnConnected()
        {
        	// The flag is set before handlers run, so it already matches the new state inside
        	// them.
        	m_connected = true;
			EventHandler evt;
            EventArgs args = new EventArgs();
  			evt = Connected;
  			if (evt != null){			
                evt(this, args);
  			}
        }


        /// <summary>
        /// This method should be used if a connection was disconnected
        /// </summary>
        public void OnConnectionLost()
        {
            // Cleared before handlers run, mirroring OnConnected.
            m_connected = false;
			EventHandler evt;
            EventArgs args = new EventArgs();
  			evt = ConnectionLost;
  			if (evt != null){			
                evt(this, args);
  			}
        }

        /// <summary>
        /// Gets the native pointer.
        /// </summary>
        public unsafe ELDAVANResponseNativeExternal* getNative() {
            // Same address as m_data, retyped to the response type; nothing is copied.
            return ((ELDAVANResponseNativeExternal*)(m_data));
        }
        /// <summary>
        /// Every instance member that calls the native layer dereferences this, so it must point at
        /// a live block.
        /// </summary>
        unsafe private ConnectionNativeExternal* m_data;

        /// <summary>
        /// A connection to the VCI with the given serial number over the given network or USB
        /// connection; Connect opens it.
        /// </summary>
        public unsafe Connection(uint serialNumber, VCIConnectionInformation connection)
        {
            m_data = ConnectionHandlingNativeExternal.NewConnection(this, serialNumber, connection.Type, connection.Address);
        }

        /// <summary>
        /// The handle of the native connection, for the wrappers that work through it.
        /// </summary>
        internal unsafe int NativeHandle
        {
            get { return *(int*)((byte*)m_data + 8); }
        }

        /// <summary>
        /// Opens the connection; Connected is raised when it is up.
        /// </summary>
        /// <param name="unlockDevice">take the VCI over even when another host is connected to it</param>
        /// <returns>true if the connection is open</returns>
        public bool Connect(bool unlockDevice)
        {
            return ConnectionHandlingNativeExternal.Connect(NativeHandle, unlockDevice);
        }

        /// <summary>
        /// Closes the connection; ConnectionLost is raised.
        /// </summary>
        public void Disconnect()
        {
            ConnectionHandlingNativeExternal.Disconnect(NativeHandle);
        }

        /// <summary>
        /// Reads the VCI's information (versions, description) over the open connection.
        /// </summary>
        public VCIDeviceInformation ReadDeviceInformation()
        {
            return ConnectionHandlingNativeExternal.ReadDeviceInformation(NativeHandle);
        }

        /// <summary>
        /// Restarts the VCI; the connection is lost and must be opened again.
        /// </summary>
        public bool ResetDevice()
        {
            return ConnectionHandlingNativeExternal.ResetDevice(NativeHandle);
        }

        private unsafe void Dispose_ManagedClasses()
        {
            ConnectionHandlingNativeExternal.DeleteConnection(m_data);
            m_data = null;
        }

        private void Destroy(){
            Dispose_ManagedClasses();
        }

        /// <summary>
        /// Corrupted-state exceptions reach catch blocks under .NET 4 only in methods with this
        /// attribute.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
            if (isDisposing)
            {
                Destroy();
            }
            else
            {
                Dispose_ManagedClasses();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Keeps the finalizer from repeating the cleanup.
            GC.SuppressFinalize(this);
        }

        ~Connection()
        {
            Dispose(false);
        }
    
    }
}
