using System;
using System.Linq;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Class providing a communication parameter of type struct field.
    /// </summary>
    public class ComParamStructField : ComParam
    {
        /// <summary>
        /// used length of the parameter
        /// </summary>
        protected uint actLen_;
        /// <summary>
        /// buffer containing the data
        /// </summary>
        protected object[] dataArray_;

        #region Properties
        /// <summary>
        /// gets the maximum size of the comparameter
        /// </summary>
        public uint ParamMaxLen
        {
            // Unlike the byte field, there is no null check here; a parameter built without data
            // throws on access.
            get { return (uint)dataArray_.Length; }
        }
        /// <summary>
        /// gets the actually used size of the comparameter
        /// </summary>
        public uint ParamActLen
        {
            get
            {
                // Clamps the used length to the array length.
                if (dataArray_.Length >= actLen_)
                    return actLen_;
                return (uint)dataArray_.Length;
            }
        }
        /// <summary>
        /// gets the raw data buffer containing the data
        /// </summary>
        public object[] DataArray
        {
            get { return dataArray_; }
        }
        #endregion

        /// <summary>
        /// indexer for direct element access.
        /// </summary>
        /// <param name="index">index of the element to get/set</param>
        /// <returns>the object value at the given index</returns>
        protected object this[int index]
        {
            get
            {
                // Out-of-range indices throw; the message names BYTEFIELD even for this type.
                if (0 <= index && dataArray_.GetUpperBound(0) >= index)
                    return dataArray_[index];
                else
                    throw new PDUAPIException("ComParam BYTEFIELD: Index out of boundary");
            }
            set
            {
                // Out-of-range writes are silently ignored here instead of throwing.
                if (0 <= index && dataArray_.GetUpperBound(0) >= index)
                {
                    dataArray_[index] = value;
                    // The used length follows the highest written index: it is that index plus one.
                    if (index >= (int)actLen_)
                        actLen_ = (uint)index + 1;
                }
            }
        }

        /// <summary>
        /// constructor creating an instance of type 'struct' without contents
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        public ComParamStructField(uint id, T_PDU_PC cpcls)
            : base(id, T_PDU_PT.PDU_PT_STRUCTFIELD, cpcls)
        {
        }
        /// <summary>
        /// constructor creating an instance of type 'struct'
        /// </summary>
        /// <param name="name">name of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamStructField(string name, T_PDU_PC cpcls, object[] data)
            : base(name, T_PDU_PT.PDU_PT_STRUCTFIELD, cpcls)
        {
            dataArray_ = data;
            // A null array throws here because Length is read directly.
            actLen_ = (uint)data.Length;
        }
        /// <summary>
        /// constructor creating an instance of type 'struct'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamStructField(uint id, T_PDU_PC cpcls, object[] data)
            : base(id, T_PDU_PT.PDU_PT_STRUCTFIELD, cpcls)
        {
            dataArray_ = data;
            // Stores the caller's array by reference and takes its full length as used.
            actLen_ = (uint)data.Length;
        }
        /// <summary>
        /// constructor creating an instance of type 'struct'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">data for the ComParam</param>
        public ComParamStructField(uint id, T_PDU_PC cpcls, PDU_PARAM_STRUCTFIELD_DATA data)
            : base(id, T_PDU_PT.PDU_PT_STRUCTFIELD, cpcls)
        {
            // This constructor always throws, so no instance can be built from native struct data.
            throw new PDUAPIException(ToString() + ":c'tor not implemented");
        }
        /// <summary>
        /// constructor creating an instance of type 'struct'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="ptr">unmanaged pointer pointing to the data for the ComParam
        /// </param>
        public ComParamStructField(uint id, T_PDU_PC cpcls, IntPtr ptr)
            : base(id, T_PDU_PT.PDU_PT_STRUCTFIELD, cpcls)
        {
            if (IntPtr.Zero != ptr)
            {
                PDU_PARAM_STRUCTFIELD_DATA data;
                data = (PDU_PARAM_STRUCTFIELD_DATA)System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, typeof(PDU_PARAM_STRUCTFIELD_DATA));
                // Reaching this line always throws after the header has been read.
                throw new PDUAPIException(ToString() + ":c'tor not implemented");
            }
            else
                throw new PDUAPIException(ToString() + "ctor: Invalid data pointer given!");
        }

        /// <summary>
        /// Coppies the data from this instance to the given unmanaged memory buffer.
        /// </summary>
        /// <param name="intPtr">pointer the data are copied to</param>
        protected override void GetData(IntPtr intPtr)
        {
            // Struct fields cannot be written to native memory; this call always throws.
            throw new PDUAPIException(ToString() + "GetItemData(IntPtr) method not implemented");
        }

        /// <summary>
        /// returns the size of the internal Data area in bytes
        /// </summary>
        /// <returns>size of the Data area</returns>
        protected override int GetPduDataSize()
        {
            // Always throws, so any size-based allocation for this type fails.
            throw new PDUAPIException(ToString() + "GetItemDataSize() method not implemented");
        }

    }

}
