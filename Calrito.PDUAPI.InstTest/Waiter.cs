/*
 * Lets a test thread block until an event callback reports a status, error or result that a
 * caller-supplied predicate accepts. OnError, OnStatus and OnResult run their predicate under
 * waitLock_. On a match they record which kind matched, keep any status or error details, set
 * waitStateChanged_ and pulse the monitor. The Wait methods check that flag under the same lock
 * and otherwise block for up to timeOut_ milliseconds, then report whether a match happened. Only
 * WaitAndReset clears the flag, so after a match the other Wait overloads return true at once
 * until a reset.
 */
using System;
using Calrito.PDUAPI.Interface;

namespace Calrito.PDUAPI.InstTest
{
    // test thread status
    public enum eTestResult
    {
        TimedOut = 70,
        NoError = 0,
        NoResponse = 8,
        BusError = 9,
        NoLicenceAvailable = 26,
        ModuleInUseAlready = 27,
        ModuleNotAvailable = 38,
        FailedToLoadInterface = 45,
        SystemError = 50,
        FileNotFound = 80,
        AccessDenied = 81,
        Canceled = 98,
        Running = 99,
        Undefined = 100
    }

    enum eInternalTestResult
    {
        NoError = 0,
        NoResponse = 10,
        BusError = 20,
        ProtocolError = 21,
        ResourceNotAvailable = 22,
        NoLicenceAvailable = 30,
        ProtocolModuleInUseAlready = 40,
        ProtocolModuleNotAvailable = 50,
        ProtocolModuleNotFound = 51,
        FailedToConstructDPduApi = 60,
        FailedToLoadDPduApi = 61,
        FailedToCreateLogicalLink = 70,
        ProtocolModuleHardwareFault = 71,
        NoResponseFromProtocolModule = 72,
        UnknownErrorFromDPDUapi = 73,
        FailureInDPDUapiCall = 74,
        SystemError = 75
    }

    public enum eTestProgress
    {
        TestRunNotStarted = 0,
        DPduApiConstructed = 1,
        MvciModuleConnected = 2,
        SuccessfullCommunication = 3
    }

    public class Waiter : IEventSink, IResultEventSink
    {
        /// <summary>
        /// Each predicate returns true when the event should end the wait; a null predicate makes
        /// the matching callback ignore that kind of event.
        /// </summary>
        public delegate bool ResultConditionDelegate(
            T_PDU_RX_FLAG rxflags
        );

        public delegate bool ErrorConditionDelegate(
            T_PDU_ERR_EVT errorCodeId
        );

        public delegate bool StatusConditionDelegate(
            T_PDU_STATUS status
        );

        /// <summary>
        /// This class only ever sets RESULT, STATUS or ERROR; before any match the field keeps its
        /// default, UNDEFINED.
        /// </summary>
        public enum WAITER_CONDITION_TYPE
        {
            UNDEFINED,
            RESULT,
            STATUS,
            INFO,
            ERROR
        }

        public bool State
        {
            get
            {
                lock (waitLock_) { return waitStateChanged_; }
            }
        }

        /// <summary>
        /// Milliseconds handed to Monitor.Wait; a change applies from the next Wait call.
        /// </summary>
        public int WaitTimeout
        {
            get
            {
                return timeOut_;
            }
            set
            {
                timeOut_ = value;
            }
        }

        /// <summary>
        /// Guards the match flag and matched kind; callbacks pulse it and Wait blocks on it.
        /// </summary>
        protected readonly object waitLock_ = new object();

        /// <summary>
        /// -1 is the Monitor.Wait value for an unbounded wait.
        /// </summary>
        protected int timeOut_ = -1; // wait infinite

        protected bool waitStateChanged_ = false;

        protected WAITER_CONDITION_TYPE conditionMatched_;

        /// <summary>
        /// Written only on a matching event and never cleared by a reset, so these can still hold
        /// details from an earlier match.
        /// </summary>
        protected T_PDU_STATUS lastStatus_;
        protected T_PDU_ERR_EVT lastErrorCodeId_;
        protected UInt32 lastExtraErrorInfo_;

        protected ErrorConditionDelegate errorCondition_;
        protected StatusConditionDelegate statusCondition_;
        protected ResultConditionDelegate resultCondition_;

        public Waiter(StatusConditionDelegate statusCondition, ErrorConditionDelegate errorCondition)
        {
            statusCondition_ = statusCondition;
            errorCondition_ = errorCondition;
        }

        public Waiter(ErrorConditionDelegate errorCondition)
        {
            this.errorCondition_ = errorCondition;
        }

        public Waiter(StatusConditionDelegate statusCondition)
        {
            this.statusCondition_ = statusCondition;
        }

