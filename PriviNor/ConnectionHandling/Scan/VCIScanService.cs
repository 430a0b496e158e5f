using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using PriviNor.Utilities;
// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable VirtualMemberCallInConstructor

namespace PriviNor.ConnectionHandling.Scan
{
    /// <summary>
    /// VCIScanService can be used to scan for VCI devices and their connection information
    /// </summary>
    public partial class VCIScanService : IDisposable
    {
        
        /// <summary>
        /// This event is raised if DeviceInformation is updated
        /// </summary>
        public event EventHandler<DeviceInformationUpdatedEventArgs> DeviceInformationUpdated;
       
        /// <summary>
        /// Raises the <see cref="DeviceInformationUpdated"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        protected void raise_DeviceInformationUpdated(object sender, DeviceInformationUpdatedEventArgs e)
        {
            // The local copy keeps a concurrent unsubscribe from nulling the delegate between
            // check and call.
            var evt = DeviceInformationUpdated;
            if (evt != null){
                evt(sender, e);
            }
        }

        /// <summary>
        /// Scan reads its handle at offset 0 of this block, unlike the offset 4 used by the other
        /// classes here.
        /// </summary>
        unsafe private VCFVCIScanService* m_data;

        /// <summary>
        /// A scan with the given scanners; each Scan reports what they find through
        /// DeviceInformationUpdated.
        /// </summary>
        public unsafe VCIScanService(params IScanner[] scanners)
        {
            int[] handles = new int[scanners.Length];
            for (int i = 0; i < scanners.Length; i++)
            {
                UDPScanner udpScanner = scanners[i] as UDPScanner;
                handles[i] = *(int*)((null != udpScanner) ? (byte*)udpScanner.m_data + 4 : (byte*)((USBScanner)scanners[i]).m_data + 4);
            }
            m_data = ScanNativeExternal.NewScanService(this, handles);
        }

        private unsafe void Dispose_ManagedClasses()
        {
            ScanNativeExternal.DeleteScanService(m_data);
            m_data = null;
        }
        
        /// <summary>
        /// This method can be used to start the scanning for DeviceInformation and ConnectionInformation
        /// </summary>
        public unsafe void Scan()
        {
            ScanNativeExternal.Scan(*(int*)m_data);
        }
		
		private void Destroy(){
            Dispose_ManagedClasses();
        }
        /// <summary>
        /// This method should be used if a device infomation is updated or changed
        /// </summary>
        /// <param name="args">The <see cref="DeviceInformationUpdatedEventArgs"/> instance containing the event data.</param>
        public void OnDeviceInformationUpdated(DeviceInformationUpdatedEventArgs args)
        {
			// Sender is always this, whatever the caller.
			EventHandler<DeviceInformationUpdatedEventArgs> evt ;
  			evt = DeviceInformationUpdated;
  			if (evt != null){			
                evt(this, args);
  			}
        }

        /// <summary>
        /// Adds a MappedProperty to the list of properties to aquire
        /// </summary>
        /// <param name="MappedProp">The mapped prop.</param>
        public unsafe void AddPropertyToAquire(MappedProperty MappedProp)
        {
            // The second argument is an address inside MappedProp's native block, computed rather
            // than read; a null MappedProp throws NullReferenceException before the native call,
            // and its block must be live.
            ScanNativeExternal.AddPropertyToAquire(*(int*)m_data, (boost.MappedPropertyPtr*)((byte*)MappedProp.m_data + 4));
        }

        ~VCIScanService()
        {
            Dispose(false);
        }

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
            // Stops the finalizer from repeating the cleanup.
            GC.SuppressFinalize(this);
        }

    }
}
