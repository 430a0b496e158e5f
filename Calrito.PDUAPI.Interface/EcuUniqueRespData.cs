using System;
using System.Runtime.InteropServices;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// One entry of the unique response id table (PDU_ECU_UNIQUE_RESP_DATA). The entry carries
    /// only its unique response id; it holds no ComParams of its own.
    /// </summary>
    public class EcuUniqueRespData
    {
        protected uint uniqueRespIdentifier_;

        public uint UniqueRespIdentifier { get { return uniqueRespIdentifier_; } }

        /// <summary>
        /// Marshalled size of one table entry, used to lay out entries back to back.
        /// </summary>
        public static int PduItemSize
        {
            get { return Marshal.SizeOf(typeof(PDU_ECU_UNIQUE_RESP_DATA)); }
        }

        public EcuUniqueRespData(uint uniqueRespIdentifier)
        {
            uniqueRespIdentifier_ = uniqueRespIdentifier;
        }

        /// <summary>
        /// Copies the entry at nativeEntry; the native memory may be released afterwards.
        /// </summary>
        public EcuUniqueRespData(IntPtr nativeEntry)
        {
            PDU_ECU_UNIQUE_RESP_DATA data = (PDU_ECU_UNIQUE_RESP_DATA)Marshal.PtrToStructure(nativeEntry, typeof(PDU_ECU_UNIQUE_RESP_DATA));
            uniqueRespIdentifier_ = data.UniqueRespIdentifier;
        }

        /// <summary>
        /// Writes the entry into the caller's slot of PduItemSize bytes.
        /// </summary>
        internal void GetPduItem(IntPtr slot)
        {
            PDU_ECU_UNIQUE_RESP_DATA data = new PDU_ECU_UNIQUE_RESP_DATA();
            data.UniqueRespIdentifier = uniqueRespIdentifier_;
            data.NumParamItems = 0;
            data.pParams = IntPtr.Zero;
            Marshal.StructureToPtr(data, slot, false);
        }

        /// <summary>
        /// The entry allocates nothing beside the caller's slot, so there is nothing to free.
        /// </summary>
        internal void FreePduItem()
        {
        }
    }
}
