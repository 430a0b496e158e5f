using System;
using PriviNor.Utilities;

namespace PriviNor.ParameterHandling.MitarixPara
{
    /// <summary>
    /// Wraps a native name extension. m_data is private, so unlike most wrappers here, no other
    /// wrapper can pass this object to a native call. The only native operation reachable through
    /// it is its deletion.
    /// </summary>
    public class MitarixParaNodeNameExtension : IDisposable
    {
        /// <summary>
        /// Pointer to unmanaged original MitarixParaNodeNameExtension object
        /// Content in sample file MitarixParaNodeNameExtension.h
        /// Allows node names (type parameter_name and parameter_alt_name) of the parameter set
        /// start with a $ (dollar) sign denoting that these node names are searched in the database according to their name counterparts
        /// that are given here. 
        /// Name is the default name of a node if found in the database. Both cannot be empty, otherwise, the parameter set is not valid for the device.
        /// </summary>
        /// 

        unsafe private MitarixParaNodeNameExtensionNative* m_data;

        unsafe public MitarixParaNodeNameExtension()
        {
            m_data = PriviNor.ParameterHandling.NativeMethods.MitarixParaNodeNameExtension_New();
        }

        /// <summary>  
        /// Destructor of MitarixParaNodeNameExtension which invokes the destructors of the members
        ///
        ///Content in sample file MitarixParaNodeNameExtension.h
        ///~MitarixParaNodeNameExtension()
        /// </summary>
        /// 
        ~MitarixParaNodeNameExtension() {
            // Runs only when Dispose was skipped, because Dispose suppresses finalization.
            MitarixParaNodeNameExtension_destruct();
        }

        /// <summary>  
        /// Releases the members of MitarixParaNodeNameExtension
        /// </summary>
        /// 
        private void MitarixParaNodeNameExtension_release()
        {
            MitarixParaNodeNameExtension_destruct();
        }

        /// <summary>  
        /// Destructor of MitarixParaNodeNameExtension which invokes the destructors of the members
        ///
        ///Content in sample file MitarixParaNodeNameExtension.h
        ///~MitarixParaNodeNameExtension()
        /// </summary>
        /// 
        unsafe private void MitarixParaNodeNameExtension_destruct()
        {
            PriviNor.ParameterHandling.NativeMethods.MitarixParaNodeNameExtension_Del(m_data);
        }


        /// <summary>
        /// Call no member after Dispose, since m_data keeps the address of the deleted native
        /// object.
        /// </summary>
        unsafe public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        unsafe protected virtual void Dispose(bool disposing)
        {
            // Both branches end in MitarixParaNodeNameExtension_Del; release only forwards to
            // destruct.
            if (disposing)
            {
                // Free any other managed objects here.

                MitarixParaNodeNameExtension_release();
            }
            else
            {
                MitarixParaNodeNameExtension_destruct();
            }
        }
    }
}
