using System;

namespace PriviNor.ParameterHandling.MitarixPara
{
    /// <summary>
    /// Wraps a native visibility expression node and deletes it on Dispose or in the finalizer.
    /// m_data is internal so other wrappers in this assembly can pass the node to native calls.
    /// </summary>
    public class MitarixParaVisibilityNode : IDisposable
    {
        /// <summary>
        /// Pointer to unmanaged original MitarixParaVisibilityNode object
        /// Content in sample file MitarixParaVisibilityNode.h
        /// This class represents an expression node of a certain type (here: type constant)
        /// </summary>

        unsafe internal MitarixParaVisibilityNodeNative* m_data;

        /// <summary>
        /// This field has no access modifier, so it is private, and nothing in this class assigns
        /// it after this initializer.
        /// </summary>
        MitarixParaVisibilityNodeType m_type = MitarixParaVisibilityNodeType.MitarixParaVisibilityNodeTypeUnknown;

        /// <summary>
        /// A node of a visibility tree: of its type, on a parameter and a value.
        /// </summary>
        unsafe public MitarixParaVisibilityNode(MitarixParaVisibilityNodeType type, uint parameterId, uint value)
        {
            m_type = type;
            m_data = PriviNor.ParameterHandling.NativeMethods.MitarixParaVisibilityNode_New(type, parameterId, value);
        }

        /// <summary>  
        /// Destructor of MitarixParaVisibilityNode which invokes the destructors of the members
        ///
        ///Content in sample file MitarixParaVisibilityNode.h
        ///~MitarixParaVisibilityNode()
        /// </summary>
        /// 
        ~MitarixParaVisibilityNode() {
            MitarixParaVisibilityNode_destruct();
        }

        /// <summary>  
        /// Releases the members of MitarixParaVisibilityNode
        /// </summary>
        /// 
        private void MitarixParaVisibilityNode_release()
        {
            MitarixParaVisibilityNode_destruct();
        }
        
        /// <summary>  
        /// Destructor of MitarixParaVisibilityNode which invokes the destructors of the members
        ///
        ///Content in sample file MitarixParaVisibilityNode.h
        ///~MitarixParaVisibilityNode()
        /// </summary>
        /// 
        unsafe private void MitarixParaVisibilityNode_destruct()
        {
            PriviNor.ParameterHandling.NativeMethods.MitarixParaVisibilityNode_Del(m_data);
        }


        /// <summary>  
        /// Returns the type of the visibility node
        /// </summary>
        /// <remarks>
        /// Used value of MitarixParaVisibilityNodeType internally to construct the right node type
        /// </remarks>
        /// 
        public virtual MitarixParaVisibilityNodeType VisibilityNodeType
        {
            get
            {
                // Always returns MitarixParaVisibilityNodeTypeUnknown unless a derived class overrides
                // this virtual property, since derived classes cannot write the private m_type.
                return (m_type);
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
            // Both branches end in MitarixParaVisibilityNode_Del; release only forwards to destruct.
            if (disposing)
            {
                // Free any other managed objects here.

                MitarixParaVisibilityNode_release();
            }
            else
            {
                MitarixParaVisibilityNode_destruct();
            }
        }

    }
}
