/*
 * Event item for an info notification, carrying an info code and an extra value, either read from
 * a native PDU_INFO_DATA record or given directly, and passed on to sinks that implement
 * IInfoOEventSink.
 */
using System;

namespace Calrito.PDUAPI.Interface
{
    public class InfoEventItem : EventItem
    {
        protected T_PDU_INFO infoCode_;
        protected uint extraInfoData_;


        private T_PDU_INFO InfoCode
        {
            get { return (infoCode_); }
        }

        private uint ExtraInfoData
        {
            get { return (extraInfoData_); }
        }

        internal InfoEventItem(uint hcop, uint copTag, uint timestamp, IntPtr data)
            : base(T_PDU_IT.PDU_IT_INFO, hcop, copTag, timestamp)
        {
            // A zero pointer cannot be read, so construction fails with PDUAPIException instead.
            if(IntPtr.Zero != data)
            {
                PDU_INFO_DATA pid = (PDU_INFO_DATA)System.Runtime.InteropServices.Marshal.PtrToStructure(data, typeof(PDU_INFO_DATA));
                infoCode_ = pid.InfoCode;
                extraInfoData_ = pid.ExtraInfoData;
            }
            else
                throw new PDUAPIException(ToString() + "::InfoEventItem( ) - Invalid data pointer given to c'tor");
        }
        
        public InfoEventItem(uint hcop, uint copTag, uint timestamp, T_PDU_INFO infoCode, uint extraInfoData)
            : base(T_PDU_IT.PDU_IT_INFO, hcop, copTag, timestamp)
        {
            infoCode_ = infoCode;
            extraInfoData_ = extraInfoData;
        }
        
        /// <summary>
        /// Returns true only when the sink implements IInfoOEventSink and its OnInfo returns true;
        /// any other sink gives false.
        /// </summary>
        public override bool NotifyEventSink(IEventSink esink)
        {
            IInfoOEventSink infoSink = esink as IInfoOEventSink;
            if(null != infoSink)
            {
                if(true == infoSink.OnInfo(infoCode_, extraInfoData_))
                    return (true);
            }
            return (false);
        }
        

        /// <summary>
        /// Reports the info code only; the extra data value is left out.
        /// </summary>
        protected override String EventDetails()
        {
            return (String.Format("InfoCode: " + infoCode_.ToString()));
        }
    }
}
