using System;
using System.Linq;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Class providing a communication parameter of type signed 16bit.
    /// </summary>
    public class ComParamSnum16 : ComParam
    {
        /// <summary>
        /// the data itself
        /// </summary>
        protected short data_;

        #region Properties
        /// <summary>
        /// the 16bit signed integer data itself
        /// </summary>
        public short Data
        {
            // The value is held in managed memory and reaches native memory only through GetData.
            get { return data_; }
            set { data_ = value; }
        }
        #endregion

        /// <summary>
        /// constructor creating an instance of type 'signed short'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        public ComParamSnum16(uint id, T_PDU_PC cpcls)
            : base(id, T_PDU_PT.PDU_PT_SNUM16, cpcls)
        {
        }
        /// <summary>
        /// constructor creating an instance of type 'signed short'
        /// </summary>
        /// <param name="name">name of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamSnum16(string name, T_PDU_PC cpcls, short data)
            : base(name, T_PDU_PT.PDU_PT_SNUM16, cpcls)
        {
            data_ = data;
        }
        /// <summary>
        /// constructor creating an instance of type 'signed short'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamSnum16(uint id, T_PDU_PC cpcls, short data)
            : base(id, T_PDU_PT.PDU_PT_SNUM16, cpcls)
        {
            data_ = data;
        }
        /// <summary>
        /// constructor creating an instance of type 'signed short'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">unmanaged pointer pointing to the data for the ComParam</param>
        public ComParamSnum16(uint id, T_PDU_PC cpcls, IntPtr data)
            : base(id, T_PDU_PT.PDU_PT_SNUM16, cpcls)
        {
            // A null pointer is rejected before any read, and the exception message uses ToString
            // on the still-zero value.
            if (IntPtr.Zero != data)
            {
                // Reads exactly two bytes in native byte order.
                data_ = System.Runtime.InteropServices.Marshal.ReadInt16(data);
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
            // Negative values are shown in two's complement hex; -1 gives FFFF.
            return data_.ToString("X");
        }

        /// <summary>
        /// Coppies the data from this instance to the given unmanaged memory buffer.
        /// </summary>
        /// <param name="intPtr">pointer the data are copied to</param>
        protected override void GetData(IntPtr intPtr)
        {
            // Writes two bytes; the caller must provide at least that much space.
            System.Runtime.InteropServices.Marshal.WriteInt16(intPtr, data_);
        }

    }
}
