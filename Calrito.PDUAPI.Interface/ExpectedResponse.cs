/*
 * Describes one expected response (its type, acceptance id, mask and pattern bytes and optional
 * unique response ids) and marshals it into a native PDU_EXP_RESP_DATA record. The record's mask,
 * pattern and id arrays sit in separate HGlobal buffers. A record lives either in a buffer the
 * object allocates itself, through GetExpectedResponseItem(), or in one slot of a contiguous array
 * that GetExpectedResponseItemArray allocates for a whole list. BuildPduItem fills the record, and
 * FreeExpectedResponseItem or the static FreeExpectedResponseArray overloads release it. Freeing
 * suppresses the finalizer and rebuilding re-registers it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Calrito.PDUAPI.Interface
{
    public class ExpectedResponse
    {
        protected PDU_EXP_RESPONSE_TYPE responseType_;
        /// <summary>
        /// Default acceptance id until a constructor or the setter replaces it.
        /// </summary>
        protected uint acceptanceId_ = 0xfffffffe;
        protected byte[] maskData_;
        protected byte[] patternData_;
        private uint[] uniqueRespIds_;
        /// <summary>
        /// Address of the native record currently held; zero means none, and then the free and
        /// build methods do nothing.
        /// </summary>
        protected IntPtr itemPtr_ = IntPtr.Zero;
        protected bool ownsItemBuffer_ = false;
        protected bool ownsDataBuffer_ = false;
        private bool pduItemReleased_ = false;

        public PDU_EXP_RESPONSE_TYPE ResponseType
        {
            set { responseType_ = value; }
            get { return responseType_; }
        }

        public uint AcceptanceId
        {
            set { acceptanceId_ = value; }
            get { return acceptanceId_; }
        }

        /// <summary>
        /// Taken from the mask alone; BuildPduItem writes this count into the record while it
        /// copies the pattern at the pattern's own length.
        /// </summary>
        public uint NumMaskPatternBytes
        {
            get 
            {
                return ((uint)maskData_.Length);
            }
        }
        
        public Byte[] MaskData
        {
            set { maskData_ = value; }
            get { return (maskData_); }
        }
        
        public Byte[] PatternData
        {
            set { patternData_ = value; }
            get { return (patternData_); }
        }

        public uint NumUniqueRespIds
        {
            get 
            {
                // A null id array counts as zero, so BuildPduItem allocates no id buffer and
                // leaves pUniqueRespIds zero.
                if (null == uniqueRespIds_)
                {
                    return (0);
                }

                return ((uint)uniqueRespIds_.Length);
            }
        }
        
        public uint[] UniqueRespIds
        {
            set { uniqueRespIds_ = value; }
            get { return (uniqueRespIds_); }
        }
        
        /// <summary>
        /// The arrays are stored by reference, so later changes the caller makes to them show up in
        /// the next record built.
        /// </summary>
        public ExpectedResponse(uint id, PDU_EXP_RESPONSE_TYPE type, byte[] mask, byte[] pattern, uint[] urid)
        {
            acceptanceId_ = id;
            responseType_ = type;
            maskData_ = mask;
            patternData_ = pattern;
            uniqueRespIds_ = urid;
        }

        /// <summary>
        /// Every exception is swallowed, so cleanup during finalization cannot throw out of the
        /// finalizer.
        /// </summary>
        ~ExpectedResponse()
        {
            try
            {
                FreeExpectedResponseItem();   
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Fills the record at itemPtr_, which the caller must set first; with no item buffer it
        /// does nothing and returns zero. On failure the sub-buffers allocated so far, and an item
        /// buffer of this object's own, are freed before rethrowing, and the object points to no
        /// record: a record in an array stays with the caller.
        /// </summary>
        protected IntPtr BuildPduItem()
        {
            if (IntPtr.Zero == itemPtr_)
            {
                return (IntPtr.Zero);
            }
            
            PDU_EXP_RESP_DATA rawData = new PDU_EXP_RESP_DATA();
            // Starting each pointer at zero lets the catch block tell which buffers were already
            // allocated.
            rawData.pMaskData = IntPtr.Zero;
            rawData.pPatternData = IntPtr.Zero;
            rawData.pUniqueRespIds = IntPtr.Zero;
            
            try
            {
                rawData.ResponseType = (uint)ResponseType;
                rawData.AcceptanceId = AcceptanceId;
                rawData.NumMaskPatternBytes = NumMaskPatternBytes;
                
                rawData.pMaskData = Marshal.AllocHGlobal(maskData_.Length);
                rawData.pPatternData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)) * patternData_.Length);

                Marshal.Copy(maskData_, 0, rawData.pMaskData, maskData_.Length);
                Marshal.Copy(patternData_, 0, rawData.pPatternData, patternData_.Length);

                rawData.NumUniqueRespIds = NumUniqueRespIds;
                
                if (0 < NumUniqueRespIds)
                {
                    // Four bytes per id, so three ids take 12 bytes.
                    rawData.pUniqueRespIds = Marshal.AllocHGlobal((int)(Marshal.SizeOf(typeof(uint)) * NumUniqueRespIds));
                    
                    // Marshal.Copy has no overload for uint[], so the ids are cast to int, which
                    // in the default unchecked context keeps their bits: 0xFFFFFFFF becomes -1
                    // with the same four bytes.
                    int[] urids = Array.ConvertAll(uniqueRespIds_, urid => (int)urid);
                    Marshal.Copy(urids, 0, rawData.pUniqueRespIds, urids.Length);
                }
                
                Marshal.StructureToPtr(rawData, itemPtr_, false);

                //reanel off finalizer if marked object is now owned by unmanged object
                if (pduItemReleased_)
                {
                    // An earlier free switched finalization off; it is switched back on so the
                    // finalizer can release these new buffers.
                    GC.ReRegisterForFinalize(this);
                }
            }
            catch (Exception ex)
            {
                if (IntPtr.Zero != rawData.pMaskData)
                {
                    Marshal.FreeHGlobal(rawData.pMaskData);
                }

                if (IntPtr.Zero != rawData.pPatternData)
                {
                    Marshal.FreeHGlobal(rawData.pPatternData);
                }
                
                if (IntPtr.Zero != rawData.pUniqueRespIds)
                {
                    Marshal.FreeHGlobal(rawData.pUniqueRespIds);
                }

                // The record was not written, so nothing may later free what it would point to.
                if (ownsItemBuffer_)
                {
                    Marshal.FreeHGlobal(itemPtr_);
                }
                itemPtr_ = IntPtr.Zero;

                throw ex;
            }
            
            return (itemPtr_);
        }

		/// <summary>
		/// Frees native records by walking the array, not through ExpectedResponse objects. Each of
		/// numItems records lies rawSize bytes after the one before; its non-null sub-buffers are
		/// freed, and then the array itself is freed. With numItems 2, records are read at
		/// expRspArray and at expRspArray plus rawSize. Any exception is swallowed, leaving the
		/// rest unfreed.
		/// </summary>
		internal static void FreeExpectedResponseArray(uint numItems, IntPtr expRspArray)
		{
			if (IntPtr.Zero == expRspArray)
			{
				return;
			}
			try
			{
				int rawSize = Marshal.SizeOf(typeof(PDU_EXP_RESP_DATA));
				long itemPtr = expRspArray.ToInt64();
				for (int i = 0; i < numItems; i++)
				{
					PDU_EXP_RESP_DATA rawData = (PDU_EXP_RESP_DATA)Marshal.PtrToStructure(new IntPtr(itemPtr), typeof(PDU_EXP_RESP_DATA));
					if (IntPtr.Zero != rawData.pMaskData)
					{
						Marshal.FreeHGlobal(rawData.pMaskData);
					}
					if (IntPtr.Zero != rawData.pPatternData)
					{
						Marshal.FreeHGlobal(rawData.pPatternData);
					}
					if (IntPtr.Zero != rawData.pUniqueRespIds)
					{
						Marshal.FreeHGlobal(rawData.pUniqueRespIds);
					}

					itemPtr += rawSize;
				}

				Marshal.FreeHGlobal(expRspArray);
			}
			catch (Exception)
			{
			}
		}

        /// <summary>
        /// Each object in the list frees the sub-buffers in its slot. The slots are not their own
        /// buffers, so the array is freed once at the end. Nothing happens when expRspArray is
        /// zero.
        /// </summary>
        internal static void FreeExpectedResponseArray(List<ExpectedResponse> expResponseList, IntPtr expRspArray)
        {
            if (IntPtr.Zero == expRspArray)
            {
                return;
            }
            
            try
            {
                foreach(ExpectedResponse er in expResponseList)
                {
                    er.FreeExpectedResponseItem();
                }
                
                Marshal.FreeHGlobal(expRspArray);
            }
            catch (Exception)
            {
                
            }
            return;
        }
        
        /// <summary>
        /// Frees every non-null sub-buffer the record points to, and the record itself only if this
        /// object allocated it. It then drops the pointer and turns off the finalizer. Exceptions
        /// are swallowed, so a failure part way leaves itemPtr_ set.
        /// </summary>
        internal void FreeExpectedResponseItem()
        {
            if (IntPtr.Zero == itemPtr_)
            {
                return;
            }
            
            try
            {
                PDU_EXP_RESP_DATA rawData = (PDU_EXP_RESP_DATA)Marshal.PtrToStructure(itemPtr_, typeof(PDU_EXP_RESP_DATA));
                if (IntPtr.Zero != rawData.pMaskData)
                {
                    Marshal.FreeHGlobal(rawData.pMaskData);
                }

                if (IntPtr.Zero != rawData.pPatternData)
                {
                    Marshal.FreeHGlobal(rawData.pPatternData);
                }
                
                if (IntPtr.Zero != rawData.pUniqueRespIds)
                {
                    Marshal.FreeHGlobal(rawData.pUniqueRespIds);
                }
                
                if (ownsItemBuffer_)
                {
                    Marshal.FreeHGlobal(itemPtr_);
                }
                
                itemPtr_ = IntPtr.Zero;
                pduItemReleased_ = true;

                GC.SuppressFinalize(this);
            }
            catch (Exception)
            {
                
            }
            
            return;
        }

        /// <summary>
        /// Returns zero without allocating for a null or empty list. Otherwise it allocates Count
        /// records back to back, so three records take 3 × rawSize bytes, and has each object build
        /// its record in its own slot, in list order.
        /// </summary>
        internal static IntPtr GetExpectedResponseItemArray (List<ExpectedResponse> expResponseList)
        {
            IntPtr expRps = IntPtr.Zero;
            int rawSize = Marshal.SizeOf(typeof(PDU_EXP_RESP_DATA));

            try
            {
                if (null != expResponseList && 0 < expResponseList.Count)
                {
                    expRps = Marshal.AllocHGlobal(rawSize * expResponseList.Count);
                    long itemPtr = expRps.ToInt64();
                    
                    foreach (ExpectedResponse er in expResponseList)
                    {
                        er.GetExpectedResponseItem(new IntPtr(itemPtr));
                        
                        itemPtr += rawSize; //shift to next item
                    }
                }
            }
            catch (Exception ex)
            {
                
                // Each object frees what it holds; the one that failed has already dropped its
                // record inside BuildPduItem.
                foreach (ExpectedResponse er in expResponseList)
                {
                    er.FreeExpectedResponseItem();
                }

                if (IntPtr.Zero != expRps)
                {
                    Marshal.FreeHGlobal(expRps);
                }

                throw (ex);
            }

            return (expRps);
        }

        /// <summary>
        /// A record already held is released first so its buffers are not lost; the slot stays the
        /// caller's, so freeing this object never frees the slot.
        /// </summary>
        internal IntPtr GetExpectedResponseItem(IntPtr itemPtr)
        {
            
            if (IntPtr.Zero != itemPtr_ )
            {
                FreeExpectedResponseItem();
            }
            
            itemPtr_ = itemPtr;
            ownsItemBuffer_ = false;
            ownsDataBuffer_ = true;
            
            return (BuildPduItem());            
        }
        
        /// <summary>
        /// An existing record is returned as it is, so property changes made after the first call
        /// reach native memory only after the record is freed and rebuilt.
        /// </summary>
        internal IntPtr GetExpectedResponseItem()
        {
            if( IntPtr.Zero != itemPtr_ )
            {
                return (itemPtr_);
            }
            
            // Allocated before BuildPduItem because it writes into itemPtr_; if building fails,
            // BuildPduItem frees this buffer again.
            itemPtr_ = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PDU_EXP_RESP_DATA)));
            
            ownsItemBuffer_ = true;
            ownsDataBuffer_ = true;
            
            return(BuildPduItem());
        }
    }
}
