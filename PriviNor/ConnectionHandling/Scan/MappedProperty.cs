using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using PriviNor.Utilities;
// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable VirtualMemberCallInConstructor

namespace PriviNor.ConnectionHandling.Scan
{
    /// <summary>
    /// This class can be used to code a binary coded descriptor(protocol wise)
    /// </summary>
    public partial class MappedProperty : IDisposable
    {
        /// <summary>
        /// VCIScanService.AddPropertyToAquire reads this field directly and passes the address 4
        /// bytes into the block.
        /// </summary>
        internal unsafe MappedPropertyNativeExternal* m_data;

        /// <summary>
        /// A property the scan service is to acquire for every VCI it finds.
        /// </summary>
        public unsafe MappedProperty(MappedProperties property)
        {
            m_data = ScanNativeExternal.NewMappedProperty(property);
        }

        private unsafe void Dispose_ManagedClasses()
        {
            ScanNativeExternal.DeleteObject(m_data);
            m_data = null;
        }
        
        
        /// <summary>
        /// Gets the mapped property.
        /// </summary>
        /// <value>
        /// The map property.
        /// </value>
        public unsafe MappedProperties MapProperty
        {
            get
            {
                // The enum cast does not validate, so an unknown native value becomes an unnamed
                // MappedProperties value.
                return (MappedProperties)(ScanNativeExternal.GetMapProperty(*(int*)((byte*)m_data + 4)));
            }
        }
		
		private void Destroy(){
            Dispose_ManagedClasses();
        }

        ~MappedProperty()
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
            // Prevents a second cleanup through the finalizer.
            GC.SuppressFinalize(this);
        }

    }
}
