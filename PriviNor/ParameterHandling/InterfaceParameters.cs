using System;
using PriviNor.Utilities;

namespace PriviNor.ParameterHandling
{
    /// <summary>
    /// Owns one native InterfaceParameters object through m_data and deletes it on Dispose or, if
    /// Dispose was never called, in the finalizer. m_data is private, so no other wrapper can pass
    /// this object to a native call.
    /// </summary>
    public class InterfaceParameters: IDisposable
    {
         /// <summary>
        /// Pointer to unmanaged original InterfaceParameters object
        /// Content in sample file ParameterHandling.h
        /// Parameters used during COM interface handling.
        /// </summary>
        /// Remarks:
        /// No parameter can be added to this list. The list is expected to contain 
        /// those parameters which have a device-specific meaning and which are independant
        /// of the vehicle related parameter read from the ECU file
        unsafe private InterfaceParametersNative* m_data;

        /// <summary>
        /// The parameters of the VCI itself.
        /// </summary>
        unsafe public InterfaceParameters(ParameterHandling parameterHandling)
        {
            m_data = PriviNor.ParameterHandling.NativeMethods.InterfaceParameters_New(parameterHandling.m_data);
        }

        /// <summary>  
        /// Destructor of InterfaceParameters which invokes the destructors of the members
        ///
        ///Content in sample file ParameterHandling.h
        ///~InterfaceParameters()  - Destructor
        /// </summary>
        /// 
        ~InterfaceParameters()
        {
            // Runs only when Dispose was skipped, because Dispose suppresses finalization.
            InterfaceParameters_Destruct();
        }

        /// <summary>  
        /// Releases the members of InterfaceParameters
        /// </summary>
        /// 
        private void InterfaceParameters_Release()
        {
            InterfaceParameters_Destruct();
        }

        /// <summary>  
        /// Destructor of InterfaceParameters which invokes the destructors of the members
        ///
        ///Content in sample file ParameterHandling.h
        ///~InterfaceParameters()  - Destructor
        /// </summary>
        /// 
        unsafe private void InterfaceParameters_Destruct()
        {
            PriviNor.ParameterHandling.NativeMethods.InterfaceParameters_Del(m_data);
            m_data = null;
        }

        /// <summary>
        /// Call no member after Dispose, since m_data still holds the address of the deleted native
        /// object.
        /// </summary>
        unsafe public void Dispose()
        {
            Dispose(true);
            // Comes after Dispose(true), so if the native delete throws, the finalizer stays
            // registered.
            GC.SuppressFinalize(this);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        unsafe protected virtual void Dispose(bool disposing)
        {
            // Both branches end in InterfaceParameters_Del; Release only forwards to Destruct.
            if (disposing)
            {
                // Free any other managed objects here.

                InterfaceParameters_Release();
            }
            else
            {
                InterfaceParameters_Destruct();
            }
        }
    }
}
