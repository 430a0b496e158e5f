/*
 * Kinds of connection event. With no explicit values they number from COMMAND = 0 upward, so
 * reordering or inserting shifts the later numbers.
 */
namespace PriviNor.ConnectionHandling
{
    /// <summary>
    /// What a ConnectionEventArgs carries.
    /// </summary>
    public enum ConnectionEventType
    {
        COMMAND,
        CONNECTION_STATE_CHANGED,
        DATA,
        CONNECTION_ERROR,
        CONNECTION_INFO,
        BUS_LOAD,
        BLOCKSEQUENCER_COMMAND,
        BLOCKSEQUENCER_STATUS,
        BLOCKSEQUENCER_ERROR,
        FILE_ECU,
        FIO_REQUEST
    }
}
