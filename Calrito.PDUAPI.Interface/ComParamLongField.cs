using System;
using System.Linq;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Class providing a communication parameter of type unsigned 32bit field.
    /// </summary>
    public class ComParamLongField : ComParam
    {
        /// <summary>
        /// used length of the parameter
        /// </summary>
        protected uint actLen_;
        /// <summary>
        /// buffer containing the data
        /// </summary>
        protected uint[] dataArray_;

        #region Properties
        /// <summary>
        /// gets the maximum size of the comparameter
        /// </summary>
        public uint ParamMaxLen
        {
            // Returns zero when no buffer has been allocated.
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
                // Clamps the used length to the element count of the buffer.
                if (ParamMaxLen >= actLen_)
                    return actLen_;
                return ParamMaxLen;
            }
        }
        /// <summary>
        /// gets the raw data buffer containing the data
        /// </summary>
        public uint[] DataArray
        {
            get { return dataArray_; }
        }
        #endregion

        /// <summary>
        /// indexer for direct element access.
        /// </summary>
        /// <param name="index">index of the element to get/set</param>
        /// <returns>the uint value at the given index</returns>
        protected uint this[int index]
        {
            get
            {
                // Accepts only indices within the allocated array; everything else raises a
                // PDUAPIException.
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
                    // The used length follows the highest written index: it is that index plus one.
                    if (index >= (int)actLen_)
                        actLen_ = (uint)index + 1;
                }
                else
                    throw new PDUAPIException("ComParam BYTEFIELD: Index out of boundary");
            }
        }


        /// <summary>
        /// constructor creating an instance of type 'LongField'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        public ComParamLongField(uint id, T_PDU_PC cpcls)
            : base(id, T_PDU_PT.PDU_PT_LONGFIELD, cpcls)
        {
        }
        /// <summary>
        /// constructor creating an instance of type 'LongField'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        public ComParamLongField(uint id, T_PDU_PC cpcls, uint maxLen)
            : base(id, T_PDU_PT.PDU_PT_LONGFIELD, cpcls)
        {
            // Allocates maxLen zeroed 32-bit elements and leaves the used length at zero.
            dataArray_ = new uint[maxLen];
        }
        /// <summary>
        /// constructor creating an instance of type 'LongField'
        /// </summary>
        /// <param name="name">name of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamLongField(string name, T_PDU_PC cpcls, uint[] data)
            : base(name, T_PDU_PT.PDU_PT_LONGFIELD, cpcls)
        {
            // Keeps a reference to the caller's array instead of copying it.
            dataArray_ = data;
            actLen_ = (uint)(null != data ? data.Length : 0);
        }
        /// <summary>
        /// constructor creating an instance of type 'LongField'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamLongField(uint id, T_PDU_PC cpcls, uint[] data)
            : base(id, T_PDU_PT.PDU_PT_LONGFIELD, cpcls)
        {
            dataArray_ = data;
            actLen_ = (uint)(null != data ? data.Length : 0);
        }
        /// <summary>
        /// constructor creating an instance of type 'LongField'
        /// </summary>
        /// <param name="name">name of the ComParam</param>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamLongField(string name, uint id, T_PDU_PC cpcls, uint[] data)
            : base(name, id, T_PDU_PT.PDU_PT_LONGFIELD, cpcls)
        {
            dataArray_ = data;
            actLen_ = (uint)(null != data ? data.Length : 0);
        }
        /// <summary>
        /// constructor creating an instance of type 'LongField'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">data for the ComParam</param>
        public ComParamLongField(uint id, T_PDU_PC cpcls, PDU_PARAM_LONGFIELD_DATA data)
            : base(id, T_PDU_PT.PDU_PT_LONGFIELD, cpcls)
        {
            // The count is in 32-bit elements, so the native buffer must hold ParamActLen times 4
            // bytes.
            dataArray_ = new uint[data.ParamMaxLen];
            actLen_ = (data.ParamActLen <= data.ParamMaxLen) ? data.ParamActLen : data.ParamMaxLen;
            // The uint array is reinterpreted as int[] through object so the int overload of
            // Marshal.Copy can be used; the bit patterns are kept unchanged. An empty field may
            // have no data pointer.
            if (0 < actLen_)
                System.Runtime.InteropServices.Marshal.Copy(data.pDataArray, (int[])(object)dataArray_, 0, (int)actLen_);
        }
        /// <summary>
        /// constructor creating an instance of type 'LongField'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="ptr">unmanaged pointer pointing to the data for the ComParam
        /// </param>
        public ComParamLongField(uint id, T_PDU_PC cpcls, IntPtr ptr)
            : base(id, T_PDU_PT.PDU_PT_LONGFIELD, cpcls)
        {
            if (IntPtr.Zero != ptr)
            {
                PDU_PARAM_BYTEFIELD_DATA data;
                // The header is read with the byte-field layout, and its data pointer is then
                // treated as an array of 32-bit elements.
                data = (PDU_PARAM_BYTEFIELD_DATA)System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, typeof(PDU_PARAM_BYTEFIELD_DATA));
                dataArray_ = new uint[data.ParamMaxLen];
                actLen_ = (data.ParamActLen <= data.ParamMaxLen) ? data.ParamActLen : data.ParamMaxLen;
                // Copies actLen_ elements, for example 3 elements as 12 bytes; an empty field may
                // have no data pointer, as GetData writes one for a null array.
                if (0 < actLen_)
                    System.Runtime.InteropServices.Marshal.Copy(data.pDataArray, (int[])(object)dataArray_, 0, (int)actLen_);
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
            if (null != dataArray_)
                return dataArray_.ToString();
            return "null";
        }

        /// <summary>
        /// Allocates enough data to receive the buffer.
        /// </summary>
        /// <returns>pointer to the unmanaged data buffer holding the data</returns>
        protected override IntPtr GetData()
        {
            // The buffer is sized by PduDataSize so the header and all elements fit in one
            // allocation, which the caller must free with FreeHGlobal.
            IntPtr data = System.Runtime.InteropServices.Marshal.AllocHGlobal(PduDataSize);
            GetData(data);
            return data;
        }

        /// <summary>
        /// Coppies the data from this instance to the given unmanaged memory buffer.
        /// </summary>
        /// <param name="intPtr">pointer the data are copied to</param>
        protected override void GetData(IntPtr intPtr)
        {
            // create wrapper structure
            PDU_PARAM_LONGFIELD_DATA param = new PDU_PARAM_LONGFIELD_DATA();

            // get size of the wrapped data
            int dataOffsetInBytes = System.Runtime.InteropServices.Marshal.SizeOf(typeof(PDU_PARAM_LONGFIELD_DATA));

            // write data into wrapper structure
            if (dataArray_ != null)
            {
                param.ParamMaxLen = (uint)dataArray_.Length;
                param.ParamActLen = actLen_;
                // The element array follows the header in the same buffer.
                param.pDataArray = new IntPtr(intPtr.ToInt64() + dataOffsetInBytes);
                // copy the managed array to the unmanaged buffer
                System.Runtime.InteropServices.Marshal.Copy((int[])(object)dataArray_, 0, param.pDataArray, (actLen_ <= dataArray_.Length) ? (int)actLen_ : dataArray_.Length);
            }
            else
            {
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
            // Header size plus 4 bytes per allocated element; with 5 elements and a 12-byte header
            // this gives 32.
            int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(PDU_PARAM_LONGFIELD_DATA));
            // the uint array nested in the long field data structure
            if (dataArray_ != null)
                size += System.Runtime.InteropServices.Marshal.SizeOf(typeof(uint)) * dataArray_.Length;
            return size;
        }
    }
}
