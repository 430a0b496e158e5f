/*
 * Wraps one communication parameter of the PDU API and converts it to and from a native
 * PDU_PARAM_ITEM record in unmanaged memory. Create reads such a record and builds the subclass
 * that matches its data type. The GetPduItem overloads go the other way: they write a record whose
 * value buffer subclasses fill through GetData. An object holds at most one record at a time, and
 * ownsItemBuffer_ and ownsDataBuffer_ decide which of its two buffers FreePduItem releases.
 * Freeing suppresses the finalizer and building a new record re-registers it, so the finalizer
 * only matters while a record is held.
 */
using System;

namespace Calrito.PDUAPI.Interface
{
    public abstract class ComParam : PduObject
    {
        protected T_PDU_PT comParamDataType_;
        protected T_PDU_PC comParamClass_;

        /// <summary>
        /// Address of the native record this object last wrote; zero when it holds none, which
        /// makes FreePduItem return at once.
        /// </summary>
        protected IntPtr itemPtr_ = IntPtr.Zero;
        protected bool ownsItemBuffer_ = false;
        protected bool ownsDataBuffer_ = false;
        /// <summary>
        /// Set once FreePduItem has suppressed finalization, so the next GetPduItem knows to
        /// re-register it.
        /// </summary>
        private bool pduItemReleased = false;

        public T_PDU_PT comParamDataType
        {
            get { return comParamDataType_; }
        }

        public T_PDU_PC comParamClass
        {
            get { return comParamClass_; }
        }

        /// <summary>
        /// Bytes that GetData() allocates for the value buffer: four unless a subclass overrides
        /// GetPduDataSize.
        /// </summary>
        public int PduDataSize
        {
            get { return (GetPduDataSize()); }
        }

        public static int PduItemSize
        {
            get { return (System.Runtime.InteropServices.Marshal.SizeOf(typeof(PDU_PARAM_ITEM))); }
        }

        protected ComParam(uint id, T_PDU_PT type, T_PDU_PC cpcls)
            : base(T_PDU_OBJT.PDU_OBJT_COMPARAM, id)
        {
            comParamDataType_ = type;
            comParamClass_ = cpcls;
        }

        protected ComParam(string name, T_PDU_PT type, T_PDU_PC cpcls)
            : base(T_PDU_OBJT.PDU_OBJT_COMPARAM, name)
        {
            comParamDataType_ = type;
            comParamClass_ = cpcls;
        }

        protected ComParam(string name, uint id, T_PDU_PT type, T_PDU_PC cpcls)
            : base(T_PDU_OBJT.PDU_OBJT_COMPARAM, name, id)
        {
            comParamDataType_ = type;
            comParamClass_ = cpcls;
        }

        /// <summary>
        /// Copies name, id, data type and class only; itemPtr_ stays zero, so the copy shares no
        /// native buffers with obj.
        /// </summary>
        protected ComParam(ComParam obj)
            : base(T_PDU_OBJT.PDU_OBJT_COMPARAM, obj.shortName_, obj.id_)
        {
            comParamDataType_ = obj.comParamDataType_;
            comParamClass_ = obj.comParamClass_;
        }

