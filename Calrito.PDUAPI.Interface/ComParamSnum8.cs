using System;
using System.Linq;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Class providing a communication parameter of type signed 8bit.
    /// </summary>
    public class ComParamSnum8 : ComParam
    {
        /// <summary>
        /// the data itself
        /// </summary>
        protected SByte data_;

        #region Properties
        /// <summary>
        /// the 8bit signed integer data itself
        /// </summary>
        public SByte Data
        {
            // The value stays managed until GetData copies it out.
            get { return data_; }
            set { data_ = value; }
        }
        #endregion

        /// <summary>
        /// constructor creating an instance of type 'signed byte'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        public ComParamSnum8(uint id, T_PDU_PC cpcls)
            : base(id, T_PDU_PT.PDU_PT_SNUM8, cpcls)
        {
        }
        /// <summary>
        /// constructor creating an instance of type 'signed byte'
        /// </summary>
        /// <param name="name">name of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamSnum8(string name, T_PDU_PC cpcls, SByte data)
            : base(name, T_PDU_PT.PDU_PT_SNUM8, cpcls)
        {
            data_ = data;
        }
        /// <summary>
        /// constructor creating an instance of type 'signed byte'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamSnum8(uint id, T_PDU_PC cpcls, SByte data)
            : base(id, T_PDU_PT.PDU_PT_SNUM8, cpcls)
        {
            data_ = data;
        }
        /// <summary>
        /// constructor creating an instance of type 'signed byte'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">unmanaged pointer pointing to the data for the ComParam</param>
        public ComParamSnum8(uint id, T_PDU_PC cpcls, IntPtr data)
            : base(id, T_PDU_PT.PDU_PT_SNUM8, cpcls)
        {
            // A null pointer is rejected before any read.
            if (IntPtr.Zero != data)
            {
                // The byte is reinterpreted as signed; 0xFF becomes -1.
                data_ = (SByte)System.Runtime.InteropServices.Marshal.ReadByte(data);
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
            // Negative values appear in two's complement hex; -1 gives FF.
            return data_.ToString("X");
        }

        /// <summary>
        /// Coppies the data from this instance to the given unmanaged memory buffer.
        /// </summary>
        /// <param name="intPtr">pointer the data are copied to</param>
        protected override void GetData(IntPtr intPtr)
        {
            // The cast keeps the bit pattern, so -1 is written as 0xFF.
            System.Runtime.InteropServices.Marshal.WriteByte(intPtr, (byte)data_);
        }

    }
}
