/*
 * Wraps one status event: the constructor reads the status once from native memory, and
 * NotifyEventSink passes that status to the sink's OnStatus, returning the sink's answer.
 */
using System;
using System.Runtime.InteropServices;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// A status event of a ComLogicalLink or ComPrimitive; pData points to the UNUM32 status.
    /// </summary>
    public class StatusEventItem : EventItem
    {
        protected T_PDU_STATUS status_;

        internal StatusEventItem(uint hcop, uint copTag, uint timestamp, IntPtr data)
            : base(T_PDU_IT.PDU_IT_STATUS, hcop, copTag, timestamp)
        {
            if (IntPtr.Zero == data)
                throw new PDUAPIException(ToString() + "::StatusEventItem( ) - Invalid data pointer given to c'tor");
            // The 32-bit status is copied at once, so the event no longer needs the native memory
            // that data points to.
            status_ = (T_PDU_STATUS)Marshal.ReadInt32(data);
        }

        public override bool NotifyEventSink(IEventSink esink)
        {
            return esink.OnStatus(status_);
        }

        protected override string EventDetails()
        {
            return "Status: " + status_.ToString();
        }
    }
}
