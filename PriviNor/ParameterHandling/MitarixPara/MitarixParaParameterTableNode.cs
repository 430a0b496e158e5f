namespace PriviNor.ParameterHandling.MitarixPara
{
    /// <summary>
    /// A table of parameters inside a group.
    /// </summary>
    public class MitarixParaParameterTableNode : MitarixParaNode
    {
        public MitarixParaParameterTableNode(uint id)
            : base(id)
        {
        }
    }
}
