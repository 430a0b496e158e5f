using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using PriviNor.Utilities;
// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable VirtualMemberCallInConstructor

namespace PriviNor.ConnectionHandling.Scan
{
    /// <summary>
    /// This class can be used to scan for devices over UDP
    /// </summary>
    public partial class UDPScanner : IScanner, IDisposable
    {
        internal unsafe UDPScannerNativeExternal* m_data;

        /// <summary>
        /// Finds VCIs on the network by broadcast.
        /// </summary>
        public unsafe UDPScanner()
        {
            m_data = ScanNativeExternal.NewUdpScanner();
        }

        /// <summary>
        /// Asks the VCI at this address too, for one that doesn't answer broadcasts.
        /// </summary>
        public unsafe void AddScanAddress(string address)
        {
            ScanNativeExternal.AddScanAddress(*(int*)((byte*)m_data + 4), address);
        }

        private unsafe void Dispose_ManagedClasses()
        {
            ScanNativeExternal.DeleteObject(m_data);
            m_data = null;
        }

        
		/// <summary>
        /// This method can be used to overload the default scan acceptor with a custom scan acceptor.
        /// </summary>
        /// <param name="scanAcceptor">The scan acceptor.</param>
        public unsafe void SetScanAcceptor(IScanAcceptor scanAcceptor) 
		{
			// Passes the address 4 bytes into the acceptor's native block alongside this scanner's
			// handle; a null scanAcceptor throws NullReferenceException before the native call.
			ScanNativeExternal.SetScanAcceptor(*(int*)((byte*)m_data + 4), (boost.ScanAcceptorPtr*)((byte*)scanAcceptor.m_data + 4));
		}
		
        /// <summary>
        /// The scanner finds VCIs on TCP connections.
        /// </summary>
        public ConnectionType ConnectionType
        {
            get { return ConnectionType.TCP; }
        }

		private void Destroy(){
            Dispose_ManagedClasses();
        }

        ~UDPScanner()
        {
            Dispose(false);
        }
        
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
            // Both branches do the same work, so disposal and finalization clean up alike.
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
            // Keeps the finalizer from running again.
            GC.SuppressFinalize(this);
        }

    }
}
