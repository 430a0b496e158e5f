using System;
using System.Runtime.InteropServices;

namespace Calrito.PDUAPI.Interface
{
	/// <summary>
	///   interface for calls in the CAI API
	/// 
	///   - can not be used wihtout PDUAPI
	/// </summary>
	/// <remarks>
	///    - experimental API !
	/// </remarks>
    internal class PDUAPI_CAI : IDisposable
    {
        protected bool disposed = false;
        protected PDUAPI_IF pduapi_ = null;

        protected PDUAPI_IF PDUAPI_Object
        {
            get { return (pduapi_); }
        }

        public PDUAPI_CAI()
        {
        }

        /// <summary>
        /// Initialize an instance of this class (same as PDU_API_InitExtension )
        /// 
        ///  - wrapper method wraps 
        ///   - dll-load
        ///   - call to PDU_API_InitExtension()
        ///
        /// attention : 
        ///    - all class methods can not be used before init() called
        /// </summary>
        /// <param name="DllPath">full path to PDUAPI dll</param>
        /// <returns>true if the PDUAPI could not be loaded</returns>
        public bool Init(string DllPath)
        {
            // A null loader result means failure, which this method reports as true.
            pduapi_ = PDUAPI_IF.CreateLoadedPDUAPI(DllPath);
            if (pduapi_ == null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Deinitialize API and free all dlls/resources
        /// </summary>
        public void Deinit()
        {
            // Once pduapi_ is null, repeated calls do nothing.
            if (pduapi_ != null)
            {
                pduapi_.Dispose();
                pduapi_ = null;
            }
        }

        /// <summary>
        /// Create a Unique RespID Table.
        /// Uri-Table includes one Uri-Item. This Uri-Item includes one Param-Item.
        /// the one parameter object for some reason is implemented as integer parameter.
        /// This uri_table is used on CreateCommParamObject.
        /// </summary>
        /// <param name="uridTable">pointer, used as output parameter</param>
        /// <param name="paramClass">attach the paramClass to the parameter object</param>
        /// <param name="pShortName">name of the parameter object</param>
        public void allocUniqueRespIdTable(ref IntPtr uridTable, T_PDU_PC paramClass, string pShortName)
        {
            //------------------------- UNIQUE_RESP_ID_TABLE ---------------------------
            PDU_UNIQUE_RESP_ID_TABLE_ITEM testUridTable = (PDU_UNIQUE_RESP_ID_TABLE_ITEM)Marshal.PtrToStructure(uridTable, typeof(PDU_UNIQUE_RESP_ID_TABLE_ITEM));
            // uridTable must already point to a buffer that holds a PDU_UNIQUE_RESP_ID_TABLE_ITEM;
            // it is read and then overwritten. The nested buffers allocated below belong to the
            // caller: pUniqueData, each pParams and each pComParamData.
            testUridTable.ItemType = T_PDU_IT.PDU_IT_UNIQUE_RESP_ID_TABLE;
            testUridTable.NumEntries = 1;
            testUridTable.pUniqueData = IntPtr.Zero;
            // Buffer size is NumEntries times the record size, here one record.
            testUridTable.pUniqueData = Marshal.AllocHGlobal((int)testUridTable.NumEntries * Marshal.SizeOf(typeof(PDU_ECU_UNIQUE_RESP_DATA)));
            PDU_ECU_UNIQUE_RESP_DATA[] testUridData = new PDU_ECU_UNIQUE_RESP_DATA[testUridTable.NumEntries];
            PDU_PARAM_ITEM[] testRidParams = null;

            for (int i = 0; i < testUridTable.NumEntries; i++)
            {
                testUridData[i] = (PDU_ECU_UNIQUE_RESP_DATA)Marshal.PtrToStructure(new IntPtr(testUridTable.pUniqueData.ToInt64() + i * Marshal.SizeOf(typeof(PDU_ECU_UNIQUE_RESP_DATA))), typeof(PDU_ECU_UNIQUE_RESP_DATA));
                testUridData[i].NumParamItems = 1;
                // Every entry gets unique response identifier 1.
                testUridData[i].UniqueRespIdentifier = 1;
                testUridData[i].pParams = IntPtr.Zero;
                testUridData[i].pParams = Marshal.AllocHGlobal((int)testUridData[i].NumParamItems * Marshal.SizeOf(typeof(PDU_PARAM_ITEM)));
                
                testRidParams = new PDU_PARAM_ITEM[testUridData[i].NumParamItems];
                for (int j = 0; j < testUridData[i].NumParamItems; j++)
                {
                    testRidParams[j] = (PDU_PARAM_ITEM)Marshal.PtrToStructure(new IntPtr(testUridData[i].pParams.ToInt64() + j * Marshal.SizeOf(typeof(PDU_PARAM_ITEM))), typeof(PDU_PARAM_ITEM));
                    // Looks up the id by short name through the loaded API, so Init must have
                    // succeeded first.
                    testRidParams[j].ComParamId = pduapi_.GetObjectId(T_PDU_OBJT.PDU_OBJT_COMPARAM, pShortName);
                    testRidParams[j].ComParamClass = paramClass;
                    testRidParams[j].ItemType = T_PDU_IT.PDU_IT_PARAM;
                    testRidParams[j].ComParamDataType = T_PDU_PT.PDU_PT_UNUM32;
                    testRidParams[j].pComParamData = IntPtr.Zero;
                    testRidParams[j].pComParamData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)));
                    
                    // Fixed value written as 4 bytes to match the UNUM32 type set above.
                    Marshal.WriteInt32(testRidParams[j].pComParamData, 50);
                    // Writes the record back to the slot it was read from.
                    Marshal.StructureToPtr(testRidParams[j], new IntPtr(testUridData[i].pParams.ToInt64() + j * Marshal.SizeOf(typeof(PDU_PARAM_ITEM))), false);
                }

                Marshal.StructureToPtr(testUridData[i], new IntPtr(testUridTable.pUniqueData.ToInt64() + i * Marshal.SizeOf(typeof(PDU_ECU_UNIQUE_RESP_DATA))), false);
            }

