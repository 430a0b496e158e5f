namespace PriviNor.ParameterHandling.MitarixPara
{
    /// <summary>
    /// One member of an enumeration's value list.
    /// </summary>
    public class MitarixParaParameterMemberNode : MitarixParaNode
    {
        public MitarixParaParameterMemberNode(uint id)
            : base(id)
        {
        }
    }
}
