namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// A DLC pin of a resource: its pin type (short name, id resolved by the API) and the pin
    /// number on the diagnostic connector.
    /// </summary>
    public class PinData : PduObject
    {
        protected uint dlcPinNumber_;

        public uint DLCPinNumber { get { return dlcPinNumber_; } }

        public PinData(string pinTypeShortName, uint dlcPinNumber)
            : base(T_PDU_OBJT.PDU_OBJT_PINTYPE, pinTypeShortName)
        {
            dlcPinNumber_ = dlcPinNumber;
        }

        public override string ToString()
        {
            return shortName_ + ":" + dlcPinNumber_;
        }
    }
}
