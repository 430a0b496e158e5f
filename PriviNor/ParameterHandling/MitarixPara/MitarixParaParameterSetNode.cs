namespace PriviNor.ParameterHandling.MitarixPara
{
    /// <summary>
    /// A set of parameters, the top level of the description.
    /// </summary>
    public class MitarixParaParameterSetNode : MitarixParaNode
    {
        public MitarixParaParameterSetNode(uint id)
            : base(id)
        {
        }
    }
}
