using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using PriviNor.Utilities;
// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable VirtualMemberCallInConstructor

namespace PriviNor.ConnectionHandling
{
    ///<summary>
    ///Base class for connection observers. It is used to monitor a client connection.
    ///</summary>
    public partial class ConnectionObserver : IDisposable
    {
        /// <summary>
        /// Every native call in this class reads through this pointer, so it must point at a live
        /// native block whenever a member is used.
        /// </summary>
        internal unsafe ConnectionObserverNativeExternal* m_data;

        /// <summary>
        /// Observes the connection: its state changes reach OnConnectionStateChanged.
        /// </summary>
        public unsafe ConnectionObserver(Connection connection)
        {
            m_data = ConnectionHandlingNativeExternal.NewObserver(this, connection.NativeHandle);
        }

        private unsafe void Dispose_ManagedClasses()
        {
            ConnectionHandlingNativeExternal.DeleteObserver(m_data);
            m_data = null;
        }

        private void Destroy(){
            Dispose_ManagedClasses();
        }

        /// <summary>
        /// Runs only if Dispose() was never called, because Dispose() suppresses finalization;
        /// cleanup then goes through the false branch.
        /// </summary>
        ~ConnectionObserver()
        {
            Dispose(false);
        }    

        /// <summary>
        ///This event is raised when client application sends a command to a connection.
        /// </summary>
        /// <param name="command">The command.</param>
        public virtual void OnCommand(VCICommand command)
        {
        }

        /// <summary>
        /// This event is raised when client application sends a connection state changed event to a connection.
        /// </summary>
        /// <param name="connected">connected state</param>
        public virtual void OnConnectionStateChanged([MarshalAs(UnmanagedType.U1)] bool connected)
        {
        }

        /// <summary>
        /// This event is raised when client application sends VCIData to a connection.
        /// </summary>
        /// <param name="data">The data.</param>
        public virtual void OnData(VCIData data)
        {
        }
    
        /// <summary>
        /// This event is raised when client application sends a error indication to a connection.
        /// </summary>
        /// <param name="error">The error.</param>
        public virtual void OnError(ELDAVANIndication error)
        {
        }

        /// <summary> 
        /// This event is raised when client application sends a info indication to a connection.
        /// </summary>
        /// <param name="info">The info.</param>
        public virtual void OnInfo(ELDAVANIndication info)
        {
        }

        /// <summary>
        /// This event is raised when client application sends a bus load indication to a connection.
        /// </summary>
        /// <param name="busLoad">The bus load.</param>
        public virtual void OnBusLoad(VCIBusLoad busLoad)
        {
        }

        /// <summary>
        /// This event is raised when client application sends a block sequencer command to a connection.
        /// </summary>
        /// <param name="command">The command.</param>
        public virtual void OnBlockSequencerCommand(VCIBSCommand command)
        {
        }

        /// <summary>
        /// This event is raised when client application sends a block sequencer status to a connection.
        /// </summary>
        /// <param name="status">The status.</param>
        public virtual void OnBlockSequencerStatus(VCIBSStatus status)
        {
        }

        /// <summary>
        /// This event is raised when client application sends a block sequencer error indication to a connection.
        /// </summary>
        /// <param name="error">The error.</param>
        public virtual void OnBlockSequencerError(VCIBSIndication error)
        {
        }

        /// <summary> 
        ///This event is raised when client application sends a VCIFileEcu to a connection.
        /// </summary>
        /// <param name="fileEcu">The file ECU.</param>
        public virtual void OnFileEcu(VCIFileEcu fileEcu)
        {
        }

        /// <summary>
        /// This event is raised when client application sends a VCI field io request to a connection.
        /// </summary>
        /// <param name="fioRequest">The fio request.</param>
        public virtual void OnFioRequest(VCIFioRequest fioRequest)
        {
        }
        
        /// <summary>
        /// Waits for connection, until connection occurs or milliseconds expire
        /// </summary>
        /// <param name="milliseconds">number of milliseconds that should be waited</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool WaitForConnection(uint milliseconds)
        {
            // Passes the int stored 4 bytes into the native block, not the pointer itself;
            // IsConnected and WaitForDisconnect read the same slot. The wait ends at connection or
            // after the given milliseconds.
            return (nativeBaseclasses.ELDAVANNativeDynamicAccess.WaitForConnection(*(int*)((byte*)m_data + 4), milliseconds));
        }
    
        /// <summary>
        ///  Waits for disconnect, until disconnect occurs or milliseconds expire
        /// </summary>
        /// <param name="milliseconds">number of milliseconds that should be waited</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool WaitForDisconnect(uint milliseconds)
        {
            return (nativeBaseclasses.ELDAVANNativeDynamicAccess.WaitForDisconnect(*(int*)((byte*)m_data + 4), milliseconds));
        }

        
        /// <summary>
        /// Determines whether this instance is connected.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </returns>
        public unsafe bool IsConnected
        {
            // U1 marshals the result as a one-byte bool rather than the four-byte default.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (nativeBaseclasses.ELDAVANNativeDynamicAccess.IsConnected(*(int*)((byte*)m_data + 4)));
            }
        }

        /// <summary>
        /// Gets the native pointer.
        /// </summary>
        public unsafe ELDAVANSharedNativeExternal* getNative() {
            // Same address as m_data, only retyped; nothing is copied.
            return ((ELDAVANSharedNativeExternal*)(m_data));
        }

        /// <summary>
        /// Under .NET 4, corrupted-state exceptions such as access violations reach catch blocks
        /// only in methods marked with this attribute.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
            // Both branches end in Dispose_ManagedClasses, the true one by way of Destroy.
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
            // Stops the finalizer from running the cleanup a second time after an explicit
            // Dispose.
            GC.SuppressFinalize(this);
        }

    }
}
