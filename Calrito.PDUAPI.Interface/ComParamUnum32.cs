using System;
using System.Linq;
using Calrito.PDUAPI;


namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Class providing a communication parameter of type unsigned 32bit.
    /// </summary>
    public class ComParamUnum32 : ComParam
    {
        /// <summary>
        /// the data itself
        /// </summary>
        protected UInt32 data_;

        #region Properties
        /// <summary>
        /// the 32bit unsigned integer data itself
        /// </summary>
        public UInt32 Data
        {
            // The value is held in managed memory until GetData writes it out.
            get { return data_; }
            set { data_ = value; }
        }
        #endregion

        /// <summary>
        /// constructor creating an instance of type 'UInt32'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        public ComParamUnum32(uint id, T_PDU_PC cpcls)
            : base(id, T_PDU_PT.PDU_PT_UNUM32, cpcls)
        {
        }
        /// <summary>
        /// constructor creating an instance of type 'UInt32'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamUnum32(uint id, T_PDU_PC cpcls, UInt32 data)
            : base(id, T_PDU_PT.PDU_PT_UNUM32, cpcls)
        {
            data_ = data;
        }
        /// <summary>
        /// constructor creating an instance of type 'unsigned int'
        /// </summary>
        /// <param name="name">name of the ComParam</param>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamUnum32( string name, uint id, T_PDU_PC cpcls, UInt32 data )
            : base( name, id, T_PDU_PT.PDU_PT_UNUM32, cpcls )
        {
            data_ = data;
        }

        /// <summary>
        /// constructor creating an instance of type 'unsigned int'
        /// </summary>
        /// <param name="name">name of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">value of the ComParam</param>
        public ComParamUnum32(string name, T_PDU_PC cpcls, UInt32 data)
            : base(name, T_PDU_PT.PDU_PT_UNUM32, cpcls)
        {
            data_ = data;
        }
        /// <summary>
        /// constructor creating an instance of type 'UInt32'
        /// </summary>
        /// <param name="id">id of the ComParam</param>
        /// <param name="cpcls">ComParam class the ComParam belongs to</param>
        /// <param name="data">unmanaged pointer pointing to the data for the ComParam</param>
        public ComParamUnum32(uint id, T_PDU_PC cpcls, IntPtr data)
            : base(id, T_PDU_PT.PDU_PT_UNUM32, cpcls)
        {
            // Reads four bytes and reinterprets them as unsigned; 0xFFFFFFFF becomes 4294967295.
            if (IntPtr.Zero != data)
                data_ = (UInt32)System.Runtime.InteropServices.Marshal.ReadInt32(data);
            else
                throw new PDUAPIException(ToString() + "ctor: Invalid data pointer given!");

        }
        
        /// <summary>
        /// COPY constructor.
        /// </summary>
        /// <param name="obj">the object to copy</param>
        public ComParamUnum32(ComParamUnum32 obj)
            : base(obj)
        {
            // The base copy constructor handles the inherited state; only the value field is
            // copied here.
            this.data_ = obj.data_;
        }

        /// <summary>
        /// implementation of ToString()
        /// </summary>
        /// <returns>string holding the object details</returns>
        public override string ToString()
        {
            // Formats the value as uppercase hex; 255 gives FF.
            return data_.ToString("X");
        }

        /// <summary>
        /// Coppies the data from this instance to the given unmanaged memory buffer.
        /// </summary>
        /// <param name="intPtr">pointer the data are copied to</param>
        protected override void GetData(IntPtr intPtr)
        {
            // The unchecked cast keeps the bit pattern for values above Int32.MaxValue.
            System.Runtime.InteropServices.Marshal.WriteInt32(intPtr, (Int32)data_);
        }

    }
}
