using System;
using System.Linq;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Abstract baseclass for all different classes being used to represent the event data passed to the EventSink.
    /// </summary>
    public abstract class EventItem
    {
        #region Private Fields
        /// <summary>
        /// type of this event
        /// </summary>
        protected T_PDU_IT itemType_;

        /// <summary>
        /// handle associated with the corresponding CoP call
        /// </summary>
        protected uint hCop_ = 0xFFFFFFFF;

        /// <summary>
        /// application defined tag
        /// </summary>
        protected uint copTag_;

        /// <summary>
        /// time stamp when this event occurred.
        /// </summary>
        protected uint timeStamp_;
        #endregion

        #region Properties

        /// <summary>
        /// type of the event
        /// </summary>
        public T_PDU_IT ItemType { get { return itemType_; } }
        /// <summary>
        /// callback routine handle associated with the corresponding CoP call
        /// </summary>
        public uint hCop { get { return hCop_; } }

        /// <summary>
        /// time stamp when this event occurred
        /// </summary>
        public uint TimeStamp { get { return timeStamp_; } }
        #endregion

        /// <summary>
        /// base type ctor
        /// </summary>
        /// <param name="itemType">type of the event(-item)</param>
        /// <param name="hcop">handle associated with the corresponding CoP call</param>
        /// <param name="copTag">client defined identifier associated with the corresponding CoP call</param>
        /// <param name="timestamp">timestamp of the event</param>
        protected EventItem(T_PDU_IT itemType, uint hcop, uint copTag, uint timestamp)
        {
            itemType_ = itemType;
            // The initializer value 0xFFFFFFFF is always replaced here by the value passed in.
            hCop_ = hcop;
            copTag_ = copTag;
            timeStamp_ = timestamp;
        }
        /// <summary>
        /// Notify the event sink upon receive of events issued by the ECU.
        /// </summary>
        /// <param name="obj">reference to the event handler object (event sink)</param>
        /// <returns>true = event is completly done, callback may be released</returns>
        public abstract bool NotifyEventSink(IEventSink obj);
        /// <summary>
        /// create readable information about this event
        /// </summary>
        /// <returns>string containing information</returns>
        protected abstract string EventDetails();

        /// <summary>
        /// create EventItem by wrapping the given unmanaged data buffer
        /// </summary>
        /// <param name="pEventItem">unmanaged data buffer</param>
        /// <returns>new EventItem instance</returns>
        internal static EventItem Create(IntPtr pEventItem)
        {
            // A null pointer yields null rather than throwing, so callers must check the result.
            if ( IntPtr.Zero == pEventItem )
                return null;
            EventItem item;
            // The common header is read first, and its item type decides which subclass interprets
            // pData.
            PDU_EVENT_ITEM eventItem = ( PDU_EVENT_ITEM )System.Runtime.InteropServices.Marshal.PtrToStructure( pEventItem, typeof( PDU_EVENT_ITEM ) );
            switch ( eventItem.ItemType )
            {
                case T_PDU_IT.PDU_IT_RESULT:
                    // The tag is a native pointer-sized value cut to 32 bits, in a 64-bit process
                    // as well.
                    item = new ResultEventItem( eventItem.hCop, ( uint )eventItem.CoPTag.ToInt64(), eventItem.Timestamp, eventItem.pData ); break;
                case T_PDU_IT.PDU_IT_STATUS:
                    item = new StatusEventItem( eventItem.hCop, ( uint )eventItem.CoPTag.ToInt64(), eventItem.Timestamp, eventItem.pData ); break;
                case T_PDU_IT.PDU_IT_ERROR:
                    item = new ErrorEventItem( eventItem.hCop, ( uint )eventItem.CoPTag.ToInt64(), eventItem.Timestamp, eventItem.pData ); break;
                case T_PDU_IT.PDU_IT_INFO:
                    item = new InfoEventItem( eventItem.hCop, ( uint )eventItem.CoPTag.ToInt64(), eventItem.Timestamp, eventItem.pData ); break;
                default:
                    // An unknown type throws instead of returning null, unlike a null input
                    // pointer.
                    throw new PDUAPIException( "Calrito.PDUAPI.Interface.EventItem::Create( ) - Unknown event item type read from D-PDU API. Type == '" + eventItem.ItemType.ToString() + "'" );
            }
            return item;
        }
        /// <summary>
        /// implementation of ToString()
        /// </summary>
        /// <returns>string holding the object details</returns>
        public override string ToString()
        {
            // EventDetails is supplied by each subclass, so the type prefix and details always
            // come together.
            return ItemType.ToString() + "| " + EventDetails();
        }
    }
}
