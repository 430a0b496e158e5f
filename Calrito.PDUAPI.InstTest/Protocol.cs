/*
 * Drives one diagnostic protocol on a module. Create builds a subclass by its class name and opens
 * its logical link. CheckConnection then tries each comparam set in turn: Connect applies the
 * comparams and the response-id table built by the subclass and connects the link, and
 * StartCommunication sends the subclass's start primitive and waits on the queued waiters until
 * the primitive finishes. Subclasses supply the comparams, the response-id table, the primitive
 * and the per-result handler. waitHandlerQueue_ is shared between SetUpStartComCoP and
 * StartCommunication.
 */
using System;
using System.Collections.Generic;
using Calrito.PDUAPI.Interface;

namespace Calrito.PDUAPI.InstTest
{
    internal abstract class Protocol : IDisposable
    {
        // members
        protected Module module_;
        protected PDUAPI_IF api_;
        protected string name_ = "";
        protected string busType_ = "";
        protected PinData[] pins_;
        protected byte[] createFlags_;
        /// <summary>
        /// Sets how many comparam sets CheckConnection tries; set indices 0 to n-1 are passed to
        /// BuildInitComParamSetting.
        /// </summary>
        protected readonly UInt32 numberComParamSets_;
        protected ComLogicalLink cLL_;
        protected List<EcuUniqueRespData> uniqueRspIdTable_ = new List<EcuUniqueRespData>();
        protected List<ComParam> comParameterSetting_ = new List<ComParam>();

        /// <summary>
        /// The waiters are consumed in FIFO order by StartCommunication, and SetUpStartComCoP may
        /// enqueue its own waiter ahead of the CoP-done waiter.
        /// </summary>
        protected Queue<Waiter> waitHandlerQueue_ = new Queue<Waiter>();

        protected PDUAPI_LOG log_;
        protected bool disposed = false;


        // Properties
        public string Name { get { return name_; } }
        public string BusType { get { return busType_; } }
        public PinData[] Pins { get { return pins_; } }
        public byte[] CreateFlags { get { return createFlags_; } }


        // Factory Create method
        internal static Protocol Create(Module module, string name)
        {
            // The name is resolved inside Calrito.PDUAPI.InstTest and needs a constructor taking
            // a single Module. Any other exception, including an unknown name, becomes
            // SystemError.
            Protocol lc = null;
            try
            {
                lc = (Protocol)Activator.CreateInstance(Type.GetType("Calrito.PDUAPI.InstTest." + name), new object[] { module });
            }
            catch (PDUAPINoLicenseException e)
            {
                throw new InstTestException(typeof(Protocol).ToString() + "Create: No License Available", eInternalTestResult.NoLicenceAvailable, e);
            }
            catch (Exception e)
            {
                throw new InstTestException(typeof(Protocol).ToString() + "Create: Unknown protocol", eInternalTestResult.SystemError, e);
            }
            // This call is outside the try, so exceptions from creating the link propagate
            // unwrapped.
            lc.CreateLogicalLink();

            return lc;
        }


        // Service methods
        internal void Connect(UInt32 comParamSet)
        {
            // Comparams and the response-id table must both be on the link before cLL_.Connect is
            // called.
            SetInitialComParams(comParamSet);
            BuildUniqueRespIdTable();
            SetUniqueRespIdTable();

            cLL_.Connect();
        }

