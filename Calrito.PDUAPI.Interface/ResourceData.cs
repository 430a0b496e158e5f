namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Describes a resource by bus type, protocol and pins, as PDU_RSC_DATA does.
    /// </summary>
    public class ResourceData
    {
        protected uint busTypeId_;
        protected uint protocolId_;
        protected PinData[] pins_;

        public uint BusTypeId { get { return busTypeId_; } }
        public uint ProtocolId { get { return protocolId_; } }
        public uint NumPinData { get { return (uint)pins_.Length; } }

        public PDU_PIN_DATA[] DLCPinData
        {
            get
            {
                PDU_PIN_DATA[] data = new PDU_PIN_DATA[pins_.Length];
                for (int i = 0; i < pins_.Length; i++)
                {
                    data[i].DLCPinNumber = pins_[i].DLCPinNumber;
                    data[i].DLCPinTypeId = pins_[i].Id;
                }
                return data;
            }
        }

        public ResourceData(uint busTypeId, uint protocolId, PinData[] pins)
        {
            busTypeId_ = busTypeId;
            protocolId_ = protocolId;
            pins_ = pins ?? new PinData[0];
        }
    }

    /// <summary>
    /// The resource ids one module offers for a resource, copied out of a PDU_RSC_ID_ITEM_DATA.
    /// </summary>
    public class ResourceIdData
    {
        protected uint hMod_;
        protected uint[] resourceIdArray_;

        public uint hMod { get { return hMod_; } }
        public uint NumIds { get { return (uint)resourceIdArray_.Length; } }
        public uint[] ResourceIdArray { get { return resourceIdArray_; } }

        public ResourceIdData(PDU_RSC_ID_ITEM_DATA data)
        {
            hMod_ = data.hMod;
            int[] ids = new int[data.NumIds];
            if (0 < ids.Length)
                System.Runtime.InteropServices.Marshal.Copy(data.pResourceIdArray, ids, 0, ids.Length);
            resourceIdArray_ = System.Array.ConvertAll(ids, id => (uint)id);
        }
    }

    /// <summary>
    /// One entry of a PDUGetResourceStatus request; the API fills in Status.
    /// </summary>
    public class ResourceStatus
    {
        public uint ModuleHandle { get; set; }
        public uint ResourceId { get; set; }
        public eResourceStatus Status { get; set; }
    }
}
