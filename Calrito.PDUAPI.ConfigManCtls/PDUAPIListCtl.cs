namespace Calrito.PDUAPI.ConfigManCtls
{
    /// <summary>
    /// The master list of the D-PDU APIs, shown only when the window is not limited to the one
    /// detail panel; it names the selected node and its API.
    /// </summary>
    public class PDUAPIListCtl : BaseCtl
    {
        public string SelectedNodeName { get; protected set; }

        public Calrito.PDUAPI.ConfigData.PDUAPI SelectedPDUAPI { get; protected set; }
    }
}
