using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using PriviNor.Utilities;
// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable VirtualMemberCallInConstructor

namespace PriviNor.ConnectionHandling
{
    /// <summary> 
    ///Client or server can use this class to establish a UDP connection.
    /// </summary>
    public partial class UDPServer : IDisposable
    {
        unsafe private UDPServerNativeExternal* m_data;

        /// <summary>
        /// The server of a virtual VCI: it listens on the port of the given address and answers
        /// with the virtual id.
        /// </summary>
        public unsafe UDPServer(ushort port, string ipMask, string virtualId)
        {
            m_data = UDPHandlingNativeExternal.NewServer(port, ipMask, virtualId);
        }

        private unsafe void Dispose_ManagedClasses()
        {
            UDPHandlingNativeExternal.DeleteServer(m_data);
            m_data = null;
        }
        
        private void Destroy(){
            Dispose_ManagedClasses();
        }

        ~UDPServer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public unsafe void Start()
        {
            // Start and Stop both pass the int held 4 bytes into the native block, so m_data must
            // be live for either call.
            UDPHandlingNativeExternal.StartServer(*(int*)((byte*)m_data + 4));
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public unsafe void Stop()
        {
            UDPHandlingNativeExternal.StopServer(*(int*)((byte*)m_data + 4));
        }
       
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
            // Both branches run the same cleanup, so disposal and finalization behave alike.
            if (isDisposing)
            {
                Dispose_ManagedClasses();
            }
            else
            {
                Dispose_ManagedClasses();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Prevents the finalizer from repeating the cleanup.
            GC.SuppressFinalize(this);
        }

    }
}
