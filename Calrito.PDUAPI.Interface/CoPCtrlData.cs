using System;
using System.Collections.Generic;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Class holding control data which can be added to the basic data of a request 
    /// prior to dynamically send to the module.
    /// </summary>
    public class CoPCtrlData
    {
        /// <summary>
        /// enumeration containing possible values for the TempParamUpdate property.
        /// </summary>
        public enum PDU_TEMP_PARAM_UPDATE : uint
        {
            /// <summary>
            /// the temporary comparameters are not used.
            /// </summary>
            DONT_USE_TEMPORARY_COMPARAMS = 0,
            /// <summary>
            /// the temporary comparameters are used 
            /// </summary>
            USE_TEMPORARY_COMPARAMS = 1,
        }

        #region Private Fields

        /// <summary>
        /// application defined time stamp
        /// </summary>
        protected uint time_;
        /// <summary>
        /// maximum number of send cycles to send a complete request
        /// </summary>
        protected int numSendCycles_;
        /// <summary>
        /// time between sending the last segment and the reception of the first expected response in ms
        /// </summary>
        protected int numReceiveCycles_;
        /// <summary>
        /// if set to <code>TRUE</code>, the CoP overrules the currently valid DLL/module-parameters 
        /// with the temporary DLL/module-parameters which have been set by calling dREQ_ComparamSet( ).
        /// </summary>
        protected PDU_TEMP_PARAM_UPDATE tempParamUpdate_;
        /// <summary>
        /// TX flags used by the request (e.g. PDU_TXF_KEEP_TIMEBASE)
        /// </summary>
        protected T_PDU_TX_FLAG txFlags_;
        /// <summary>
        /// list of possible expected responses
        /// </summary>
        protected List<ExpectedResponse> expectedResponse_ = new List<ExpectedResponse>();
        /// <summary>
        /// internal memory buffer holding the unmanaged data
        /// </summary>
        protected IntPtr itemPtr_ = IntPtr.Zero;
        /// <summary>
        /// Storing the decision about memory release.
        /// </summary> 
        private bool pduItemReleased_ = false;

        #endregion
        #region Properties
        /// <summary>
        /// the application defined time stamp for this request 
        /// </summary>
        public uint Time { get { return time_; } set { time_ = value; } }
        /// <summary>
        /// maximum number of send cycles to send a complete request
        /// </summary>
        public int NumSendCycles { get { return numSendCycles_; } set { numSendCycles_ = value; } }
        /// <summary>
        /// time between sending the last segment and the reception of the first expected response in ms
        /// </summary>
        public int NumReceiveCycles { get { return numReceiveCycles_; } set { numReceiveCycles_ = value; } }
        /// <summary>
        /// if set to <code>TRUE</code>, the CoP overrules the currently valid DLL/module-parameters 
        /// with the temporary DLL/module-parameters which have been set by calling dREQ_ComparamSet( ).
        /// </summary>
        public PDU_TEMP_PARAM_UPDATE TempParamUpdate { get { return tempParamUpdate_; } set { tempParamUpdate_ = value; } }
        /// <summary>
        /// TX flags used by the request (e.g. PDU_TXF_KEEP_TIMEBASE)
        /// </summary>
        public T_PDU_TX_FLAG TxFlag { get { return txFlags_; } set { txFlags_ = value; } }
        /// <summary>
        /// number of possible expected responses
        /// </summary>
        public uint NumPossibleExpectedResponses { get { return (uint)expectedResponse_.Count; } }
        /// <summary>
        /// get/set an array of ExpectedResponse
        /// </summary>
        public ExpectedResponse[] ExpectedResponseArray
        {
            // The list is created at construction, so this getter returns a copy rather than null.
            get
            {
                if (expectedResponse_ != null)
                {
                    ExpectedResponse[] array = new ExpectedResponse[expectedResponse_.Count];
                    // Returns a copy of the array, so changing the returned array does not change
                    // the stored list.
                    expectedResponse_.CopyTo(array);
                    return array;
                }
                return null;
            }
            set
            {
                // Assigning null clears the list, leaving zero expected responses.
                expectedResponse_.Clear();
                if (value != null)
                    for (int i = 0; i < value.Length; i++)
                        expectedResponse_.Add(value[i]);
            }
        }
        #endregion

        /// <summary>
        /// create a new instance of a control data
        /// </summary>
        /// <param name="time">application defined time stamp</param>
        /// <param name="sendCycles">maximum number of send retries</param>
        /// <param name="rcvCycles">maximum number of response receive retries</param>
        /// <param name="flags">mumrically ORed flags to be used by this CoP call</param>
        /// <param name="expRspArray">list of possible expected responses</param>
        public CoPCtrlData(uint time, int sendCycles, int rcvCycles, T_PDU_TX_FLAG flags, ExpectedResponse[] expRspArray)
        {
            time_ = time;
            numSendCycles_ = sendCycles;
            numReceiveCycles_ = rcvCycles;
            txFlags_ = flags;
            // Uses the property so that a null array results in an empty list.
            ExpectedResponseArray = expRspArray;
        }
        /// <summary>
        /// deallocate unmanaged resources.
        /// </summary>
        ~CoPCtrlData()
        {
            // Exceptions are swallowed because throwing from a finalizer would end the process.
            try
            {
                FreePduItem();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// free unmanaged resources allocated to hold the data
        /// </summary>
        internal void FreePduItem()
        {
            if (IntPtr.Zero != itemPtr_)
            {
                PDU_COP_CTRL_DATA dataItem;
                try
                {
                    // The native structure is read back to reach the nested flag and response
                    // buffers before the outer block is freed.
                    dataItem = (PDU_COP_CTRL_DATA)System.Runtime.InteropServices.Marshal.PtrToStructure(itemPtr_, typeof(PDU_COP_CTRL_DATA));
                    // free data in TX flag structure
                    if (IntPtr.Zero != dataItem.TxFlag.pFlagData)
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(dataItem.TxFlag.pFlagData);
                    // free all data in expected response array
                    ExpectedResponse.FreeExpectedResponseArray( expectedResponse_, dataItem.pExpectedResponseArray );
                    // free data in control data structure
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(itemPtr_);
                    // The pointer is reset so a second call does nothing and GetCtrlDataItem
                    // builds a fresh block.
                    itemPtr_ = IntPtr.Zero;
                    // This flag records that finalization was suppressed, so GetCtrlDataItem
                    // re-registers the finalizer after rebuilding.
                    pduItemReleased_ = true;
                    // suppress any finalization
                    GC.SuppressFinalize(this);
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// get pointer to unmanaged memory array holding the wrapped data of this communication parameter
        /// </summary>
        /// <returns>pointer to wrapped comparameter items buffer</returns>
        internal unsafe IntPtr GetCtrlDataItem()
        {
            // The block is built once and reused; changes made to properties afterwards are not
            // reflected until FreePduItem runs.
            if (IntPtr.Zero != itemPtr_)
                return itemPtr_;
            PDU_COP_CTRL_DATA data = new PDU_COP_CTRL_DATA();
            data.pExpectedResponseArray = IntPtr.Zero;
            data.TxFlag.pFlagData = IntPtr.Zero;
            // fill in the control data structure
            try
            {
                data.Time = time_;
                data.NumSendCycles = numSendCycles_;
                data.NumReceiveCycles = numReceiveCycles_;
                data.TempParamUpdate = (uint)tempParamUpdate_;
                // The flags always take four bytes, so the else branch below is never taken.
                data.TxFlag.NumFlagBytes = 4;
                if (0 != data.TxFlag.NumFlagBytes)
                {
                    data.TxFlag.pFlagData = System.Runtime.InteropServices.Marshal.AllocHGlobal(4);
                    // The flag enum is written as one 32-bit value in native byte order.
                    System.Runtime.InteropServices.Marshal.WriteInt32(data.TxFlag.pFlagData, (int)txFlags_);
                }
                else
                    data.TxFlag.pFlagData = IntPtr.Zero;
                // fill in the expected response structures
                data.NumPossibleExpectedResponses = NumPossibleExpectedResponses;
                // Nested buffers are allocated before the outer block, so the catch path can
                // release them if a later step fails.
                data.pExpectedResponseArray = ExpectedResponse.GetExpectedResponseItemArray(expectedResponse_);

                // allocate the necessary buffer
                itemPtr_ = System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(PDU_COP_CTRL_DATA));
                // copy to unmanaged buffer
                System.Runtime.InteropServices.Marshal.StructureToPtr(data, itemPtr_, false);
                //Reregister object for finalization if destructor was called.
                if( true == pduItemReleased_ )
                    GC.ReRegisterForFinalize( this );

                // Ownership stays with this instance; FreePduItem or the finalizer releases it.
                return itemPtr_;
            }
            catch (Exception e)
            {
                // free data in expected response buffer
                ExpectedResponse.FreeExpectedResponseArray( expectedResponse_, data.pExpectedResponseArray );
                // free data in TX flag structure
                if (IntPtr.Zero != data.TxFlag.pFlagData)
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(data.TxFlag.pFlagData);
                // free data in control data structure; the next call builds a new one
                if (IntPtr.Zero != itemPtr_)
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(itemPtr_);
                itemPtr_ = IntPtr.Zero;
                // Rethrowing with "throw e" resets the stack trace to this point.
                throw e;
            }
        }

    }
}
