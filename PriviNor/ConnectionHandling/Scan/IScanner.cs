namespace PriviNor.ConnectionHandling.Scan
{
    /// <summary>
    /// A scanner the VCIScanService searches with (over UDP or USB).
    /// </summary>
    public interface IScanner
    {
        /// <summary>
        /// The kind of connection the scanner finds VCIs on.
        /// </summary>
        ConnectionType ConnectionType { get; }
    }
}
