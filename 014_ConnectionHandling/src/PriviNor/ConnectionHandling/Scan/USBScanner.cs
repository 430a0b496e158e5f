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