        /// <summary>
        /// Exceptions are swallowed because one escaping a finalizer would end the process;
        /// FreePduItem throws when the record no longer matches this object.
        /// </summary>
        ~ComParam()
        {
            try
            {
                FreePduItem();
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Subclasses write their value into the buffer at intPtr; when GetData() allocated it, it
        /// is PduDataSize bytes long.
        /// </summary>
        protected abstract void GetData(IntPtr intPtr);

        public static ComParam Create(IntPtr intPtr)
        {
            // Only the record header is copied into managed memory; the value stays native, and
            // its pointer is handed to the subclass constructor.
            PDU_PARAM_ITEM item = (PDU_PARAM_ITEM)System.Runtime.InteropServices.Marshal.PtrToStructure(intPtr, typeof(PDU_PARAM_ITEM));
            ComParam obj = null;
            switch (item.ComParamDataType)
            {
                case T_PDU_PT.PDU_PT_UNUM8:
                    {
                        obj = new ComParamUnum8(item.ComParamId, item.ComParamClass, item.pComParamData);
                        break;
                    }
                case T_PDU_PT.PDU_PT_SNUM8:
                    {
                        obj = new ComParamSnum8(item.ComParamId, item.ComParamClass, item.pComParamData);
                        break;
                    }
                case T_PDU_PT.PDU_PT_UNUM16:
                    {
                        obj = new ComParamUnum16(item.ComParamId, item.ComParamClass, item.pComParamData);
                        break;
                    }
                case T_PDU_PT.PDU_PT_SNUM16:
                    {
                        obj = new ComParamSnum16(item.ComParamId, item.ComParamClass, item.pComParamData);
                        break;
                    }
                case T_PDU_PT.PDU_PT_UNUM32:
                    {
                        obj = new ComParamUnum32(item.ComParamId, item.ComParamClass, item.pComParamData);
                        break;
                    }
                case T_PDU_PT.PDU_PT_SNUM32:
                    {
                        obj = new ComParamSnum32(item.ComParamId, item.ComParamClass, item.pComParamData);
                        break;
                    }
                case T_PDU_PT.PDU_PT_BYTEFIELD:
                    {
                        obj = new ComParamByteField(item.ComParamId, item.ComParamClass, item.pComParamData);
                        break;
                    }
                case T_PDU_PT.PDU_PT_LONGFIELD:
                    {
                        obj = new ComParamLongField(item.ComParamId, item.ComParamClass, item.pComParamData);
                        break;
                    }
                default:
                    {
                        // Reached for any data type other than the eight handled above, so no
                        // object is built for them.
                        throw new PDUAPIException("ComParam : Type '" + item.ComParamDataType.ToString() + "' unknown or not implemented!");
                    }
            }

            return (obj);
        }

        internal IntPtr GetPduItem()
        {
            // A record held from an earlier call is released first, so its buffers are not lost
            // when itemPtr_ is overwritten.
            FreePduItem();

            ownsItemBuffer_ = true;
            ownsDataBuffer_ = true;

            // Both the item buffer and, through CreateItemInBuffer, a value buffer are allocated
            // here, so FreePduItem later releases both.
            itemPtr_ = System.Runtime.InteropServices.Marshal.AllocHGlobal(PduItemSize);
            CreateItemInBuffer(IntPtr.Zero);

            //reanel off finalizer if marked ojbect is now owned by unmanged object
            if (pduItemReleased)
            {
                GC.ReRegisterForFinalize(this);
                pduItemReleased = false;
            }

            return (itemPtr_);
        }

        /// <summary>
        /// Writes into a record slot the caller keeps; only the value buffer allocated by GetData()
        /// belongs to this object.
        /// </summary>
        internal void GetPduItem(IntPtr intPtr)
        {
            FreePduItem();

            ownsItemBuffer_ = false;
            ownsDataBuffer_ = true;

            itemPtr_ = intPtr;
            CreateItemInBuffer(IntPtr.Zero);

            //reanel off finalizer if marked ojbect is now owned by unmanged object
            if (pduItemReleased)
            {
                GC.ReRegisterForFinalize(this);
                pduItemReleased = false;
            }
        }

        /// <summary>
        /// Both the record slot and the value buffer belong to the caller; the value is written in
        /// place and FreePduItem releases neither.
        /// </summary>
        internal void GetPduItem(IntPtr itemPtr, IntPtr dataPtr)
        {
            FreePduItem();

            ownsItemBuffer_ = false;
            ownsDataBuffer_ = false;

            itemPtr_ = itemPtr;
            CreateItemInBuffer(dataPtr);

            //reanel off finalizer if marked ojbect is now owned by unmanged object
            if (pduItemReleased)
            {
                GC.ReRegisterForFinalize(this);
                pduItemReleased = false;
            }
        }

        internal void FreePduItem()
        {
            if (IntPtr.Zero == itemPtr_)
            {
                return;
            }

            PDU_PARAM_ITEM item = (PDU_PARAM_ITEM)System.Runtime.InteropServices.Marshal.PtrToStructure(itemPtr_, typeof(PDU_PARAM_ITEM));

            // Reading back id and data type keeps buffers from being freed through a record that
            // has since been overwritten; when they differ, nothing is freed and the ownership
            // flags stay set.
            if (item.ComParamId != id_ || item.ComParamDataType != comParamDataType_)
            {
                throw new PDUAPIException(ToString() + ".DestroyPduItem() - Item pointer doesn't match to object");
            }

            if (ownsDataBuffer_ && IntPtr.Zero != item.pComParamData)
            {
                FreeData(item.pComParamData);

            }
            // Ownership flags are cleared after freeing, so once itemPtr_ is zero the object
            // claims no buffer.
            ownsDataBuffer_ = false;

            if (ownsItemBuffer_)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(itemPtr_);
            }

            itemPtr_ = IntPtr.Zero;
            ownsItemBuffer_ = false;

            // Nothing native is left to release, so the finalizer stays off until the next
            // GetPduItem.
            GC.SuppressFinalize(this);
            pduItemReleased = true;
        }

        /// <summary>
        /// itemPtr_ must already point at PduItemSize bytes, because the whole record is written
        /// there with StructureToPtr.
        /// </summary>
        protected void CreateItemInBuffer(IntPtr dataPtr)
        {

            PDU_PARAM_ITEM item = new PDU_PARAM_ITEM();

            item.ItemType = T_PDU_IT.PDU_IT_PARAM;
            item.ComParamClass = comParamClass_;
            item.ComParamDataType = comParamDataType_;
            item.ComParamId = id_;

            // A non-zero dataPtr is filled in place; otherwise GetData() allocates a new buffer of
            // PduDataSize bytes and fills it.
            if( IntPtr.Zero != dataPtr ) 
            {
                item.pComParamData = dataPtr;
                GetData(dataPtr);
            }
            else
            {
                item.pComParamData = GetData();
            }

            System.Runtime.InteropServices.Marshal.StructureToPtr(item, itemPtr_, false);
        }

        /// <summary>
        /// The default release matches the AllocHGlobal in GetData(), so a subclass overriding
        /// either one has to keep the two consistent.
        /// </summary>
        protected virtual void FreeData(IntPtr intPtr)
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(intPtr);
        }

        /// <summary>
        /// Four bytes by default, from the size of int; subclasses whose values have another size
        /// override it.
        /// </summary>
        protected virtual int GetPduDataSize()
        {
            return (System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)));
        }

        protected virtual IntPtr GetData()
        {
            IntPtr dataPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(PduDataSize);
            GetData(dataPtr);
            return (dataPtr);
        }
    }
}
