using System;
using PriviNor.Utilities;

namespace PriviNor.ParameterHandling.MitarixPara
{
    /// <summary>
    /// Wraps a native format extension. m_data is private, so this object cannot be handed to other
    /// wrappers. Its settings are read and written through the members below.
    /// </summary>
    public class MitarixParaNodeFormatExtension : IDisposable
    {
        /// <summary>
        /// Pointer to unmanaged original MitarixParaNodeFormatExtension object
        /// Content in sample file MitarixParaNodeFormatExtension.h
        /// Extend format information of the parameter and add a conversion factor as well as an enum list for enum parameters
        /// </summary>
        /// 


        unsafe private MitarixParaNodeFormatExtensionNative* m_data;

        unsafe public MitarixParaNodeFormatExtension()
        {
            m_data = PriviNor.ParameterHandling.NativeMethods.MitarixParaNodeFormatExtension_New();
        }

        /// <summary>  
        /// Destructor of MitarixParaNodeFormatExtension which invokes the destructors of the members
        ///
        ///Content in sample file MitarixParaNodeFormatExtension.h
        ///~MitarixParaNodeFormatExtension()
        /// </summary>
        /// 
        ~MitarixParaNodeFormatExtension() {
            MitarixParaNodeFormatExtension_destruct();
        }

        /// <summary>  
        /// Releases the members of MitarixParaNodeFormatExtension
        /// </summary>
        /// 
        private void MitarixParaNodeFormatExtension_release()
        {
            MitarixParaNodeFormatExtension_destruct();
        }

        /// <summary>  
        /// Destructor of MitarixParaNodeFormatExtension which invokes the destructors of the members
        ///
        ///Content in sample file MitarixParaNodeFormatExtension.h
        ///~MitarixParaNodeFormatExtension()
        /// </summary>
        /// 
        unsafe private void MitarixParaNodeFormatExtension_destruct()
        {
            PriviNor.ParameterHandling.NativeMethods.MitarixParaNodeFormatExtension_Del(m_data);
        }

        /// <summary>  
        /// Gets or sets the type of the parameter
        ///
        /// <param name="value">Parameter type</param>
        ///
        /// Content in sample file MitarixParaNodeFormatExtension.h
        ///CategoryType ()
        /// </summary>
        /// 
        unsafe public VCIParameterType ParameterType
        {
            set
            {
                // The setter and getter go straight to native storage, and no managed copy is
                // cached. The getter therefore reflects whatever the native object currently
                // holds.
                PriviNor.ParameterHandling.NativeMethods.MitarixParaNodeFormatExtension_SetParameterType(m_data, value);
            }

            get
            {
                return (PriviNor.ParameterHandling.NativeMethods.MitarixParaNodeFormatExtension_GetParameterType(m_data));
            }

        }

        /// <summary>  
        /// Set display conversion factor
        ///
        /// <param name="value">Conversion factor</param>
        ///
        /// Content in sample file MitarixParaNodeFormatExtension.h
        ///DisplayConversionFactor ()
        /// </summary>
        /// 
        unsafe public double DisplayConversionFactor
         {         
            set
            {   
                // This wrapper applies no range check, so 0, negative or NaN factors reach the
                // native object unchanged.
                PriviNor.ParameterHandling.NativeMethods.MitarixParaNodeFormatExtension_SetDisplayConversionFactor(m_data, value);
            }
        
            get
            {
                return (PriviNor.ParameterHandling.NativeMethods.MitarixParaNodeFormatExtension_GetDisplayConversionFactor(m_data));
            }
        }

        /// <summary>  
        /// Add element for the physical-value-to-user-enum-conversion
        ///
        /// <param name="newElement">Enum list element to add</param>
        ///
        /// Content in sample file MitarixParaNodeFormatExtension.h
        ///AddToEnumList ()
        /// </summary>
        /// 
        unsafe public void AddToEnumList(MitarixParaParameterMemberNode newElement)
        {
            // newElement.m_data is read first, so a null newElement throws NullReferenceException
            // before the native call. This wrapper keeps no managed reference to newElement.
            PriviNor.ParameterHandling.NativeMethods.MitarixParaNodeFormatExtension_AddToEnumList(m_data, newElement.m_data);
        }

        unsafe public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        unsafe protected virtual void Dispose(bool disposing)
        {
            // Both branches end in MitarixParaNodeFormatExtension_Del; release only forwards to
            // destruct.
            if (disposing)
            {
                // Free any other managed objects here.

                MitarixParaNodeFormatExtension_release();
            }
            else
            {
                MitarixParaNodeFormatExtension_destruct();
            }
        }
    }
}