        internal void StartCommunication()
        {
            // The queue is cleared before SetUpStartComCoP runs, so a waiter that a subclass adds
            // there survives and is waited on first.
            waitHandlerQueue_.Clear();

            // StartComCoP
            ComPrimitive StartComCoP_ = SetUpStartComCoP();

            // Waiter for finished CoP
            Waiter CoPDoneWaiter = new CoPDoneWaiter(InstTest.IsDebugBuild ? -1 : 60000);
            waitHandlerQueue_.Enqueue(CoPDoneWaiter);
            // This replaces any WaitHandler that the subclass set on the primitive, but that
            // waiter is still queued. Release builds allow 60000 for the CoP-done waiter.
            StartComCoP_.WaitHandler = CoPDoneWaiter;

            cLL_.StartComPrimitive(StartComCoP_);   //start com

            Waiter.WAITER_CONDITION_TYPE condition;
            // Each dequeued waiter is waited on once, and a false return ends the test as a
            // timeout. A RESULT condition hands the front result to the subclass and dequeues it
            // only if the handler returns true. A STATUS condition checks for cancellation and
            // errors, drains every remaining result, and clears the queue, which ends the loop.
            while (0 < waitHandlerQueue_.Count)
            {
                if (!waitHandlerQueue_.Dequeue().Wait(out condition))
                {
                    waitHandlerQueue_.Clear();
                    throw new InstTestException(this.ToString() + ".StartCommunication( ) - ComPrimitive timed out",
                                    eInternalTestResult.NoResponseFromProtocolModule);
                }

                if (Waiter.WAITER_CONDITION_TYPE.RESULT == condition)
                {
                    if ((0 < StartComCoP_.ResultQueue.Count) && OnStartComResult(StartComCoP_.ResultQueue.Peek()))
                    {
                        StartComCoP_.ResultQueue.Dequeue();
                    }
                }
                else if (Waiter.WAITER_CONDITION_TYPE.STATUS == condition)
                {
                    if (T_PDU_STATUS.PDU_COPST_CANCELLED == StartComCoP_.Status)
                    {
                        throw new InstTestException(this.ToString() + ".StartCommunication( ) - CoP cancelled",
                                        eInternalTestResult.NoResponseFromProtocolModule);
                    }
                    if (T_PDU_ERR_EVT.PDU_ERR_EVT_NOERROR != StartComCoP_.ErrorCodeId)
                    {
                        throw new InstTestException(this.ToString() + ".StartCommunication( ) - CoP failed",
                                StartComCoP_.ErrorCodeId, StartComCoP_.extraErrorInfo);
                    }
                    // The handler's return value is ignored here, and every queued result is
                    // removed.
                    while (0 < StartComCoP_.ResultQueue.Count)
                    {
                        OnStartComResult(StartComCoP_.ResultQueue.Peek());
                        StartComCoP_.ResultQueue.Dequeue();
                    }
                    waitHandlerQueue_.Clear();
                }
            }
        }

        internal void StopCommunication()
        {
        }

        internal bool CheckConnection()
        {
            bool result = false;
            // With two sets, a NoResponse on set 0 moves on to set 1, any other failure is
            // rethrown at once, and any failure on the last set is rethrown. If
            // numberComParamSets_ is 0, the loop never runs and the result is false.
            for (UInt32 i = 0; i < numberComParamSets_; ++i)
            {
                try
                {
                    Connect(i);
                    log_.Log("Protocol '" + Name + "' connected.");
                    StartCommunication();
                    log_.Log("Communication startet on protocol '" + Name + "'");
                    result = true;
                }
                catch (InstTestException e)
                {
                   // The cast expects the "Result" key that prepareException adds.
                   var res = (eInternalTestResult) e.Data["Result"];
                    if ((i != numberComParamSets_ - 1 )&&(eInternalTestResult.NoResponse == res))
                    {
                        continue;
                    }
                     else
                    {
                       throw;
                    }
                }
                // The first set that connects and starts communication ends the loop.
                break;
            }
            return result;
        }

        // IDisposable 
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        // pure virtual member
        protected abstract void BuildUniqueRespIdTable();
        protected abstract void BuildInitComParamSetting(UInt32 comParamSet);
        protected abstract ComPrimitive SetUpStartComCoP();
        protected abstract bool OnStartComResult(ResultEventItem resultEventItem);


        // Member private / helper
        protected Protocol(Module module, string name, string bus, PinData[] pins, byte[] createFlags, UInt32 numComParamSets)
        {
            module_ = module;
            api_ = module_.Api;
            // The protocol keeps its own log object at the module API's log level.
            log_ = new PDUAPI_LOG(module_.Api.Log.LogLevel);
            name_ = name;
            busType_ = bus;
            pins_ = pins;
            createFlags_ = createFlags;
            numberComParamSets_ = numComParamSets;
        }

        protected void CreateLogicalLink()
        {
            cLL_ = ComLogicalLink.Create(module_, name_, busType_, pins_, createFlags_);
        }

        protected void SetInitialComParams(UInt32 comParamSet)
        {
            BuildInitComParamSetting(comParamSet);
            cLL_.SetComParam(comParameterSetting_);
        }

        protected void SetUniqueRespIdTable()
        {
            cLL_.SetURIDTable(uniqueRspIdTable_);
        }

        // IDisposable  protected
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // The logical link is disposed only on an explicit Dispose; later calls do
                    // nothing because of the flag.
                    cLL_.Dispose();
                }
            }
            disposed = true;
        }


    }
}
