namespace InterfaceCommunications
{
    /// <summary>
    /// provides an interface for parents to work with the 2 association storage objects
    /// </summary>
    public interface ISpaFileAssociation
    {
        /// <summary>
        /// The one member that ApplySpaFile and CreateFromSpaFile share, so parents can handle both
        /// by file name.
        /// </summary>
        string File
        {
            get;
            set;
        }
    }
}
