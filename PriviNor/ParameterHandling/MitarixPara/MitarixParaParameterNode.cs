namespace PriviNor.ParameterHandling.MitarixPara
{
    /// <summary>
    /// One parameter, by its id.
    /// </summary>
    public class MitarixParaParameterNode : MitarixParaNode
    {
        public MitarixParaParameterNode(uint id)
            : base(id)
        {
        }
    }
}
