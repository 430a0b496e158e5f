using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using PriviNor.Utilities;
// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable VirtualMemberCallInConstructor

namespace PriviNor.ConnectionHandling.Scan
{
    /// <summary>
    /// A custom scan acceptor that can be used to pre-filter ConnectionInformation and DeviceInformation.
    /// </summary>
    public abstract partial class IScanAcceptor : IDisposable 
    {
        /// <summary>
        /// UDPScanner reads this field directly and passes the address 4 bytes into this block, so
        /// the block must be live when SetScanAcceptor runs.
        /// </summary>
        internal unsafe ScanAcceptorNativeExternal* m_data;

        protected unsafe IScanAcceptor()
        {
            m_data = ScanNativeExternal.NewScanAcceptor(this);
        }

        private unsafe void Dispose_ManagedClasses()
        {
            ScanNativeExternal.DeleteObject(m_data);
            m_data = null;
        }
        
		/// <summary>
        /// This method can be used to pre-filter ConnectionInformation here.
        /// </summary>
        /// <param name="deviceInfo">device infos</param>
        /// <param name="connInfo">ConnectionInformation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool AcceptsDeviceAndConnection(VCIDeviceInformation deviceInfo, VCIConnectionInformation connInfo);

        /// <summary>
        /// This method can be used to check if a DeviceInformation is valid here.
        /// </summary>
        /// <param name="deviceInfo">device infos</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool IsScannedDeviceValid(VCIDeviceInformation deviceInfo);
           
		
		private void Destroy(){
            Dispose_ManagedClasses();
        }

        /// <summary>
        /// Runs only when Dispose() was not called.
        /// </summary>
        ~IScanAcceptor()
        {
            Dispose(false);
        }
      
        /// <summary>
        /// Only the true branch goes through Destroy; both reach Dispose_ManagedClasses.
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
            // Keeps the finalizer from running the cleanup again.
            GC.SuppressFinalize(this);
        }

    }
}
