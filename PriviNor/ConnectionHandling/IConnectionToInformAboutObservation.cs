namespace PriviNor.ConnectionHandling
{
    /// <summary>
    /// What the native observation of a connection reports to: its events, and that the
    /// connection was established or lost.
    /// </summary>
    public interface IConnectionToInformAboutObservation
    {
        void OnConnectionEvent(ConnectionEventArgs args);
        void OnConnected();
        void OnConnectionLost();
    }
}
