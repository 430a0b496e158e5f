using System;
using System.Runtime.InteropServices;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// A result event: a message received from the ECU or the echo of a transmitted request,
    /// copied out of the PDU_RESULT_DATA the API hands over.
    /// </summary>
    public class ResultEventItem : EventItem
    {
        /// <summary>
        /// Header bytes of the message as the API reports them in PDU_EXTRA_INFO.
        /// </summary>
        public class ResultExtraInfo
        {
            public uint NumHeaderBytes { get { return (uint)HeaderBytes.Length; } }
            public byte[] HeaderBytes { get; private set; }

            internal ResultExtraInfo(byte[] headerBytes)
            {
                HeaderBytes = headerBytes;
            }
        }

        protected T_PDU_RX_FLAG rxFlag_;
        protected uint acceptanceId_;
        protected byte[] dataBytes_;
        protected ResultExtraInfo extraInfo_;

        public T_PDU_RX_FLAG RxFlag { get { return rxFlag_; } }
        public uint AcceptanceId { get { return acceptanceId_; } }
        public byte[] DataBytes { get { return dataBytes_; } }
        /// <summary>
        /// null when the API gave no extra info.
        /// </summary>
        public ResultExtraInfo ExtraInfo { get { return extraInfo_; } }
        public bool IsTxIndication { get { return 0 != (rxFlag_ & T_PDU_RX_FLAG.TX_INDICATION); } }
        public bool IsMsgReceived { get { return !IsTxIndication; } }

        internal ResultEventItem(uint hcop, uint copTag, uint timestamp, IntPtr data)
            : base(T_PDU_IT.PDU_IT_RESULT, hcop, copTag, timestamp)
        {
            if (IntPtr.Zero == data)
                throw new PDUAPIException("ResultEventItem( ) - Invalid data pointer given to c'tor");

            PDU_RESULT_DATA result = (PDU_RESULT_DATA)Marshal.PtrToStructure(data, typeof(PDU_RESULT_DATA));
            // The flag bytes are one value in native byte order, as CoPCtrlData writes the Tx flags.
            byte[] flags = new byte[4];
            if (IntPtr.Zero != result.RxFlag.pFlagData)
                Marshal.Copy(result.RxFlag.pFlagData, flags, 0, (int)Math.Min(4u, result.RxFlag.NumFlagBytes));
            rxFlag_ = (T_PDU_RX_FLAG)BitConverter.ToUInt32(flags, 0);
            acceptanceId_ = result.AcceptanceId;
            dataBytes_ = CopyBytes(result.pDataBytes, result.NumDataBytes);
            if (IntPtr.Zero != result.pExtraInfo)
            {
                PDU_EXTRA_INFO extra = (PDU_EXTRA_INFO)Marshal.PtrToStructure(result.pExtraInfo, typeof(PDU_EXTRA_INFO));
                extraInfo_ = new ResultExtraInfo(CopyBytes(extra.pHeaderBytes, extra.NumHeaderBytes));
            }
        }

        private static byte[] CopyBytes(IntPtr source, uint count)
        {
            byte[] bytes = new byte[(IntPtr.Zero == source) ? 0 : count];
            if (0 < bytes.Length)
                Marshal.Copy(source, bytes, 0, bytes.Length);
            return bytes;
        }

        public override bool NotifyEventSink(IEventSink esink)
        {
            IResultEventSink resultSink = esink as IResultEventSink;
            return (null != resultSink) && resultSink.OnResult(this);
        }

        protected override string EventDetails()
        {
            return string.Format("RxFlag: {0} | AcceptanceId: {1} | Data: {2}", rxFlag_, acceptanceId_, BitConverter.ToString(dataBytes_));
        }
    }
}
