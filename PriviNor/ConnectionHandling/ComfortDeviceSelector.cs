using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using PriviNor.Utilities;
// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable VirtualMemberCallInConstructor

namespace PriviNor.ConnectionHandling
{
    /// <summary>
    /// This class can be used to implement a custom device selector. 
    /// Derived classes implement SelectDevice, which is called if a VCI is connected.
    /// </summary>
    public abstract partial class ComfortDeviceSelector : IDisposable 
    {
         /// <summary>
         /// SelectDevice can run several times, once per connected device of the same VCI, so an
         /// implementation must cope with repeated calls.
         /// </summary>
         internal unsafe VCFUSBConfigNativeExternal* m_data;

        protected unsafe ComfortDeviceSelector()
        {
            m_data = ConnectionHandlingNativeExternal.NewDeviceSelector(this);
        }

        private unsafe void Dispose_ManagedClasses()
        {
            ConnectionHandlingNativeExternal.DeleteDeviceSelector(m_data);
            m_data = null;
        }
	
        /// <summary>
        /// Selects the device. This method is called if a device was connected.
        /// Please note, if multiple devices of the same VCI are connected, this method is called multiple times.
        /// </summary>
        /// <param name="devices">The devices.</param>
        public abstract VCIDeviceInformation SelectDevice(List<VCIDeviceInformation> devices);
		
		private void Destroy(){
            Dispose_ManagedClasses();
        }

        /// <summary>
        /// Reached only when Dispose() was not called, because Dispose() suppresses finalization.
        /// </summary>
        ~ComfortDeviceSelector()
        {
            Dispose(false);
        }
       
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
            // Both branches call Dispose_ManagedClasses directly, so explicit disposal and
            // finalization do the same work.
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
            // Prevents a second cleanup through the finalizer.
            GC.SuppressFinalize(this);
        }

    }
}
