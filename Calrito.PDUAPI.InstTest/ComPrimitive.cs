/*
 * Base class for communication primitives that a ComLogicalLink starts and then feeds with status,
 * error and result events from its reader thread. The link assigns Hdl when the primitive starts.
 * OnStatus records the status and raises the matching C# event, and the constructor subscribes
 * handlers that offer every status change and error to the front Waiter in waitHandlerQueue_.
 * Waiters are served first in, first out, and one is dequeued once its OnStatus, OnError or
 * OnResult returns true. Every result is also kept in ResultQueue.
 */
using Calrito.PDUAPI.Interface;
using System;
using System.Collections.Generic;

namespace Calrito.PDUAPI.InstTest
{
    abstract class ComPrimitive : IEventSink, IResultEventSink
    {
        #region SafeResultQueue nested types
        /// <summary>
        /// The methods are hidden with new, so only calls made through a SafeResultQueue reference
        /// take the lock. Peek and Dequeue return null on an empty queue instead of throwing.
        /// </summary>
        public class SafeResultQueue : Queue<ResultEventItem>
        {
            protected readonly object queueLock_ = new object();

            public SafeResultQueue()
                : base()
            {
            }

            public new ResultEventItem Peek()
            {
                lock (queueLock_)
                {
                    if (0 < Count)
                        return base.Peek();
                    else
                        return null;
                }
            }

            public new void Enqueue(ResultEventItem item)
            {
                lock (queueLock_)
                {
                    base.Enqueue(item);
                }
            }