            // The filled header is copied back into the caller's buffer.
            Marshal.StructureToPtr(testUridTable, uridTable, false);
        }
        
        /// <summary>
        /// Created PDU_DATA_ITEM and fill it up with given parameters.
        /// This Data_Item is used on all pdu-calls, which need a PDU_DATA_ITEM as input parmaeter
        /// </summary>
        /// <param name="inputData">pointer, used as output parameter</param>
        /// <param name="itemType">data-item type, which will be fillup</param>
        /// <param name="data">individual, but only integer paramater is supported at the moment</param>
        public void allocDataItem(ref IntPtr inputData, T_PDU_IT itemType, int data)
        {
            // inputData is overwritten, so any buffer it pointed to before is not freed here. The
            // caller must later free both pData and inputData.
            PDU_DATA_ITEM funcCallParams;
            funcCallParams.ItemType = itemType;
            // 4 bytes, written below as one 32-bit integer.
            funcCallParams.pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(uint)));
            Marshal.WriteInt32(funcCallParams.pData, data);
            
            inputData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PDU_DATA_ITEM)));
            Marshal.StructureToPtr(funcCallParams, inputData, false);
        }

        /// <summary>
        /// Created PDU_PARAM_ITEM and fill it up with given parameters.
        /// This Parameter is used on CreateCommParamObject calls, which need a PDU_PARAM_ITEM as input parameter
        /// </summary>
        /// <param name="param">pointer, used as output parameter</param>
        /// <param name="itemType">param-item type, which will be fillup</param>
        /// <param name="comParamClass">Name of this parameter, as it is known on PDUAPI</param>
        /// <param name="comParamDataType">parameter-type for the param_item, please have a look on PDUUTILS for ranges from types to variables or internal types in getNrBytes_PDU_PT</param>
        /// <param name="comParamId">id of the param-object on PDUAPI</param>
        /// <param name="comParamData">individual, but only integer paramater is supported at the moment</param>
        public void allocParam(ref IntPtr param, T_PDU_IT itemType, T_PDU_PC comParamClass, T_PDU_PT comParamDataType, uint comParamId, int comParamData)
        {

            PDU_PARAM_ITEM paramFillup;
            paramFillup.ItemType = itemType;
            paramFillup.ComParamClass = comParamClass;
            paramFillup.ComParamDataType = comParamDataType;
            paramFillup.ComParamId = comParamId;
            int nrBytes = 0;
            // The size is looked up for UNUM32 whatever comParamDataType is, so the value is
            // always stored as 4 bytes.
            getNrBytes_PDU_PT(T_PDU_PT.PDU_PT_UNUM32, ref nrBytes);
            // Marshal.SizeOf of an int value gives 4, the size of int, whatever nrBytes holds.
            // WriteInt32 below needs exactly those 4.
            paramFillup.pComParamData = Marshal.AllocHGlobal(Marshal.SizeOf(nrBytes));
            Marshal.WriteInt32(paramFillup.pComParamData, comParamData);

            param = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PDU_PARAM_ITEM)));
            Marshal.StructureToPtr(paramFillup, param, false);
        }

        /// <summary>
        /// Release memory
        /// </summary>
        /// <param name="memory">ptr to memory to be released</param>
        public void deAllocMemory(IntPtr memory)
        {
            Marshal.FreeHGlobal(memory);
        }

        /// <summary>
        /// Calculate needed numbytes, for the given PDU_PT Type
        /// </summary>
        /// <param name="t_PDU_PT">the t_PDU_PT type, for which the nr of bytes needs to be set</param>
        /// <param name="nrBytes">nr of bytes, which is needed by for the t_PDU_PT, this is an pointer, used as output parameter</param>
        public static void getNrBytes_PDU_PT(T_PDU_PT t_PDU_PT, ref int nrBytes)
        {
            // Types not listed leave nrBytes unchanged, so callers should preset it. For example,
            // UNUM16 gives 2 and SNUM32 gives 4.
            switch (t_PDU_PT)
            {
                case T_PDU_PT.PDU_PT_UNUM8: { nrBytes = 1; break; }
                case T_PDU_PT.PDU_PT_SNUM8: { nrBytes = 1; break; }
                case T_PDU_PT.PDU_PT_UNUM16: { nrBytes = 2; break; }
                case T_PDU_PT.PDU_PT_SNUM16: { nrBytes = 2; break; }
                case T_PDU_PT.PDU_PT_UNUM32: { nrBytes = 4; break; }
                case T_PDU_PT.PDU_PT_SNUM32: { nrBytes = 4; break; }
            }
        }


        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources
            Dispose(true);

            // Tell the garbage collector that the object doesn't require any
            // cleanup when collected since Dispose was called explicitly.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deinit runs at most once. Later calls only set the flag again.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Be sure we have not already been disposed
            if (!this.disposed)
            {
                // Release unmanaged resources. Set large fields to null.
                Deinit();
            }
            disposed = true;
        }

    }
}
