using System;

namespace PriviNor.ParameterHandling.MitarixPara
{
    /// <summary>
    /// Wraps one native parameter node. m_data is internal so container wrappers such as MitarixPara
    /// can pass it to native calls.
    /// </summary>
    public class MitarixParaNode : IDisposable
    {
        /// <summary>
        /// Pointer to unmanaged original MitarixParaNode object
        /// A MitarixParaNode represents a parameter in the parameter set
        /// Content in sample file MitarixParaNode.h
        /// </summary>
        /// 
        unsafe internal MitarixParaNodeNative* m_data;

        /// <summary>
        /// A node of a parameter description, by its id.
        /// </summary>
        unsafe public MitarixParaNode(uint id)
        {
            m_data = PriviNor.ParameterHandling.NativeMethods.MitarixParaNode_New(id);
        }


        /// <summary>  
        /// Destructor of MitarixParaNode which invokes the destructors of the members
        ///
        ///Content in sample file MitarixParaNode.h
        ///~ MitarixParaNode()
        /// </summary>
        /// 
        ~MitarixParaNode() {
            MitarixParaNode_destruct();
        }

        /// <summary>  
        /// Releases the members of MitarixParaNode
        /// </summary>
        /// 
        private void MitarixParaNode_release()
        {
            MitarixParaNode_destruct();
        }

        /// <summary>  
        /// Destructor of MitarixParaNode which invokes the destructors of the members
        ///
        ///Content in sample file MitarixParaNode.h
        ///~ MitarixParaNode()
        /// </summary>
        /// 
        unsafe private void MitarixParaNode_destruct()
        {
            PriviNor.ParameterHandling.NativeMethods.MitarixParaNode_Del(m_data);
            m_data = null;
        }

        /// <summary>  
        /// Sets the dependency for this parameter
        ///
        /// <param name="value">The dependency of this parameter</param>
        ///
        /// Content in sample file MitarixParaNode.h
        /// void 	VisibilityRoot (VisibilityRoot)
        /// </summary>
        /// 
        unsafe public MitarixParaVisibilityCondition VisibilityRoot
        {
            set
            {
                // value.m_data is read before the native call, so a null value throws
                // NullReferenceException here. This wrapper keeps no managed reference to value,
                // so value lives only as long as the caller holds it. The property is set-only,
                // and the root cannot be read back through it.
                PriviNor.ParameterHandling.NativeMethods.MitarixParaNode_SetVisibilityRoot(m_data, value.m_data);
            }
        }

 
        unsafe public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        unsafe protected virtual void Dispose(bool disposing)
        {
            // Both branches end in MitarixParaNode_Del; release only forwards to destruct.
            if (disposing)
            {
                // Free any other managed objects here.

                MitarixParaNode_release();
            }
            else
            {
                MitarixParaNode_destruct();
            }
        }
    }
}
