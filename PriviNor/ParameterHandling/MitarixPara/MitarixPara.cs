using System;

namespace PriviNor.ParameterHandling.MitarixPara
{
    /// <summary>
    /// Wraps the native content of one mitarix para file. The Add methods pass each child's native
    /// pointer. This wrapper keeps no managed reference to the children, so a child wrapper stays
    /// alive only as long as the caller holds it.
    /// </summary>
    public class MitarixPara : IDisposable
    {
        /// <summary>
        /// Pointer to unmanaged original MitarixPara object
        /// Content in sample file MitarixPara.h
        /// This class represents the content of a mitarix para xml file
        /// </summary>
        /// 

        unsafe private MitarixParaNative* m_data;

        /// <summary>
        /// An empty parameter description; sets, groups, tables and parameters are added
        /// top-down, each under the last node added of a level above.
        /// </summary>
        unsafe public MitarixPara()
        {
            m_data = PriviNor.ParameterHandling.NativeMethods.MitarixPara_New();
        }

        /// <summary>
        /// Runs only when Dispose was not called, because Dispose suppresses finalization.
        /// </summary>
        ~MitarixPara()
        {
            MitarixPara_destruct();
        }

        /// <summary>  
        /// Releases the members of MitarixPara
        /// </summary>
        /// 
        private void MitarixPara_release()
        {
            MitarixPara_destruct();
        }

        /// <summary>  
        /// Destructor of MitarixPara which invokes the destructors of the members
        ///
        ///Content in sample file MitarixPara.h
        ///~MitarixPara()
        /// </summary>
        /// 
        unsafe private void MitarixPara_destruct()
        {
            PriviNor.ParameterHandling.NativeMethods.MitarixPara_Del(m_data);
        }

        /// <summary>  
        /// Add a parameter set node
        ///
        /// <param name="val">Parameter set to append</param>
        ///
        /// Content in sample file MitarixPara.h
        /// void 	AddSet (ParameterSetNodePtr val)
        /// </summary>
        /// 
        unsafe public void AddSet(MitarixParaParameterSetNode val)
        {
            // val.m_data is read first, so a null val throws NullReferenceException before the
            // native call. The same holds for every Add method below.
            PriviNor.ParameterHandling.NativeMethods.MitarixPara_AddSet(m_data, val.m_data);
        }

        /// <summary>  
        /// Add a parameter group node
        ///
        /// <param name="val">Parameter group to append</param>
        ///
        /// Content in sample file MitarixPara.h
        /// void 	AddGroup (ParameterGroupPtr val)
        /// </summary>
        /// 
        unsafe public void AddGroup(MitarixParaParameterGroupNode val)
        {
            PriviNor.ParameterHandling.NativeMethods.MitarixPara_AddGroup(m_data, val.m_data);
        }

        /// <summary>  
        /// Add a parameter table node
        ///
        /// <param name="val">Parameter table to append</param>
        ///
        /// Content in sample file MitarixPara.h
        /// void 	AddTable (TablePtr val)
        /// </summary>
        /// 
        unsafe public void AddTable(MitarixParaParameterTableNode val)
        {
            PriviNor.ParameterHandling.NativeMethods.MitarixPara_AddTable(m_data, val.m_data);
        }

        /// <summary>  
        /// Add a parameter node containing all parameter information
        ///
        /// <param name="val">Parameter to append</param>
        ///
        /// Content in sample file MitarixPara.h
        /// void 	AddParameter (ParameterPtr val)
        /// </summary>
        /// 
        unsafe public void AddParameter(MitarixParaParameterNode val)
        {
            PriviNor.ParameterHandling.NativeMethods.MitarixPara_AddParameter(m_data, val.m_data);
        }

        /// <summary>  
        /// Add an alternative format node
        ///
        /// <param name="pAltFmt">Alternative format node to add</param>
        ///
        /// Content in sample file MitarixPara.h
        /// void 	AddAltParameterFormat (MitarixParaParameterAltFmtPtr pAltFmt)
        /// </summary>
        /// 
        unsafe public void AddAltParameterFormat(MitarixParaParameterAltFmtNode pAltFmt)
        {
            PriviNor.ParameterHandling.NativeMethods.MitarixPara_AddAltParameterFormat(m_data, pAltFmt.m_data);
        }

        /// <summary>  
        /// Disables visibility calculation for parameters and alternative format
        ///
        /// Content in sample file MitarixPara.h
        /// static void 	DisableVisibilityCalculation (void)
        /// </summary>
        /// 
        static unsafe public void DisableVisibilityCalculation()
        {
            // This method is static and acts without any MitarixPara instance, so it is not tied to
            // one file's content.
            PriviNor.ParameterHandling.NativeMethods.MitarixPara_DisableVisibilityCalculation();
        }

        /// <summary>  
        /// Check if visibility calculation for parameters and alternative format is disabled
        ///
        /// Content in sample file MitarixPara.h
        /// static bool 	IsVisibilityCalculationEnabled (void)
        /// </summary>
        /// 
        static unsafe public bool IsVisibilityCalculationEnabled()
        {
            // Returns the native flag unchanged. True means visibility calculation is enabled,
            // matching the native call's name.
            return (PriviNor.ParameterHandling.NativeMethods.MitarixPara_IsVisibilityCalculationEnabled());
        }

        unsafe public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        unsafe protected virtual void Dispose(bool disposing)
        {
            // Both branches end in MitarixPara_Del; release only forwards to destruct.
            if (disposing)
            {
                // Free any other managed objects here.

                MitarixPara_release();
            }
            else
            {
                MitarixPara_destruct();
            }
        }
    }
}
