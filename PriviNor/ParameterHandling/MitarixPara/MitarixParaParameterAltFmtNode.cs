namespace PriviNor.ParameterHandling.MitarixPara
{
    /// <summary>
    /// An alternative display format of a parameter.
    /// </summary>
    public class MitarixParaParameterAltFmtNode : MitarixParaNode
    {
        public MitarixParaParameterAltFmtNode(uint id)
            : base(id)
        {
        }
    }
}
