using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using PriviNor.Utilities;
// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable VirtualMemberCallInConstructor

namespace PriviNor.ConnectionHandling.Scan
{
    /// <summary>
    ///This class can be used to scan for USB devices.
    /// </summary>
    public partial class USBScanner : IScanner, IDisposable
    {
        internal unsafe USBScannerNativeExternal* m_data;

        /// <summary>
        /// Finds VCIs connected over USB.
        /// </summary>
        public unsafe USBScanner()
        {
            m_data = ScanNativeExternal.NewUsbScanner();
        }

        private unsafe void Dispose_ManagedClasses()
        {
            ScanNativeExternal.DeleteObject(m_data);
            m_data = null;
        }
        
        /// <summary>
        /// The scanner finds VCIs on USB connections.
        /// </summary>
        public ConnectionType ConnectionType
        {
            get { return ConnectionType.USB; }
        }

		private void Destroy(){
            Dispose_ManagedClasses();
        }

        /// <summary>
        /// Reached only if Dispose() was never called.
        /// </summary>
        ~USBScanner()
        {
            Dispose(false);
        }
        
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
            // Both branches call Dispose_ManagedClasses, so explicit disposal and finalization do
            // the same work.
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
            // Prevents the finalizer from repeating the cleanup after Dispose().
            GC.SuppressFinalize(this);
        }

    }
}
