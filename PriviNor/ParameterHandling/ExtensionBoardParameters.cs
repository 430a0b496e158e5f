using System;
using System.Collections.Generic;
using PriviNor.Utilities;


namespace PriviNor.ParameterHandling
{
    /// <summary>
    /// Holds its native object in an internal m_data so other wrappers in this assembly can hand
    /// the pointer to native calls. The object is deleted on Dispose or finalization.
    /// </summary>
    public class ExtensionBoardParameters: IDisposable
    {
        /// <summary>
        /// Pointer to unmanaged original ExtensionBoardParameters object
        /// Content in sample file ParameterHandling.h
        /// List of all relevant ECU parameters of every ECU
        /// </summary>
        unsafe internal ExtensionBoardParametersNative* m_data;

        /// <summary>
        /// The parameters of the VCI's extension board.
        /// </summary>
        unsafe public ExtensionBoardParameters(ParameterHandling parameterHandling)
        {
            m_data = PriviNor.ParameterHandling.NativeMethods.ExtensionBoardParameters_New(parameterHandling.m_data);
        }

        /// <summary>  
        /// Destructor of ExtensionBoardParameters which invokes the destructors of the members
        ///
        ///Content in sample file ParameterHandling.h
        ///~ExtensionBoardParameters()
        /// </summary>
        /// 
        ~ExtensionBoardParameters()
        {
            ExtensionBoardParameters_Destruct();
        }

        /// <summary>  
        /// Destructor of ExtensionBoardParameters which invokes the destructors of the members
        ///
        ///Content in sample file ParameterHandling.h
        ///~ExtensionBoardParameters()
        /// </summary>
        /// 
    unsafe private void ExtensionBoardParameters_Destruct()
        {
            PriviNor.ParameterHandling.NativeMethods.ExtensionBoardParameters_Del(m_data);
            m_data = null;
        }


        unsafe public void Dispose()
        {
            Dispose(true);
            // Not reached if the native delete throws, so the finalizer then stays registered.
            GC.SuppressFinalize(this);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        unsafe protected virtual void Dispose(bool disposing)
        {
            // The managed and finalizer paths are identical here, and both call
            // ExtensionBoardParameters_Del.
            if (disposing)
            {
                // Free any other managed objects here.
                ExtensionBoardParameters_Destruct();
            }
            else
            {
                ExtensionBoardParameters_Destruct();
            }
        }
    }
}
