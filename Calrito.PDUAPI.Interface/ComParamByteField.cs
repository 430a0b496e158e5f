using System;
using System.Linq;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Class providing a communication parameter of type byte field.
    /// </summary>
    public class ComParamByteField : ComParam
    {
        /// <summary>
        /// used length of the parameter
        /// </summary>
        protected uint actLen_;
        /// <summary>
        /// buffer containing the data
        /// </summary>
        protected byte[] dataArray_;

        #region Properties
        /// <summary>
        /// gets the maximum size of the comparameter
        /// </summary>
        public uint ParamMaxLen
        {
            // Returns zero when no buffer has been allocated, so callers can query the size of an
            // empty parameter without a null check.
            get
            {
                if (null == dataArray_)
                    return 0;
                return (uint)dataArray_.Length;
            }
        }
        /// <summary>
        /// gets the actually used size of the comparameter
        /// </summary>
        public uint ParamActLen
        {
            get
            {
                // Clamps the used length to the buffer size, because actLen_ is kept separately
                // and may exceed the current array length.
                if (ParamMaxLen >= actLen_)
                    return actLen_;
                return ParamMaxLen;
            }
        }
        /// <summary>
        /// gets the raw data buffer containing the data
        /// </summary>
        public byte[] DataArray
        {
            get { return dataArray_; }
        }
        #endregion

        /// <summary>
        /// indexer for direct element access.
        /// </summary>
        /// <param name="index">index of the element to get/set</param>
        /// <returns>the byte value at the given index</returns>
        protected byte this[int index]
        {
            get
            {
                // Rejects a null buffer and any index outside zero to the last element, raising a
                // PDUAPIException rather than the runtime's range exception.
                if (null != dataArray_ && 0 <= index && dataArray_.GetUpperBound(0) >= index)
                    return dataArray_[index];
                else
                    throw new PDUAPIException("ComParam BYTEFIELD: Index out of boundary");
            }
            set
            {
                if (null != dataArray_ && 0 <= index && dataArray_.GetUpperBound(0) >= index)
                {
                    dataArray_[index] = value;
                    // The used length grows only when a higher index is written; writing index 4
                    // into a fresh buffer sets actLen_ to 5.
                    if (index >= (int)actLen_)
                        actLen_ = (uint)index + 1;
                }
                else
                    throw new PDUAPIException("ComParam BYTEFIELD: Index out of boundary");
            }
        }

        /// <summary>
        /// constructor creating an instance of type 'byte field' without data
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        public ComParamByteField(uint id, T_PDU_PC cpcls)
            : base(id, T_PDU_PT.PDU_PT_BYTEFIELD, cpcls)
        {
        }
        /// <summary>
        /// constructor creating an instance of type 'byte field' with a preallocated maximum length
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        public ComParamByteField(uint id, T_PDU_PC cpcls, uint maxLen)
            : base(id, T_PDU_PT.PDU_PT_BYTEFIELD, cpcls)
        {
            // Preallocates maxLen zeroed bytes while the used length stays zero until the indexer
            // or a copy sets it.
            dataArray_ = new byte[maxLen];
        }
        /// <summary>
        /// constructor creating an instance of type 'byte field'
        /// </summary>
        /// <param name="name">name of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamByteField(string name, T_PDU_PC cpcls, byte[] data)
            : base(name, T_PDU_PT.PDU_PT_BYTEFIELD, cpcls)
        {
            // The caller's array is stored by reference, so later changes to it through either
            // side are visible to both.
            dataArray_ = data;
            // A null array gives a used length of zero and a maximum length of zero.
            actLen_ = (uint)(null != data ? data.Length : 0);
        }
        /// <summary>
        /// constructor creating an instance of type 'byte field'
        /// </summary>
        /// <param name="name">name of the ComParam</param>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamByteField(string name, uint id, T_PDU_PC cpcls, byte[] data)
            : base(name, id, T_PDU_PT.PDU_PT_BYTEFIELD, cpcls)
        {
            dataArray_ = data;
            actLen_ = (uint)(null != data ? data.Length : 0);
        }

        /// <summary>
        /// constructor creating an instance of type 'byte field'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamByteField(uint id, T_PDU_PC cpcls, byte[] data)
            : base(id, T_PDU_PT.PDU_PT_BYTEFIELD, cpcls)
        {
            dataArray_ = data;
            actLen_ = (uint)(null != data ? data.Length : 0);
        }

        /// <summary>
        /// constructor creating an instance of type 'byte field'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">data for the ComParam</param>
        public ComParamByteField(uint id, T_PDU_PC cpcls, PDU_PARAM_BYTEFIELD_DATA data)
            : base(id, T_PDU_PT.PDU_PT_BYTEFIELD, cpcls)
        {
            // The managed buffer is sized to the native maximum length, but only the used portion
            // is copied.
            dataArray_ = new byte[data.ParamMaxLen];
            // The used length is clamped to the maximum; with ParamActLen 10 and ParamMaxLen 8, 8
            // bytes are copied.
            actLen_ = (data.ParamActLen <= data.ParamMaxLen) ? data.ParamActLen : data.ParamMaxLen;
            // an empty field may have no data pointer
            if (0 < actLen_)
                System.Runtime.InteropServices.Marshal.Copy(data.pDataArray, dataArray_, 0, (int)actLen_);
        }
        /// <summary>
        /// constructor creating an instance of type 'byte field'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="ptr">unmanaged pointer pointing to the data for the ComParam
        /// </param>
        public ComParamByteField(uint id, T_PDU_PC cpcls, IntPtr ptr)
            : base(id, T_PDU_PT.PDU_PT_BYTEFIELD, cpcls)
        {
            if (IntPtr.Zero != ptr)
            {
                PDU_PARAM_BYTEFIELD_DATA data;
                // Reads the native header first to learn both lengths and where the payload lives
                // before anything is allocated.
                data = (PDU_PARAM_BYTEFIELD_DATA)System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, typeof(PDU_PARAM_BYTEFIELD_DATA));
                dataArray_ = new byte[data.ParamMaxLen];
                actLen_ = (data.ParamActLen <= data.ParamMaxLen) ? data.ParamActLen : data.ParamMaxLen;
                // an empty field may have no data pointer, as GetData writes one for a null array
                if (0 < actLen_)
                    System.Runtime.InteropServices.Marshal.Copy(data.pDataArray, dataArray_, 0, (int)actLen_);
            }
            else
                throw new PDUAPIException(ToString() + "ctor: Invalid data pointer given!");
        }

        /// <summary>
        /// implementation of ToString()
        /// </summary>
        /// <returns>string holding the object details</returns>
        public override string ToString()
        {
            // Array.ToString yields the type name, not the contents.
            if (null != dataArray_)
                return dataArray_.ToString();
            return "null";
        }

        /// <summary>
        /// Coppies the data from this instance to the given unmanaged memory buffer.
        /// </summary>
        /// <param name="intPtr">pointer the data are copied to</param>
        protected override void GetData(IntPtr intPtr)
        {
            // create wrapper structure
            PDU_PARAM_BYTEFIELD_DATA param = new PDU_PARAM_BYTEFIELD_DATA();

            // get size of the wrapped data
            int dataOffsetInBytes = System.Runtime.InteropServices.Marshal.SizeOf(typeof(PDU_PARAM_BYTEFIELD_DATA));

            // write data into wrapper structure
            if (null != dataArray_)
            {
                param.ParamMaxLen = (uint)dataArray_.Length;
                param.ParamActLen = actLen_;
                // The payload is placed directly after the header in the same buffer; with a
                // 12-byte header at address 1000 it starts at 1012.
                param.pDataArray = new IntPtr(intPtr.ToInt64() + dataOffsetInBytes);
                // copy the managed array to the unmanaged buffer
                System.Runtime.InteropServices.Marshal.Copy(dataArray_, 0, param.pDataArray, (actLen_ <= dataArray_.Length) ? (int)actLen_ : dataArray_.Length);
            }
            else
            {
                // With no buffer, both lengths are zero and the data pointer is null, so the
                // native side sees an empty field.
                param.ParamMaxLen = param.ParamActLen = 0;
                param.pDataArray = IntPtr.Zero;
            }
            // copy the wrapper into unmanaged data buffer
            System.Runtime.InteropServices.Marshal.StructureToPtr(param, intPtr, false);
        }

        /// <summary>
        /// returns the size of the internal Data area in bytes
        /// </summary>
        /// <returns>size of the Data area</returns>
        protected override int GetPduDataSize()
        {
            // The size covers the header plus the full maximum length, not just the used part, so
            // GetData never writes beyond it.
            int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(PDU_PARAM_BYTEFIELD_DATA));
            // the byte array nested in the byte field data structure
            if (dataArray_ != null)
                size += System.Runtime.InteropServices.Marshal.SizeOf(typeof(byte)) * dataArray_.Length;
            return size;
        }
    }
}
