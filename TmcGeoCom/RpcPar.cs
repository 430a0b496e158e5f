namespace TmcGeoCom
{
    /// <summary>
    /// Ids of the VCI parameters of its WLAN module: the client (the VCI in a network) and the
    /// access point (the VCI's own network).
    /// </summary>
    public enum RpcPar : uint
    {
        DEV_RF_WLAN_CLIENT_SSID = 1300000,
        DEV_RF_WLAN_ADDRESSING_AUTO = 1300050,
        DEV_RF_WLAN_MODULE_IP_ADDRESS = 1300070,
        DEV_RF_WLAN_MODULE_IP_SUBNET_MASK = 1300074,
        RF_WLAN_INTENNA_AUTO = 1300160,
        DEV_RF_WLAN_ACCESSPOINT_SSID = 1300300,
        DEV_RF_WLAN_ACCESSPOINT_CHANNEL = 1300310,
        DEV_RF_WLAN_ACCESSPOINT_WSEC_AUTH_OPEN = 1300320,
    }
}
