/*
 * Wraps one logical communication link on a module. Create resolves the protocol, bus type and pin
 * names to ids, picks a free resource, creates the link under a unique tag and starts a background
 * EventReader thread. A static callback finds the link by that tag in a shared dictionary and
 * interrupts the thread. The thread then drains queued events and routes each one to the current
 * Waiter, to the link itself, or to the running ComPrimitive registered under the event's handle.
 * Connect and UpdateComParams block on a Waiter that this thread feeds. Dispose disconnects, stops
 * the thread, unregisters the callback and destroys the link, in that order.
 */
using Calrito.PDUAPI.Interface;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Calrito.PDUAPI.InstTest
{
    class ComLogicalLink : IEventSink, IDisposable
    {
        #region properties
        #region public
        public uint hCLL { get { return hCll_; } }
        public uint BusTypeId { get { return busTypeId_; } }
        public uint ProtocolId { get { return protocolId_; } }
        /// <summary>
        /// Returns a new object on each read, built from the ids that InitAndCreateOnModule looked
        /// up.
        /// </summary>
        public ResourceData ResourceData
        {
            get
            {
                return new ResourceData(busTypeId_, protocolId_, pins_);
            }
        }
        public byte[] CreateFlag { get { return createFlags_; } }
        public uint CLLTag { get { return cLLTag_; } }
        #endregion public
        #endregion properties
        #region constructor & destructor
        /// <summary>
        /// The constructor only stores its arguments, so this factory also runs
        /// InitAndCreateOnModule and turns every failure into an InstTestException with a result
        /// code. Resource exceptions give ResourceNotAvailable, licence exceptions give
        /// NoLicenceAvailable, and anything else gives FailedToCreateLogicalLink.
        /// </summary>
        internal static ComLogicalLink Create(Module module, string name, string busType, PinData[] pins, byte[] createFlags)
        {
            ComLogicalLink result = new ComLogicalLink(module, name, busType, pins, createFlags);
            try
            {
                result.InitAndCreateOnModule();
            }
            catch (PDUAPIModuleResourceException ex)
            {
                result = null;
                StringBuilder sb = new StringBuilder("(");
                // Builds the pin list for the message. sb starts as "(", so its length exceeds one
                // only after the first pin, which puts "; " between pins: pins A and B give "(A;
                // B)".
                foreach (PinData p in pins)
                {
                    if (1 < sb.Length)
                        sb.Append("; ");
                    sb.Append(p.ToString());
                }
                sb.Append(")");
                throw new InstTestException(
                    string.Format("No resource available for module '{0}' with protocol '{1}' on bus '{2}' '{3}'.",
                        module.EDICName, name, busType, sb.ToString()),
                    eInternalTestResult.ResourceNotAvailable,
                    ex);
            }
            catch (PDUAPINoLicenseException nolex)
            {
                result = null;
                throw new InstTestException(
                    "No licence available for ComLogicalLink",
                    eInternalTestResult.NoLicenceAvailable,
                    nolex);
            }
            catch (Exception ex)
            {
                result = null;
                throw new InstTestException("Failed to create ComLogicalLink", eInternalTestResult.FailedToCreateLogicalLink, ex);
            }
            return result;
        }
        #endregion constructor & destructor
        #region methods
        #region internal
        internal void Connect()
        {
            if (!isConnected())
            {
                // The waiter is set before Connect is called, so a status or error event that the
                // reader thread takes at once is already routed to it. ONLINE status satisfies it,
                // and any error other than NOERROR counts as failure.
                waitHandler_ = new Waiter(
                        delegate(T_PDU_STATUS status) { return (T_PDU_STATUS.PDU_CLLST_ONLINE == status); },
                        delegate(T_PDU_ERR_EVT errorCodeId) { return T_PDU_ERR_EVT.PDU_ERR_EVT_NOERROR != errorCodeId; });
                waitHandler_.WaitTimeout = (InstTest.IsDebugBuild) ? System.Threading.Timeout.Infinite : (5 * 1000); // 5 seconds timeout in release
                api_.Connect(module_.hMod, hCll_);
                // Wait returns false on timeout. A true result must still be checked for which
                // condition matched, because an error event also ends the wait.
                if (!waitHandler_.Wait())
                    throw new InstTestException(ToString() + "::Connect( ) - Connect of ComLogicalLink timed out", eInternalTestResult.FailureInDPDUapiCall);
                if (Waiter.WAITER_CONDITION_TYPE.ERROR == waitHandler_.ConditionMatched)
                {
                    throw new InstTestException(ToString() + ".Connect( ) - Connect of ComLogicalLink failed with error",
                       waitHandler_.LastErrorCodeId,
                        waitHandler_.LastExtraErrorInfo);
                }
                // Cleared after a successful wait so that later link-level events go to this
                // object's OnStatus and OnError again.
                waitHandler_ = null;
            }
        }

        internal void Disconnect()
        {
            api_.Disconnect(module_.hMod, hCll_);
        }

        /// <summary>
        /// The value is sent to the module at once. When the link is not offline, an update
        /// primitive is also run and awaited; an offline link gets only the set call.
        /// </summary>
        internal void SetComParam(ComParam param)
        {
            api_.SetComParam(module_.hMod, hCll_, param);
            if (isConnected())
                UpdateComParams();
        }

        /// <summary>
        /// Works like the single-parameter form but runs one update for the whole list. An empty
        /// list still triggers the update when the link is connected.
        /// </summary>
        internal void SetComParam(List<ComParam> paramList)
        {
            foreach (ComParam p in paramList)
            {
                api_.SetComParam(module_.hMod, hCll_, p);
            }
            if (isConnected())
                UpdateComParams();
        }

        /// <summary>
        /// The same CoPDoneWaiter becomes both the link's waitHandler_ and the primitive's
        /// WaitHandler, so the wait ends on events for the primitive as well as on link-level
        /// events. Assigning both before StartComPrimitive keeps an early event from being missed.
        /// </summary>
        internal void UpdateComParams()
        {
            UpdateCoP cop = new UpdateCoP();
            waitHandler_ = new CoPDoneWaiter(
                (InstTest.IsDebugBuild) ? System.Threading.Timeout.Infinite : (5 * 1000)); // 5 seconds timeout in release
            cop.WaitHandler = waitHandler_;
            StartComPrimitive(cop);

            if (!waitHandler_.Wait())
                throw new InstTestException(ToString() + ".SetComParam( ) - Update ComParam timed out", eInternalTestResult.FailureInDPDUapiCall);
            if (Waiter.WAITER_CONDITION_TYPE.ERROR == waitHandler_.ConditionMatched)
            {
                throw new InstTestException(ToString() + ".SetComParam( ) - Update of ComParam failed with error",
                   waitHandler_.LastErrorCodeId,
                    waitHandler_.LastExtraErrorInfo);
            }
            waitHandler_ = null;
        }

        /// <summary>
        /// Installs the unique response id table and, on a connected link, runs the same update as
        /// SetComParam.
        /// </summary>
        public void SetURIDTable(List<EcuUniqueRespData> uridTab)
        {
            api_.SetUniqueRespIdTable(module_.hMod, hCll_, uridTab);
            if (isConnected())
                UpdateComParams();
        }

        /// <summary>
        /// The done handlers are added before the start, so a finished or cancelled primitive
        /// removes itself from activeCoP_. The start call, the handle assignment and the
        /// registration all happen under copLock_, which EventReader also takes before looking up a
        /// handle. An event for the new handle therefore waits until the primitive is registered.
        /// Dictionary.Add throws if the handle is already registered.
        /// </summary>
        internal void StartComPrimitive(ComPrimitive comPrimitive)
        {
            comPrimitive.OnCoPFinished += OnCoPDoneEvents;
            comPrimitive.OnCoPCancelled += OnCoPDoneEvents;
            lock (copLock_)
            {
                // Starts as uint.MaxValue, the value this class uses for an invalid handle.
                uint hComPrimitive = uint.MaxValue;
                api_.StartComPrimitive(module_.hMod, hCll_, comPrimitive.Type, comPrimitive.Data, comPrimitive.Ctrl, comPrimitive.Tag, ref hComPrimitive);
                comPrimitive.Hdl = hComPrimitive;
                activeCoP_.Add(comPrimitive.Hdl, comPrimitive);
            }
        }
        #endregion internal
        #endregion methods
        #region members
        /// <summary>
        /// uint.MaxValue means no link has been created, or the link has been destroyed.
        /// </summary>
        protected uint hCll_ = UInt32.MaxValue;
        /// <summary>
        /// Last known link status, written by isConnected and OnStatus under statusErrorLock_.
        /// </summary>
        protected T_PDU_STATUS status_ = T_PDU_STATUS.PDU_CLLST_OFFLINE;
        protected readonly object statusErrorLock_ = new object();
        protected string protocol_ = "";
        protected uint protocolId_ = UInt32.MaxValue - 1;
        protected string busType_ = "";
        protected uint busTypeId_ = UInt32.MaxValue - 1;
        /// <summary>
        /// Running primitives keyed by module handle. The dictionary is guarded by copLock_ and
        /// shared with the EventReader thread.
        /// </summary>
        protected Dictionary<uint, ComPrimitive> activeCoP_ = new Dictionary<uint, ComPrimitive>();
        private readonly object copLock_ = new object();
        private readonly object stopLock_ = new object();
        /// <summary>
        /// stopped_ and stopping_ are read and written only under stopLock_.
        /// </summary>
        private bool stopped_ = true;
        #endregion members
        #region constructors destructors
        /// <summary>
        /// Only stores the arguments; no module call happens until InitAndCreateOnModule, which
        /// Create runs.
        /// </summary>
        protected ComLogicalLink(Module module, string name, string bus, PinData[] pins, byte[] createFlags)
        {
            api_ = module.Api;
            log_ = new PDUAPI_LOG(api_.Log.LogLevel);
            module_ = module;
            protocol_ = name;
            busType_ = bus;
            pins_ = pins;
            createFlags_ = createFlags;
        }

        protected ComLogicalLink() { }


        /// <summary>
        /// The order matters. The reader thread is stopped and the callback unregistered before the
        /// link is destroyed, and the tag is removed so that a late callback finds nothing.
        /// Stop(-1) waits without limit for the thread to end. The finally marks the handle invalid
        /// even if the destroy call throws.
        /// </summary>
        private void Destroy()
        {
            if (isConnected())
            {
                api_.Disconnect(module_.hMod, hCll_);
            }
            Stop(-1);
            api_.RegisterEventCallback(module_.hMod, hCll_, null);
            lock (cLLDictLock_)
            {
                cLLDict_.Remove(cLLTag_);
            }
            try
            {
                api_.DestroyComLogicalLink(module_.hMod, hCll_);
            }
            finally
            {
                hCll_ = UInt32.MaxValue;
            }
        }
        #endregion constructors destructors
        #region methods
        #region protected
        /// <summary>
        /// Maps each link's tag to its object so the static callback can find the link. It is
        /// shared by all links and guarded by cLLDictLock_.
        /// </summary>
        protected static Dictionary<uint, ComLogicalLink> cLLDict_ = new Dictionary<uint, ComLogicalLink>();
        /// <summary>
        /// Next tag to try; InitAndCreateOnModule skips tags that are still in use.
        /// </summary>
        protected static uint nextCLLTag_ = 0;
        private static readonly object cLLDictLock_ = new object();

        /// <summary>
        /// Events whose link handle is uint.MaxValue are ignored. The tag given at creation comes
        /// back as pCLLTag and is cast back through int to the dictionary key. Dispatch runs under
        /// cLLDictLock_, so Destroy's removal of the tag waits until a running dispatch finishes.
        /// DATA_AVAILABLE interrupts the link's reader thread; other event types do nothing.
        /// </summary>
        private static void PduEventCallbackImpl(T_PDU_EVT_DATA eventType, uint hMod, uint hCLL, IntPtr pCLLTag, IntPtr pAPITag)
        {
            if (uint.MaxValue != hCLL)
            {
                uint cLLTag = (uint)((int)pCLLTag);
                ComLogicalLink cll = null;
                lock (cLLDictLock_)
                {
                    if (cLLDict_.TryGetValue(cLLTag, out cll))
                    {
                        switch (eventType)
                        {
                            case T_PDU_EVT_DATA.PDU_EVT_DATA_AVAILABLE:
                                cll.OnEventDataAvailable();
                                break;
                            case T_PDU_EVT_DATA.PDU_EVT_DATA_LOST:
                                cll.OnDataLost();
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sleeps until interrupted, then reads events until the queue is empty or Stop is
        /// requested. An Interrupt that arrives while the thread is busy stays pending and makes
        /// the next Sleep throw at once, so events queued during draining are read in the next
        /// pass. Link-level events carry a primitive handle of uint.MaxValue; they go first to the
        /// current waiter, and to this object if there is no waiter or it declines. Exceptions
        /// while draining are logged and the loop continues.
        /// </summary>
        private void EventReader()
        {
            Stopped = false;
            log_.Log(ToString() + ".EventReader - Thread started");
            try
            {
                while (!Stopping)
                {
                    try
                    {
                        // wait forever until interrupted
                        Thread.Sleep(System.Threading.Timeout.Infinite);
                    }
                    catch (ThreadInterruptedException)
                    {
                        try
                        {
                            // process all queued events
                            EventItem evItem = null;
                            while ((!Stopping) && ((evItem = api_.GetEventItem(module_.hMod, hCll_)) != null))
                            {
                                log_.Log("CLL.EventReader - Got event: " + evItem.ToString());
                                if (uint.MaxValue == evItem.hCop)
                                {
                                    // Read once into a local, so a concurrent reset of
                                    // waitHandler_ to null between the check and the call cannot
                                    // reach the call.
                                    Waiter waiter = waitHandler_;
                                    if ((waiter == null) || !evItem.NotifyEventSink(waiter))
                                        evItem.NotifyEventSink(this);
                                }
                                else
                                {
                                    log_.Log("CLL.EventReader - Event is addressed to CoP hdl:" + evItem.hCop);
                                    ComPrimitive cop = null;
                                    // Notification happens under copLock_, so a primitive cannot
                                    // be registered or removed while it handles an event. An
                                    // interrupt while waiting for it, as StartComPrimitive holds
                                    // it, only says that more events are queued: the wait goes on,
                                    // and this loop reads them after this one.
                                    bool locked = false;
                                    while (!locked)
                                    {
                                        try
                                        {
                                            Monitor.Enter(copLock_);
                                            locked = true;
                                        }
                                        catch (ThreadInterruptedException)
                                        {
                                        }
                                    }
                                    try
                                    {
                                        activeCoP_.TryGetValue(evItem.hCop, out cop);
                                        if (cop != null)
                                        {
                                            log_.Log("CLL.EventReader - CoP object found, process event...");
                                            // Monitor locks are reentrant, so the OnCoPDoneEvents
                                            // handler that a finished or cancelled status triggers
                                            // can take copLock_ again on this thread and remove
                                            // the primitive.
                                            evItem.NotifyEventSink(cop);
                                            log_.Log("CLL.EventReader - Event processed on CoP hdl:" + evItem.hCop);
                                        }
                                        else
                                        {
                                            log_.Log("CLL.EventReader - Received event for unknown CoP (hdl:" + evItem.hCop + ")");
                                        }
                                    }
                                    finally
                                    {
                                        Monitor.Exit(copLock_);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            log_.Log("CLL.EventReader - Exception occurred: '" + ex.Message + "'");
                        }
                    }
                }
            }
            finally
            {
                log_.Log(ToString() + "::EventHandler - Thread stops.");
                // Setting Stopped to true pulses stopLock_, which wakes one thread waiting on it
                // with Monitor.Wait.
                Stopped = true;
            }
        }

        /// <summary>
        /// Resolves the protocol, bus type and pin names to ids, registers a tag, and then tries
        /// the module's resource ids in order until a link is created.
        /// </summary>
        protected void InitAndCreateOnModule()
        {
            log_.FunctionCallLog("InitAndCreateOnModule");

            // get protocol's and bus type's resource id
            protocolId_ = api_.GetObjectId(T_PDU_OBJT.PDU_OBJT_PROTOCOL, protocol_);
            busTypeId_ = api_.GetObjectId(T_PDU_OBJT.PDU_OBJT_BUSTYPE, busType_);

            // get pins' ids
            int i;
            for (i = 0; i < pins_.Length; i++)
            {
                pins_[i].Id = api_.GetObjectId(pins_[i].Type, pins_[i].ShortName);
            }

            // create ComLogicalLink
            // Create' tag
            lock (cLLDictLock_)
            {
                // Example: with tags 0 and 1 in use and nextCLLTag_ at 0, the loop stops at 2, the
                // link gets tag 2 and nextCLLTag_ becomes 3. The tag is registered before the link
                // is created, so callbacks carrying it find this object.
                while (cLLDict_.ContainsKey(nextCLLTag_))
                {
                    nextCLLTag_++;
                }
                cLLTag_ = nextCLLTag_++;
                cLLDict_.Add(cLLTag_, this);
            }
            try
            {
                // A null id array is turned into PDUAPIModuleResourceException, which Create
                // reports as ResourceNotAvailable.
                uint[] resIds = module_.GetResourceIds(ResourceData);
                if (null == resIds)
                {
                    throw new PDUAPIModuleResourceException(string.Format(
                        "No resource ids for protocol '{0}', bus type '{1}' available.",
                        ResourceData.ProtocolId, ResourceData.BusTypeId));
                }
                // A busy or occupied resource moves on to the next id. Any other error, or a busy
                // error on the last id, is rethrown with hCll_ reset. A call that returns
                // uint.MaxValue without throwing also moves on. Example: with ids [7, 9] where 7
                // is busy, the link is created on 9.
                for (int retries = 0; (retries < resIds.Length); retries++)
                {
                    try
                    {
                        hCll_ = api_.CreateComLogicalLink(module_.hMod, null, resIds[retries], cLLTag_, createFlags_);
                        if (uint.MaxValue != hCll_)
                            break;
                    }
                    catch (PDUAPIResultException ex)
                    {
                        log_.ExceptionLog(ex);
                        if (((resIds.Length - 1) == retries)
                            || ((T_PDU_ERROR.PDU_ERR_RESOURCE_BUSY != ex.Result)
                                && (T_PDU_ERROR.PDU_ERR_RESOURCE_OCCUPIED != ex.Result)))
                        {
                            hCll_ = uint.MaxValue;
                            throw ex;
                        }
                    }
                }

                pduEventCallbackDelegate_ = new PDUAPI_IF.CallBackFunctionDelegate(PduEventCallbackImpl);
                api_.RegisterEventCallback(module_.hMod, hCll_, pduEventCallbackDelegate_);

                // Stopped is set before the thread starts; EventReader clears it once it runs and
                // sets it again on exit.
                Stopped = true;
                evHandlerWorker = new Thread(EventReader);
                evHandlerWorker.Name = "EventReader";
                evHandlerWorker.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // If no link was created, the tag is released again so the dictionary holds only
                // created links.
                if (uint.MaxValue == hCll_)
                {
                    lock (cLLDictLock_)
                    {
                        cLLDict_.Remove(cLLTag_);
                    }
                }
            }
        }

        /// <summary>
        /// Treats every status other than OFFLINE as connected, including COMM_STARTED. A status
        /// outside OFFLINE..COMM_STARTED is an API failure.
        /// </summary>
        private bool isConnected()
        {
            T_PDU_STATUS status;
            uint hClx, state;
            api_.GetStatus(module_.hMod, hCll_, uint.MaxValue, out status, out hClx, out state);
            if ((((int)T_PDU_STATUS.PDU_CLLST_OFFLINE > (int)status) || ((int)T_PDU_STATUS.PDU_CLLST_COMM_STARTED < (int)status)))
                throw new InstTestException(ToString() + "::isConnected() - PDUGetStatus returned unexpected status", eInternalTestResult.FailureInDPDUapiCall);
            lock (statusErrorLock_)
            {
                status_ = status; // may not meet current state, but not resetting Waiter means (new) error condition

                return (T_PDU_STATUS.PDU_CLLST_OFFLINE != status_);
            }
        }

        private void OnDataLost()
        {
        }

        /// <summary>
        /// Runs on the callback's thread and only wakes the reader; the events are read on the
        /// reader thread.
        /// </summary>
        private void OnEventDataAvailable()
        {
            evHandlerWorker.Interrupt();
        }

        /// <summary>
        /// waitSpan is passed to Thread.Join in milliseconds, and -1 waits without limit. The
        /// interrupt ends the sleep so the loop sees Stopping; a thread that is busy draining sees
        /// it at its next loop check.
        /// </summary>
        protected void Stop(int waitSpan)
        {
            lock (stopLock_)
            {
                stopping_ = true;
            }
            evHandlerWorker.Interrupt();
            evHandlerWorker.Join(waitSpan);
        }
        #endregion protected
        #region private
        private bool Stopping { get { lock (stopLock_) { return stopping_; } } }
        protected bool Stopped
        {
            get { lock (stopLock_) { return stopped_; } }
            set
            {
                lock (stopLock_)
                {
                    stopped_ = value;
                    if (value)
                        Monitor.Pulse(stopLock_);
                }
            }
        }
        private Thread evHandlerWorker;
        private bool stopping_;
        #endregion private
        #endregion methods
        #region members
        #region protected
        protected bool disposed_;
        protected PDUAPI_IF api_;
        protected PDUAPI_LOG log_;
        protected Module module_;
        protected uint cLLTag_;
        protected T_PDU_ERR_EVT errevent_ = T_PDU_ERR_EVT.PDU_ERR_EVT_NOERROR;
        protected uint extraErrorInfo_ = 0;
        protected Waiter waitHandler_;
        protected PinData[] pins_;
        protected byte[] createFlags_;
        #endregion protected
        #region private
        PDUAPI_IF.CallBackFunctionDelegate pduEventCallbackDelegate_;
        #endregion private
        #endregion members
        #region methods
        #region protected
        /// <summary>
        /// disposing is not read, and Destroy runs only once. A PDUAPIException is logged. Other
        /// exceptions propagate before disposed_ is set, so a later call tries Destroy again.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed_)
            {
                try
                {
                    Destroy();
                }
                catch (PDUAPIException ex)
                {
                    // Since dispose is called during exection of another ComLogicalLink
                    // exception simply logged
                    log_.Log(ToString() + ": Dispose catched PDUApiException : " + ex.Message);
                }
            }
            disposed_ = true; // Don't do this twice
        }
        #endregion protected
        #region public
        public void Dispose()
        {
            Dispose(true);
            // Take object off finalization queue and prevent finalization code for this
            // object from executing a second time.
            GC.SuppressFinalize(this);
        }
        #endregion public
        #region IEventSink Members
        /// <summary>
        /// Stores an asynchronous link error under statusErrorLock_ and returns true in every case.
        /// </summary>
        public bool OnError(PDUAPI.Interface.T_PDU_ERR_EVT errorCodeId, uint extraErrorInfo)
        {
            log_.Log(ToString() + "::OnError - Asynchronous error '" + errorCodeId.ToString() + "' occured.");
            lock (statusErrorLock_)
            {
                errevent_ = errorCodeId;
                extraErrorInfo_ = extraErrorInfo;
            }
            return true;
        }

        public bool OnStatus(PDUAPI.Interface.T_PDU_STATUS status)
        {
            // item valid as long as not disposed, which can not happen here
            // due to being locked during event handling
            lock (statusErrorLock_)
            {
                status_ = status;
            }
            return true;
        }

        /// <summary>
        /// StartComPrimitive subscribes this to the finished and cancelled events. Removing the
        /// primitive from activeCoP_ makes later events for its handle be logged as unknown.
        /// </summary>
        protected void OnCoPDoneEvents(uint hcop)
        {
            lock (copLock_)
            {
                activeCoP_.Remove(hcop);
            }
        }

        #endregion

        #endregion methods
    }
}
