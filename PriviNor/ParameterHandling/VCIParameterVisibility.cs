using System;

namespace PriviNor.ParameterHandling
{
    /// <summary>
    /// Wraps a native VCIParameterVisibility. m_data is internal so other wrappers in this assembly
    /// can pass it to native calls.
    /// </summary>
    public class VCIParameterVisibility : IDisposable
    {
        /// <summary>
        /// Pointer to unmanaged original VCIParameterVisibility object
        /// Content in sample file ParameterHandling.h
        /// </summary>
        /// 
        unsafe internal VCIParameterVisibilityNative* m_data;

        /// <summary>
        /// The visibility of the parameter.
        /// </summary>
        unsafe public VCIParameterVisibility(VCIParameter parameter)
        {
            m_data = PriviNor.ParameterHandling.NativeMethods.VCIParameterVisibility_New(parameter.m_data);
        }


        /// <summary>  
        /// Destructor of VCIParameterVisibility which invokes the destructors of the members
        ///
        ///Content in sample file ParameterHandling.h
        ///~VCIParameterVisibility()
        /// </summary>
        /// 
        ~VCIParameterVisibility() {
            // Runs only when Dispose was skipped, because Dispose suppresses finalization.
            VCIParameterVisibilty_destruct();
        }

        /// <summary>  
        /// Destructor of VCIParameterVisibility which invokes the destructors of the members
        ///
        ///Content in sample file ParameterHandling.h
        ///~VCIParameterVisibility()
        /// </summary>
        /// 
        unsafe private void VCIParameterVisibilty_destruct()
        {
            PriviNor.ParameterHandling.NativeMethods.VCIParameterVisibility_Del(m_data);
            m_data = null;
        }
        
        
        unsafe public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed only after the native delete returns.
            GC.SuppressFinalize(this);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        unsafe protected virtual void Dispose(bool disposing)
        {
            // Both branches call VCIParameterVisibility_Del, so disposal and finalization free the
            // native object the same way.
            if (disposing)
            {
                // Free any other managed objects here.

                VCIParameterVisibilty_destruct();
            }
            else
            {
                VCIParameterVisibilty_destruct();
            }
        }
    }
}
