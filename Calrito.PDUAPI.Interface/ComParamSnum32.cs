using System;
using System.Linq;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Class providing a communication parameter of type signed 32bit.
    /// </summary>
    public class ComParamSnum32 : ComParam
    {
        /// <summary>
        /// the data itself
        /// </summary>
        protected Int32 data_;

        #region Properties
        /// <summary>
        /// the 32bit signed integer data itself
        /// </summary>
        public Int32 Data
        {
            // The value is held in managed memory until GetData writes it out.
            get { return data_; }
            set { data_ = value; }
        }
        #endregion

        /// <summary>
        /// constructor creating an instance of type 'signed int'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        public ComParamSnum32(uint id, T_PDU_PC cpcls)
            : base(id, T_PDU_PT.PDU_PT_SNUM32, cpcls)
        {
        }
        /// <summary>
        /// constructor creating an instance of type 'signed int'
        /// </summary>
        /// <param name="name">name of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamSnum32(string name, T_PDU_PC cpcls, Int32 data)
            : base(name, T_PDU_PT.PDU_PT_SNUM32, cpcls)
        {
            data_ = data;
        }
        /// <summary>
        /// constructor creating an instance of type 'signed int'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamSnum32(uint id, T_PDU_PC cpcls, Int32 data)
            : base(id, T_PDU_PT.PDU_PT_SNUM32, cpcls)
        {
            data_ = data;
        }
        /// <summary>
        /// constructor creating an instance of type 'signed int'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">unmanaged pointer pointing to the data for the ComParam</param>
        public ComParamSnum32(uint id, T_PDU_PC cpcls, IntPtr data)
            : base(id, T_PDU_PT.PDU_PT_SNUM32, cpcls)
        {
            // Reads four bytes in native byte order; a null pointer raises a PDUAPIException
            // instead.
            if (IntPtr.Zero != data)
                data_ = System.Runtime.InteropServices.Marshal.ReadInt32(data);
            else
                throw new PDUAPIException(ToString() + "ctor: Invalid data pointer given!");
        }

        /// <summary>
        /// Coppies the data from this instance to the given unmanaged memory buffer.
        /// </summary>
        /// <param name="intPtr">pointer the data are copied to</param>
        protected override void GetData(IntPtr intPtr)
        {
            // Writes four bytes at the given address; the target buffer must hold at least that.
            System.Runtime.InteropServices.Marshal.WriteInt32(intPtr, data_);
        }

    }
}
