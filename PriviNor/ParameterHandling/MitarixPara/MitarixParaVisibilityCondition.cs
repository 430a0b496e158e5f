namespace PriviNor.ParameterHandling.MitarixPara
{
    /// <summary>
    /// A condition on another parameter's value under which a node is visible.
    /// </summary>
    public class MitarixParaVisibilityCondition : MitarixParaVisibilityNode
    {
        public MitarixParaVisibilityCondition(uint parameterId, uint value)
            : base(MitarixParaVisibilityNodeType.MitarixParaVisibilityNodeTypeCondition, parameterId, value)
        {
        }
    }
}