            public new ResultEventItem Dequeue()
            {
                lock (queueLock_)
                {
                    if (0 < Count)
                        return base.Dequeue();
                    else
                        return null;
                }
            }
        }
        #endregion SafeResultQueue nested types
        #region events
        internal delegate void OnCoPFinishedDelegate(uint hdl);
        internal event OnCoPFinishedDelegate OnCoPFinished;
        internal delegate void OnCoPCancelledDelegate(uint hdl);
        internal event OnCoPCancelledDelegate OnCoPCancelled;
        internal delegate void OnCoPExecutingDelegate(uint hdl);
        internal event OnCoPExecutingDelegate OnCoPExecuting;
        internal delegate void OnCoPWaitingDelegate(uint hdl);
        internal event OnCoPWaitingDelegate OnCoPWaiting;
        internal delegate void OnCoPErrorDelegate(T_PDU_ERR_EVT errorCodeId, uint extraErrorInfo);
        internal event OnCoPErrorDelegate OnCopError;
        #endregion events
        #region properties
        #region public
        public uint Hdl
        {
            get
            {
                return hdl_;
            }
            set { hdl_ = value; }
        }
        public T_PDU_COPT Type { get { return copType_; } }
        public T_PDU_STATUS Status { get { return status_; } }
        public T_PDU_ERR_EVT ErrorCodeId { get { return errorCodeId_; } }
        public uint extraErrorInfo { get { return extraErrorInfo_; } }
        public SafeResultQueue ResultQueue { get { return results_; } }
        public byte[] Data { get { return data_; } }
        public CoPCtrlData Ctrl { get { return ctrl_; } }
        public uint Tag { get { return tag_; } set { tag_ = value; } }
        /// <summary>
        /// Reading gives the front waiter, or null. Assigning null clears all queued waiters; any
        /// other value is appended behind the waiters already queued rather than replacing them.
        /// </summary>
        public Waiter WaitHandler
        {
            get
            {
                if (null == waitHandlerQueue_)
                    return null;
                lock (waitHandlerQueue_)
                {
                    if (0 == waitHandlerQueue_.Count)
                        return null;
                    else
                        return waitHandlerQueue_.Peek();
                }
            }
            set
            {
                if ((null == value) && (null != waitHandlerQueue_))
                {
                    lock (waitHandlerQueue_)
                    {
                        waitHandlerQueue_.Clear();
                    }
                }
                else if (null != value)
                {
                    if (null == waitHandlerQueue_)
                        waitHandlerQueue_ = new Queue<Waiter>();
                    // Enqueued under the lock that the readers take.
                    lock (waitHandlerQueue_)
                    {
                        waitHandlerQueue_.Enqueue(value);
                    }
                }
            }
        }
        #endregion public
        #endregion properties
        #region members
        #region private
        private T_PDU_COPT copType_;
        #endregion private
        #region protected
        protected byte[] data_;
        protected CoPCtrlData ctrl_;
        protected uint tag_;
        protected T_PDU_ERR_EVT errorCodeId_;
        protected uint extraErrorInfo_;
        protected Queue<Waiter> waitHandlerQueue_;
        protected T_PDU_STATUS status_ = T_PDU_STATUS.PDU_COPST_IDLE;
        protected uint hdl_ = uint.MaxValue;
        protected SafeResultQueue results_ = new SafeResultQueue();
        #endregion protected
        #endregion members
        #region constructor / destructor
        /// <summary>
        /// These handlers are subscribed first, and multicast delegates run in subscription order.
        /// On a finished or cancelled status, the waiter therefore sees it before the handler a
        /// link adds later removes the primitive.
        /// </summary>
        protected ComPrimitive(T_PDU_COPT copType)
        {
            copType_ = copType;
            OnCoPFinished += OnCoPStatusEvents;
            OnCoPCancelled += OnCoPStatusEvents;
            OnCoPExecuting += OnCoPStatusEvents;
            OnCoPWaiting += OnCoPStatusEvents;
            OnCopError += OnCopErrorEvent;
        }
        #endregion constructor / destructor
        #region IEventSink Members
        #region interface IResultEventSink
        /// <summary>
        /// The result is queued before the waiter sees it, so it stays in ResultQueue even when no
        /// waiter is queued. In that case Peek throws, or the lock on a null queue does, and the
        /// catch drops the exception. Always returns true.
        /// </summary>
        public virtual bool OnResult(ResultEventItem item)
        {
            results_.Enqueue(item);
            try
            {
                lock (waitHandlerQueue_)
                {
                    if (waitHandlerQueue_.Peek().OnResult(item))
                    {
                        waitHandlerQueue_.Dequeue();
                    }
                }
            }
            catch (Exception)
            {
            }
            return true;
        }
        #endregion
        #region interface IEventSink
        /// <summary>
        /// Returns false only when no handler is subscribed to OnCopError; the constructor
        /// subscribes OnCopErrorEvent.
        /// </summary>
        public bool OnError(T_PDU_ERR_EVT errorCodeId, uint extraErrorInfo)
        {
            errorCodeId_ = errorCodeId;
            extraErrorInfo_ = extraErrorInfo;
            if (null != OnCopError)
            {
                OnCopError(errorCodeId, extraErrorInfo);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only FINISHED, CANCELLED, EXECUTING and WAITING raise an event and return true. Any
        /// other status is stored but returns false.
        /// </summary>
        public bool OnStatus(T_PDU_STATUS status)
        {
            status_ = status;

            if (T_PDU_STATUS.PDU_COPST_FINISHED == status && null != OnCoPFinished)
                OnCoPFinished(hdl_);
            else if (T_PDU_STATUS.PDU_COPST_CANCELLED == status && null != OnCoPCancelled)
                OnCoPCancelled(hdl_);
            else if (T_PDU_STATUS.PDU_COPST_EXECUTING == status && null != OnCoPExecuting)
                OnCoPExecuting(hdl_);
            else if (T_PDU_STATUS.PDU_COPST_WAITING == status && null != OnCoPWaiting)
                OnCoPWaiting(hdl_);
            else // unknown state, status change not handled!
                return false;
            return true;
        }
        #endregion
        #endregion IEventSink Members
        #region Events handled
        /// <summary>
        /// hdl is not read; the front waiter gets status_, which OnStatus set just before raising
        /// the event. An empty or missing queue makes the call throw, and the catch swallows the
        /// exception.
        /// </summary>
        protected void OnCoPStatusEvents(uint hdl)
        {
            try
            {
                lock (waitHandlerQueue_)
                {
                    if (waitHandlerQueue_.Peek().OnStatus(status_))
                    {
                        waitHandlerQueue_.Dequeue();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected void OnCopErrorEvent(Calrito.PDUAPI.Interface.T_PDU_ERR_EVT errorCodeId, uint extraErrorInfo)
        {
            try
            {
                lock (waitHandlerQueue_)
                {
                    if (waitHandlerQueue_.Peek().OnError(errorCodeId, extraErrorInfo))
                    {
                        waitHandlerQueue_.Dequeue();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion Events handled
    }
}
