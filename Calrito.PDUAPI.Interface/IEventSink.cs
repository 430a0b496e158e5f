namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Receives the error and status events of a ComLogicalLink or ComPrimitive. Returning true
    /// marks the event as handled.
    /// </summary>
    public interface IEventSink
    {
        bool OnError(T_PDU_ERR_EVT errorCodeId, uint extraErrorInfo);
        bool OnStatus(T_PDU_STATUS status);
    }

    /// <summary>
    /// An event sink that also takes result events.
    /// </summary>
    public interface IResultEventSink
    {
        bool OnResult(ResultEventItem item);
    }

    /// <summary>
    /// An event sink that also takes info events.
    /// </summary>
    public interface IInfoOEventSink
    {
        bool OnInfo(T_PDU_INFO infoCode, uint extraInfoData);
    }
}
