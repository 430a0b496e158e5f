using System;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// This class holds information about a received diag error event.
    /// </summary>
    public class ErrorEventItem : EventItem
    {
        #region Private Fields
        /// <summary>
        /// The error code id.
        /// </summary>
        protected T_PDU_ERR_EVT errorCodeId_;
        /// <summary>
        /// Any additional error code.
        /// </summary>
        protected uint extraErrorInfo_;
        #endregion
        #region Properties
        /// <summary>
        /// access to the error code id of the PDU error event item.
        /// </summary>
        private T_PDU_ERR_EVT ErrorCodeId { get { return errorCodeId_; } }
        /// <summary>
        /// access to the extra error info of the PDU error event item.
        /// </summary>
        private uint ExtraErrorInfo { get { return extraErrorInfo_; } }
        #endregion

        /// <summary>
        /// create an instance of PduErrorEventItem, by supplying a hCop and a copTag, the timeStamp and an
        /// unmanaged pointer to the Error event data.
        /// </summary>
        /// <param name="hcop">handle associated with the corresponding CoP call</param>
        /// <param name="copTag">client defined identifier associated with the corresponding CoP call</param>
        /// <param name="timestamp">timestamp of the event</param>
        /// <param name="data">unmanaged pointer to event data</param>
        internal ErrorEventItem(uint hcop, uint copTag, uint timestamp, IntPtr data)
            : base(T_PDU_IT.PDU_IT_ERROR, hcop, copTag, timestamp)
        {
            // A null pointer throws instead of producing an empty error event.
            if (IntPtr.Zero != data)
            {
                PDU_ERROR_DATA error;
                // Both values are copied out of native memory, so the event does not depend on the
                // native buffer after construction.
                error = (PDU_ERROR_DATA)System.Runtime.InteropServices.Marshal.PtrToStructure(data, typeof(PDU_ERROR_DATA));
                errorCodeId_ = error.ErrorCodeId;
                extraErrorInfo_ = error.ExtraErrorInfoId;
            }
            else
                throw new PDUAPIException(ToString() + "::ErrorEventItem( ) - Invalid data pointer given to c'tor");
        }
        /// <summary>
        /// create an instance of PduErrorEventItem, by supplying a hCop and a copTag, the timeStamp, the 
        /// errorCodeId and the extraErrorInfo.
        /// </summary>
        /// <param name="hcop">handle associated with the corresponding CoP call</param>
        /// <param name="copTag">client defined identifier associated with the corresponding CoP call</param>
        /// <param name="timestamp">timestamp of the event</param>
        /// <param name="errorCodeId">Error code id</param>
        /// <param name="extraErrorInfo">extra error info value</param>
        public ErrorEventItem(uint hcop, uint copTag, uint timestamp, T_PDU_ERR_EVT errorCodeId, uint extraErrorInfo)
            : base(T_PDU_IT.PDU_IT_ERROR, hcop, copTag, timestamp)
        {
            // This constructor builds the event directly from values, with no native memory
            // involved.
            errorCodeId_ = errorCodeId;
            extraErrorInfo_ = extraErrorInfo;
        }

        /// <summary>
        /// call the correct sink method for this type of event items.
        /// </summary>
        /// <param name="esink">reference to the event sink object</param>
        /// <returns>the return value of OnError()</returns>
        public override bool NotifyEventSink(IEventSink esink)
        {
            // The sink's return value decides whether the event is finished, as described in
            // EventItem.
            return esink.OnError(errorCodeId_, extraErrorInfo_);
        }
        /// <summary>
        /// create readable information about this event.
        /// </summary>
        /// <returns>string containing information</returns>
        protected override string EventDetails()
        {
            // Formats the error code as its enum name and the extra info as a decimal number.
            return string.Format("ErrorCodeId: {0} | ExtraErrorInfo: {1}", errorCodeId_, extraErrorInfo_);
        }
    }
}
