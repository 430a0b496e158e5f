namespace PriviNor.ParameterHandling.MitarixPara
{
    /// <summary>
    /// The kind of a node of a parameter's visibility tree.
    /// </summary>
    public enum MitarixParaVisibilityNodeType
    {
        MitarixParaVisibilityNodeTypeUnknown = 0,
        MitarixParaVisibilityNodeTypeCondition = 1
    }
}
