namespace PriviNor.ConnectionHandling
{
    /// <summary>
    /// How a connection reaches its VCI.
    /// </summary>
    public enum ConnectionType
    {
        TCP = 0,
        USB = 1
    }
}
