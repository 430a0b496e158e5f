using System;
using System.Linq;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Class providing a communication parameter of type unsigned 16bit.
    /// </summary>
    public class ComParamUnum16 : ComParam
    {
        /// <summary>
        /// the data itself
        /// </summary>
        protected UInt16 data_;

        #region Properties
        /// <summary>
        /// the 16bit unsigned integer data itself
        /// </summary>
        public UInt16 Data
        {
            // The value is held in managed memory until GetData writes it out.
            get { return data_; }
            set { data_ = value; }
        }
        #endregion

        /// <summary>
        /// constructor creating an instance of type 'unsigned short'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        public ComParamUnum16(uint id, T_PDU_PC cpcls)
            : base(id, T_PDU_PT.PDU_PT_UNUM16, cpcls)
        {
        }
        /// <summary>
        /// constructor creating an instance of type 'unsigned short'
        /// </summary>
        /// <param name="name">name of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamUnum16(string name, T_PDU_PC cpcls, UInt16 data)
            : base(name, T_PDU_PT.PDU_PT_UNUM16, cpcls)
        {
            data_ = data;
        }
        /// <summary>
        /// constructor creating an instance of type 'unsigned short'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamUnum16(uint id, T_PDU_PC cpcls, UInt16 data)
            : base(id, T_PDU_PT.PDU_PT_UNUM16, cpcls)
        {
            data_ = data;
        }
        /// <summary>
        /// constructor creating an instance of type 'unsigned short'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">unmanaged pointer pointing to the data for the ComParam</param>
        public ComParamUnum16(uint id, T_PDU_PC cpcls, IntPtr data)
            : base(id, T_PDU_PT.PDU_PT_UNUM16, cpcls)
        {
            // A null pointer is rejected before any read.
            if (IntPtr.Zero != data)
            {
                // The signed read is reinterpreted as unsigned; 0xFFFF becomes 65535.
                data_ = (UInt16)System.Runtime.InteropServices.Marshal.ReadInt16(data);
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
            // Formats the value as uppercase hex without leading zeros.
            return data_.ToString("X");
        }

        /// <summary>
        /// Coppies the data from this instance to the given unmanaged memory buffer.
        /// </summary>
        /// <param name="intPtr">pointer the data are copied to</param>
        protected override void GetData(IntPtr intPtr)
        {
            // The cast keeps the bits, so 65535 is written as 0xFFFF.
            System.Runtime.InteropServices.Marshal.WriteInt16(intPtr, (Int16)data_);
        }

    }
}