        /// <summary>
        /// Besides the result predicate, this also ends the wait on either of the two fixed status
        /// codes or on any nonzero error code.
        /// </summary>
        public Waiter(ResultConditionDelegate resultCondition)
        {
            resultCondition_ = resultCondition;

            statusCondition_ = testCoPDoneCondition;

            errorCondition_ = testErrorCondition;
        }

        public bool Wait()
        {
            lock (waitLock_)
            {
                // If a callback matched before Wait was called, the flag is already set and no
                // blocking happens, so an early pulse is not lost; Monitor.Wait releases the lock
                // while blocked.
                if (!waitStateChanged_)
                {
                    System.Threading.Monitor.Wait(waitLock_, timeOut_);
                }

                // False means the timeout ran out without a match.
                return waitStateChanged_;
            }
        }


        public bool Wait(out WAITER_CONDITION_TYPE conditionMatched)
        {
            lock (waitLock_)
            {
                if (!waitStateChanged_)
                {
                    System.Threading.Monitor.Wait(waitLock_, timeOut_);
                }

                // If no match has happened since a reset, this is the kind from the earlier match,
                // or UNDEFINED if there never was one.
                conditionMatched = conditionMatched_;

                return waitStateChanged_;
            }
        }

        public bool WaitAndReset(out WAITER_CONDITION_TYPE conditionMatched)
        {
            lock (waitLock_)
            {
                if (!waitStateChanged_)
                {
                    System.Threading.Monitor.Wait(waitLock_, timeOut_);
                }

                conditionMatched = conditionMatched_;

                bool stateChanged = waitStateChanged_;

                // Clearing the flag makes the next wait block until a new matching event arrives.
                if (waitStateChanged_)
                {
                    waitStateChanged_ = false;
                }

                return stateChanged;
            }
        }

        /// <summary>
        /// For subclasses that assign their own predicates and timeout, as CoPDoneWaiter does.
        /// </summary>
        protected Waiter()
        {
        }

        protected bool testCoPDoneCondition(T_PDU_STATUS status)
        {
            return ((((int)status) == 0x8012) ||
                    (((int)status) == 0x8013));
        }

        protected bool testErrorCondition(T_PDU_ERR_EVT errorCodeId)
        {
            // Any nonzero code ends the wait; zero is treated as no error.
            return ((uint)errorCodeId) != 0; // no error
        }


        #region Implemenation of IEventSink

        /// <summary>
        /// Returns true only when the predicate accepted the event; the null check happens before
        /// taking the lock.
        /// </summary>
        public bool OnError(T_PDU_ERR_EVT errorCodeId, UInt32 extraErrorInfo)
        {
            if (errorCondition_ == null)
            {
                return false;
            }

            lock (waitLock_)
            {
                if (errorCondition_(errorCodeId))
                {
                    conditionMatched_ = WAITER_CONDITION_TYPE.ERROR;

                    lastErrorCodeId_ = errorCodeId;
                    lastExtraErrorInfo_ = extraErrorInfo;

                    waitStateChanged_ = true;
                    // Pulse wakes one blocked waiter, but the flag stays set, so any later Wait
                    // also returns at once.
                    System.Threading.Monitor.Pulse(waitLock_);

                    return true;
                }

                return false;
            }
        }

        public bool OnStatus(T_PDU_STATUS status)
        {
            if (statusCondition_ == null)
            {
                return false;
            }

            lock (waitLock_)
            {
                if (statusCondition_(status))
                {
                    conditionMatched_ = WAITER_CONDITION_TYPE.STATUS;

                    lastStatus_ = status;

                    waitStateChanged_ = true;
                    System.Threading.Monitor.Pulse(waitLock_);

                    return true;
                }

                return false;
            }
        }

        #endregion

        #region Implementation of IResultEventSink

        public bool OnResult(ResultEventItem item)
        {
            if (resultCondition_ == null)
            {
                return false;
            }

            lock (waitLock_)
            {
                // Only the kind of match is recorded; no details from the result item are kept.
                if (resultCondition_(item.RxFlag))
                {
                    conditionMatched_ = WAITER_CONDITION_TYPE.RESULT;

                    waitStateChanged_ = true;
                    System.Threading.Monitor.Pulse(waitLock_);

                    return true;
                }

                return false;
            }
        }


        #endregion

        /// <summary>
        /// Read without the lock, so it should be read after Wait has returned.
        /// </summary>
        public T_PDU_STATUS LastStatus
        {
            get
            {
                return lastStatus_;
            }
        }





        public T_PDU_ERR_EVT LastErrorCodeId
        {
            get
            {
                return lastErrorCodeId_;
            }
        }





        public UInt32 LastExtraErrorInfo
        {
            get
            {
                return lastExtraErrorInfo_;
            }
        }

        public WAITER_CONDITION_TYPE ConditionMatched
        {
            get
            {
                lock (waitLock_) { return conditionMatched_; }
            }
        }
    }
}
