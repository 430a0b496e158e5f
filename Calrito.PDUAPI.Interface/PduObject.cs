namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Base of every object the D-PDU API knows by a short name and an object id (ComParams,
    /// pin types). The id is resolved through PDUGetObjectId and set afterwards.
    /// </summary>
    public abstract class PduObject
    {
        protected T_PDU_OBJT type_;
        protected string shortName_ = "";
        protected uint id_ = PDUAPI_IF.PDU_ID_UNDEF;

        public T_PDU_OBJT Type { get { return type_; } }
        public string ShortName { get { return shortName_; } }
        public uint Id
        {
            get { return id_; }
            set { id_ = value; }
        }

        protected PduObject(T_PDU_OBJT type, uint id)
        {
            type_ = type;
            id_ = id;
        }

        protected PduObject(T_PDU_OBJT type, string shortName)
        {
            type_ = type;
            shortName_ = shortName;
        }

        protected PduObject(T_PDU_OBJT type, string shortName, uint id)
        {
            type_ = type;
            shortName_ = shortName;
            id_ = id;
        }
    }
}
