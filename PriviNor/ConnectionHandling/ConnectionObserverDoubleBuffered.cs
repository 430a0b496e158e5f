namespace PriviNor.ConnectionHandling
{
    /// <summary>
    /// A connection observer whose native side buffers the observations twice, so that reading
    /// them does not hold up the connection.
    /// </summary>
    public partial class ConnectionObserverDoubleBuffered : ConnectionObserver
    {
        public ConnectionObserverDoubleBuffered(Connection connection)
            : base(connection)
        {
        }
    }
}
