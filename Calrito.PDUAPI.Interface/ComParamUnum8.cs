using System;
using System.Linq;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Class providing a communication parameter of type unsigned 8bit or byte.
    /// </summary>
    public class ComParamUnum8 : ComParam
    {
        /// <summary>
        /// the data itself
        /// </summary>
        protected byte data_;

        #region Properties
        /// <summary>
        /// the 8bit unsigned integer data itself
        /// </summary>
        public Byte Data
        {
            // The value is held in managed memory until GetData writes it out.
            get { return data_; }
            set { data_ = value; }
        }
        #endregion

        /// <summary>
        /// constructor creating an instance of type 'unsigned byte'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        public ComParamUnum8(uint id, T_PDU_PC cpcls)
            : base(id, T_PDU_PT.PDU_PT_UNUM8, cpcls)
        {
        }
        /// <summary>
        /// constructor creating an instance of type 'unsigned byte'
        /// </summary>
        /// <param name="name">name of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamUnum8(string name, T_PDU_PC cpcls, Byte data)
            : base(name, T_PDU_PT.PDU_PT_UNUM8, cpcls)
        {
            data_ = data;
        }
        /// <summary>
        /// constructor creating an instance of type 'unsigned byte'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamUnum8(uint id, T_PDU_PC cpcls, Byte data)
            : base(id, T_PDU_PT.PDU_PT_UNUM8, cpcls)
        {
            data_ = data;
        }
        /// <summary>
        /// constructor creating an instance of type 'unsinged byte'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">unmanaged pointer pointing to the data for the ComParam</param>
        public ComParamUnum8(uint id, T_PDU_PC cpcls, IntPtr data)
            : base(id, T_PDU_PT.PDU_PT_UNUM8, cpcls)
        {
            // A null pointer is rejected before any read.
            if (IntPtr.Zero != data)
            {
                // Reads a single byte with no conversion.
                data_ = System.Runtime.InteropServices.Marshal.ReadByte(data);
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
            // Formats the value as uppercase hex; 10 gives A.
            return data_.ToString("X");
        }

        /// <summary>
        /// Coppies the data from this instance to the given unmanaged memory buffer.
        /// </summary>
        /// <param name="intPtr">pointer the data are copied to</param>
        protected override void GetData(IntPtr intPtr)
        {
            // Writes one byte; the target buffer needs only one byte of space.
            System.Runtime.InteropServices.Marshal.WriteByte(intPtr, data_);
        }

    }
}
