namespace PriviNor.ParameterHandling.MitarixPara
{
    /// <summary>
    /// A group of parameters inside a set.
    /// </summary>
    public class MitarixParaParameterGroupNode : MitarixParaNode
    {
        public MitarixParaParameterGroupNode(uint id)
            : base(id)
        {
        }
    }
}
